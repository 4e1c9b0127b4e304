/*
 * Declares typed get and set pairs for named values. Each getter takes a default, each setter
 * returns a bool, and Delete comes in a form with a name and a form without one.
 */
namespace TouchDeviceClass.レジストリの情報.入出力ターゲット {
  /// <summary>
  /// ユーザー情報を扱うインターフェース
  /// </summary>
  public interface ConfigRationInOut {

    void Delete();
    void Delete( string Name );
    int GetINT( string Name, int Default );
    bool SetINT( string Name, int num );
    ushort GetUSHORT( string Name, ushort Default );
    bool SetUSHORT( string Name, ushort num );
    short[] GetSHORT( string Name, short[] Default );
    bool SetSHORT( string Name, short[] num );
    byte GetByte( string Name, byte Default );
    bool SetByte( string Name, byte num );
    /// <summary>
    /// This overloads GetByte by parameter type, so passing a byte[] default selects this array
    /// form.
    /// </summary>
    byte[] GetByte( string Name, byte[] Default );
    bool SetByte( string Name, byte[] num );
    bool GetBoolean( string Name, bool Default );
    bool SetBoolean( string Name, bool flg );
    string GetString( string Name, string Default );
    bool SetString( string Name, string num );

  }
}
