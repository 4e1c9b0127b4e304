/*
 * Event arguments for registry notifications, carrying a value name or key path in name.
 */
using System;
using System.Security.Principal;
using Microsoft.Win32;

namespace TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ
{
	public class EventRegistry : System.EventArgs {
		public static readonly EventRegistry Empty;
		public String name;
	}
}
