/*
 * Maps a touch device to its monitor: the constructor reads the device's MonitorSymbol registry
 * string, assigning SymblicLinkName parses it into a monitor instance ID, and GetEdid_ModelName
 * reads that monitor's EDID to find the model-name descriptor. InstId is rebuilt on every
 * SymblicLinkName assignment.
 */
using System;
using System.Text;

namespace TouchDeviceClass {

    internal class MonitorInfo {

        private String DeviceInstancePath;
        private String _SymblicLinkName = "";
        private String _InstId = "";


        public MonitorInfo(String DeviceInstancePath) {
            this.DeviceInstancePath = DeviceInstancePath;
            Update();
        }

        private void Update() {
            if (0 < this.DeviceInstancePath.Length) {
                // Backslashes become '#' so the whole instance path forms one registry key name
                // instead of nested keys.
                レジストリの情報.入出力ターゲット.レジストリ.RegistryController rc = new レジストリの情報.入出力ターゲット.レジストリ.RegistryController(@"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device" + @"\" + DeviceInstancePath.Replace('\\', '#'));

                String strMonitorSymbol = rc.GetString("MonitorSymbol", "");
                // Null is turned into an empty string so the setter's Length check cannot fault.
                this.SymblicLinkName = (strMonitorSymbol == null) ? "" : strMonitorSymbol;
            }
        }


        public String SymblicLinkName {
            get { return _SymblicLinkName; }
            set {
                _SymblicLinkName = value;
                // Cleared first so a link that fails to parse leaves no stale ID.
                _InstId = "";

                if (0 < _SymblicLinkName.Length) {
                    // Parsing starts after a fixed four-character prefix.
                    int s = 4; // この値に合わせてパース
                    int e = _SymblicLinkName.IndexOf(@"#{");
                    // Example: for "abcdEF#G#{x}", e is 8, giving Substring(4, 4) "EF#G" and then
                    // InstId "EF\G"; with no "#{" the ID runs to the end.
                    e = (0 < e) ? e : _SymblicLinkName.Length;

                    if (s < e) {
                        _InstId = _SymblicLinkName.Substring(s, e - s).Replace('#', '\\');
                    }
                }
            }
        }


        public String InstId {
            get { return _InstId; }
            set { _InstId = value; }
        }

        /// <summary>
        /// EDIDを調べ、Monitor名を返します。
        ///
        /// 返却された文字列内に「\0」が含まれていますが、
        /// これは「Monitor名の次が「\0」であることが原因であるため、
        /// 「\0」以降の文字列は破棄しても差し支えありません。
        /// </summary>
        /// <param name="Inst"></param>
        /// <returns></returns>
        public String GetEdid_ModelName(String Inst) {
            try {
                if (0 >= Inst.Length) {
                    return String.Empty;
                }

                String path = @"SYSTEM\CurrentControlSet\Enum\" + Inst + @"\Device Parameters";
                // A missing key or value throws into the catch below, which yields an empty
                // string.
                byte[] edid;
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(path))
                    edid = (byte[])key.GetValue("EDID");

                if (edid.Length < 128) {
                    return String.Empty;
                }

                // Descriptor blocks start at offset 0x36 and lie 18 bytes apart, four of them in
                // the 128-byte base block.
                int s = 0x36;
                for (int i = 0; i < 4; ++i) {
                    // MonitorDescriptor Check
                    //  2~4 Reservedが0x00
                    //  5<=0xfc Monitor名
                    if (0x00 == edid[s + 2] && 0xfc == edid[s + 3] && 0x00 == edid[s + 4]) {

                        byte[] nameBytes = new byte[13];
                        // The 13 bytes after the 5-byte descriptor header hold the name text.
                        System.Array.Copy(edid, (s + 5), nameBytes, 0, nameBytes.Length);

                        return Encoding.UTF8.GetString(nameBytes).TrimEnd();
                    }
                    s += 18;
                }
            } catch {
            }
            return String.Empty;
        }
    }
}
