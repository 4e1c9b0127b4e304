/*
 * Driver details for a COM-connected device. The one-argument constructor leaves the type UNKNOWN
 * and not installed, so no registry lookup runs.
 */
using System.IO.Ports;

namespace TouchDeviceClass.ドライバーの情報.接続毎の情報 {
  /// <summary>
  /// COM 用のドライバー情報
  /// </summary>
  class ComDriverInfo : ドライバーの情報.接続毎の情報.基本情報.BaseDriverInfo {

    #region コンストラクター
    // 初期化
    public ComDriverInfo( string DeviceInstancePath ) : base( DeviceInstancePath ) { }
    /// <summary>
    /// Marks the entry as COM. When Installed is true, the base class reads the INF path from the
    /// registry.
    /// </summary>
    public ComDriverInfo( string DeviceInstancePath, bool Installed ) : base( DeviceInstancePath, DriverInfo.DEVICE_TYPE.COM, Installed ) { }
    #endregion

  }
}
