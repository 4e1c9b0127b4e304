namespace TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ {
  /// <summary>
  /// レジストリ情報の変更時のイベント  
  /// </summary>
  /// <param name="sender">イベントの送信先</param>
  /// <param name="e">イベントで取得した情報</param>
  public delegate void EventRegistryHandler( object sender, EventRegistry e );
}
