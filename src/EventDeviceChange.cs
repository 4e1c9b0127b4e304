namespace TouchDeviceClass {
  /// <summary>
  /// デバイス検出の変更イベントの情報
  /// </summary>
  public class EventDeviceChange : System.EventArgs {
  }

  /// <summary>
  /// デバイス検出の変更イベント  
  /// </summary>
  /// <param name="sender">イベントの送信先</param>
  /// <param name="e">イベントで取得した情報</param>
  public delegate void EventDeviceChangeHandler( object sender, EventDeviceChange e );
}
