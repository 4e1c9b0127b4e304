namespace TouchDeviceClass {
  /// <summary>
  /// CSharpのバージョン用の列挙型定義
  /// </summary>
  /// <remarks>
  /// データ更新日：2018/09/25
  /// </remarks>

  #region TouchDeviceの列挙型定義
  /// <summary>
  /// 制御基板の型式
  /// </summary>
  public enum ControloerType {
    dus,			// Touchマルチ
    exc,			// EXCViewer
    mtr,			// Touchマルチ R-Ver
    mee,			// Touchトレーニング
    tsc,			// TouchSC
    duv,			// Touchの業務用 U-ver
    tsc52,			// Touchの業務用 5.2-ver
    dux,			// TouchX, Touchナビ
    mtr2000,		// TouchR-ver 2000番台
    known = -1
  }

  #endregion

  #region COM接続関係の列挙型定義
  /// <summary>
  /// ComPort.Baudrate 用の列挙型
  /// </summary>
  public enum BaudRate {
    br9600 = 9600,	// 9600BPS
    br57600 = 57600	// 57600BPS
  }

  /// <summary>
  /// SPPドライバ検出をCOMポートの調査に行うか否かのオプション
  /// </summary>
  public enum ComPortSearch {
    ComPortSearch_Enable,		// COMポートから探索
    ComPortSearch_Disable		// 従来の探索方法で実施
  }
  #endregion

}
