/*
 * Holds the driver details for one device. Each constructor stores the device instance path, type
 * and installed flag, then calls Update. For an installed device, Update reads the Driver value
 * under the device's Enum key and follows it to the matching Class key to read InfPath into INF.
 */
namespace TouchDeviceClass.ドライバーの情報.接続毎の情報.基本情報 {
  /// <summary>
  /// ドライバーの個別情報のベース
  /// </summary>
  class BaseDriverInfo {

    #region コンストラクタ
    // 初期化
    public BaseDriverInfo( string DeviceInstancePath ) {
      this.DeviceInstancePath = DeviceInstancePath;
      DeviceType = DriverInfo.DEVICE_TYPE.UNKNOWN;
      Installed = false;
      // Installed is false here, so Update leaves INF empty.
      Update();
    }
    public BaseDriverInfo( string DeviceInstancePath, DriverInfo.DEVICE_TYPE DeviceType, bool Installed ) {
      this.DeviceInstancePath = DeviceInstancePath;
      this.DeviceType = DeviceType;
      this.Installed = Installed;
      Update();
    }
    #endregion

    #region プロパティ
    /// <summary>
    /// INF keeps this empty default when the device is not installed.
    /// </summary>
    private string _INF = "";
    /// <summary>
    /// This is private and is set only by the constructors, and Update uses it to build the Enum
    /// registry key path.
    /// </summary>
    private string DeviceInstancePath { get; set; }
    private bool Installed { get; set; }
    #endregion

    #region 更新
    /// <summary>
    /// ドライバーの個別情報の初期値を更新
    /// </summary>
    private void Update() {
      if ( Installed ) {
        string Driver = "";
        レジストリの情報.入出力ターゲット.レジストリ.RegistryController regInstance = new レジストリの情報.入出力ターゲット.レジストリ.RegistryController( "SYSTEM\\CurrentControlSet\\Enum" + "\\" + this.DeviceInstancePath );
        string sDriver = regInstance.GetString( "Driver", "" );
        // An empty Driver value gives no Class key to follow, so INF is set to the empty string.
        if ( 0 < sDriver.Length ) {
          レジストリの情報.入出力ターゲット.レジストリ.RegistryController regDriver = new レジストリの情報.入出力ターゲット.レジストリ.RegistryController( "SYSTEM\\CurrentControlSet\\Control\\Class" + "\\" + sDriver );
          Driver = regDriver.GetString( "InfPath", "" );
        }
        INF = Driver;
      }
    }
    public string INF {
      get { return _INF; }
      set { _INF = value; }
    }
    #endregion

    #region デバイスタイプ DeviceType を取得=
    private DriverInfo.DEVICE_TYPE _DeviceType;
    public DriverInfo.DEVICE_TYPE DeviceType {
      get { return _DeviceType; }
      set { _DeviceType = value; }
    }
    #endregion
  }
}
