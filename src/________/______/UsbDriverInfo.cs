/*
 * Driver details for a USB-connected device. The one-argument constructor leaves the type UNKNOWN
 * and not installed, so no registry lookup runs.
 */
using System.IO.Ports;

namespace TouchDeviceClass.ドライバーの情報.接続毎の情報 {
  /// <summary>
  /// USB 用のドライバー情報
  /// </summary>
  class UsbDriverInfo : ドライバーの情報.接続毎の情報.基本情報.BaseDriverInfo {

    #region コンストラクター
    // 初期化
    public UsbDriverInfo( string DeviceInstancePath ) : base( DeviceInstancePath ) { }
    /// <summary>
    /// Marks the entry as USB. When Installed is true, the base class reads the INF path from the
    /// registry.
    /// </summary>
    public UsbDriverInfo( string DeviceInstancePath, bool Installed ) : base( DeviceInstancePath , DriverInfo.DEVICE_TYPE.USB, Installed ) { }
    #endregion
  }
}
