/*
 * Builds the touch device list from the HID and port classes that DeviceManagerWrapper returns.
 * Entries are filtered by instance-path fragments and by the shape of their child and parent
 * trees. Driver entries are classified from values under a per-device registry key, and USB
 * controllers and non-standard USB devices are tagged by fixed rules. Ports are matched to drivers
 * through a registry port name. TouchDeviceCLR runs these lists to answer lookups by COM number or
 * instance path. DriverInfo holds the shared enums and picks a USB, COM or base driver-info object
 * by connection type. Each call rebuilds its lists from the system.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace TouchDeviceClass
{
    /// <summary>
    /// Targets are instance-path fragments matched with string.Contains, so a fragment matches
    /// anywhere in a path.
    /// </summary>
    public static class TouchDeviceListManager
    {
        const string TARGET_CLASS_HID = "HIDCLASS";
        const string TARGET_CLASS_COM = "Ports";

        /// <summary>
        /// Paths containing this are taken as driver entries whatever the target, in both the
        /// driver and the ghost searches.
        /// </summary>
        const string TARGET_ROOT = @"ROOT\HIDCLASS";
        /// <summary>
        /// Instance-path fragment of the first child that marks a HID entry as a driver rather than
        /// a plain USB controller.
        /// </summary>
        const string TARGET_DEVICE = @"HID\MULTIFUNCTIONDIGITIZER";

        //キャプション付きの取得---------------------------------------------------------------------
        //SymbolicLinkNameからFriendlyNameを特定し取得する
        //特定した情報のリストを返す
        public static List<DeviceClass> GetDeviceList_ALL(string[] Targets, string[] NotStdTargets)
        {
            // Order matters: GetDeviceList_COM runs on the driver list before the USB lists are
            // appended, so only driver entries are matched to ports. It also rewrites those
            // entries' symbolic device, class and friendly name. The result holds drivers first,
            // then USB controllers, then non-standard USB devices when NotStdTargets is given,
            // then unclaimed ports.
            if (NotStdTargets == null){
                List<DeviceClass> Devices;
                List<DeviceClass> UsbList;
                List<DeviceClass> ComList;
                Devices = GetDeviceList_Driver(Targets);
                UsbList = GetDeviceList_USB(Targets);
                ComList = GetDeviceList_COM(Devices);
                Devices.AddRange(UsbList);
                Devices.AddRange(ComList);
                return Devices;

            }else{
                List<DeviceClass> Devices;
                List<DeviceClass> UsbList;
                List<DeviceClass> UsbNotStdList;
                List<DeviceClass> ComList;
                Devices = GetDeviceList_Driver(Targets);
                UsbList = GetDeviceList_USB(Targets);
                UsbNotStdList = GetDeviceList_USB_NotStd(NotStdTargets);
                ComList = GetDeviceList_COM(Devices);
                Devices.AddRange(UsbList);
                Devices.AddRange(UsbNotStdList);
                Devices.AddRange(ComList);
                return Devices;

            }
        }

        /// <summary>
        /// With no driver entries no port is claimed. The result is every port whose DriverType is
        /// NONE and whose friendly name is not empty, each renamed to its "(COMn)" part.
        /// </summary>
        public static List<DeviceClass> GetPortList_ALL()
        {
            return GetDeviceList_COM(new List<DeviceClass>());
        }

        /// <summary>
        /// Uses the whole instance path as the target, which Contains matches against itself.
        /// GetDeviceList_COM is run only for its changes to the driver entries, and its own result
        /// is dropped.
        /// </summary>
        public static List<DeviceClass> GetDriver(string deviceInstancePath){
            List<DeviceClass> devices = GetDeviceList_Driver(new string[] { deviceInstancePath });
            GetDeviceList_COM(devices);
            return devices;
        }

        /// <summary>
        /// NotStdTargets is not read; only driver entries are returned, with no port matching.
        /// </summary>
        public static List<DeviceClass> GetDeviceList_ALLNormal(string[] Targets, string[] NotStdTargets)
        {
            return GetDeviceList_Driver(Targets);
        }

        public static List<DeviceClass> GetDeviceList_ALLGhost(string[] Targets, string[] NotStdTargets)
        {
            return GetDeviceList_DriverGhost(Targets);
        }

        //デバイスリストの取得(ゴースト)--------------------------------------------------
        private static List<DeviceClass> GetDeviceList_DriverGhost(string[] Targets)
        {
            // Uses the ghost overload, so the HID list includes detached devices with only path,
            // devnode and node status set. For example, target "VID_1" builds "USB\VID_1\",
            // "USB\VID_1&MI_" and "HID\VID_1&MI_". An entry is kept if its path holds any of these
            // or either fixed fragment, and its node state marks it a ghost.
            List<DeviceClass> TotalDeviceList;
            List<DeviceClass> GhostedDeviceList;
            GhostedDeviceList = new List<DeviceClass>();
            TotalDeviceList = DeviceManagerWrapper.GetDeviceClassList(TARGET_CLASS_HID,true);

            foreach (string Target in Targets)
            {
                string Target1 = "USB\\" + Target + "\\";
                string Target2 = "USB\\" + Target + "&MI_";
                string Target3 = "HID\\" + Target + "&MI_";

                foreach (DeviceClass device in from t in TotalDeviceList
                                               where (t.DeviceInstancePath.Contains(Target1) ||
                                                       t.DeviceInstancePath.Contains(Target2) ||
                                                       t.DeviceInstancePath.Contains(Target3) ||
                                                       t.DeviceInstancePath.Contains(TARGET_ROOT) ||
                                                       t.DeviceInstancePath.Contains(TARGET_DEVICE)) &&
                                                       t.NodeState.ghost == true
                                               select t)
                {
                    device.DriverType = DriverInfo.DRIVER_TYPE.INSTALLED;
                    device.FriendlyName = "(USB)";
                    // Keeps an entry from being added twice when more than one target matches it.
                    if (!GhostedDeviceList.Contains(device))
                    {
                        GhostedDeviceList.Add(device);
                    }
                }

            }
            return GhostedDeviceList;
        }

        /////////////////////////////////////////////////////////////////////////////////////
        //LINQ
        private static IEnumerable<DeviceClass> LINQ_DELETE_NON_CHILD_DEVICE(List<DeviceClass> DeviceList)
        {
            // Keeps entries with at least one child and a parent, so later filters can read
            // ChildDevices[0] and ParentDevices[0]. The query is lazy: it is evaluated each time
            // it is enumerated, and exceptions from evaluation arise in the caller's loop rather
            // than in this try.
            try
            {
                return from t in DeviceList
                       where t.ChildDevices.Count() >= 1 && !((t.ParentDevices.Count() < 1))
                       select t;
 
            }catch{
                System.Windows.Forms.MessageBox.Show("ERROR");
                return null;
            }
        }

        private static IEnumerable<DeviceClass> LINQ_DELETE_NON_PAR_DEVICE(List<DeviceClass> DeviceList)
        {
            try
            {
                // Keeps leaf entries that have a parent; used on the all-class list, whose
                // ParentDevices lists hold at most one element each.
                return from t in DeviceList
                       where t.ChildDevices.Count() == 0 && t.ParentDevices.Count() == 1
                       select t;
 
            }catch{
                System.Windows.Forms.MessageBox.Show("ERROR");
                return null;
            }
        }

        private static IEnumerable<DeviceClass> LINQ_GET_DRIVER_DEVICE(IEnumerable<DeviceClass> DeviceList, string Target)
        {
            // Driver entries are those whose path holds the target or ROOT\HIDCLASS and whose
            // first child's path holds HID\MULTIFUNCTIONDIGITIZER.
            return from t in DeviceList
                   where (t.DeviceInstancePath.Contains(Target) || t.DeviceInstancePath.Contains(TARGET_ROOT)) && (t.ChildDevices[0].DeviceInstancePath.Contains(TARGET_DEVICE))
                   select t;
        }
        //////////////////////////////////////////////////////////////////////////////

        private static List<DeviceClass> GetDeviceList_Driver(string[] Targets)
        {
            // Collects driver entries from the attached HID list for each target, with device
            // type, driver type and symbolic paths read or derived. Any exception ends the search,
            // and the entries collected so far are returned.
            List<DeviceClass> DeviceList;
            DeviceList = new List<DeviceClass>();

            // A driver's settings sit under this key plus its instance path with backslashes
            // turned into '#'; for example, A\B\1 becomes A#B#1.
            const string SERVICE_NAME = @"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device\";

            try
            {
                IEnumerable<DeviceClass> TotalDeviceList;

                //すべての HIDClassのデバイスリストからChildが無い物を排除する
                TotalDeviceList = LINQ_DELETE_NON_CHILD_DEVICE(DeviceManagerWrapper.GetDeviceClassList(TARGET_CLASS_HID));

                //資料調査対象のエントリー群をGetDeviceClassListで抽出する

                foreach (string Target in Targets)
                {
                    foreach(DeviceClass driver in LINQ_GET_DRIVER_DEVICE(TotalDeviceList, Target))
                    {

                        DriverInfo.DRIVER_TYPE deviceType = DriverInfo.DRIVER_TYPE.DUS;

                        TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ.RegistryController Registry
                            = new TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ.RegistryController(SERVICE_NAME + driver.DeviceInstancePath.Replace("\\", "#"));
                        byte[] @byte = Registry.GetByte("DeviceType", null);
                        // A missing DeviceType value marks the connection unknown; a first byte of
                        // 0 means USB, and any other value means COM.
                        if (@byte == null)
                        {
                            driver.FriendlyName = "(UNKNOWN)";
                            driver.DeviceType = DriverInfo.DEVICE_TYPE.UNKNOWN;
                        }
                        else
                        {
                            if (@byte[0] == 0)
                            {
                                driver.FriendlyName = "(USB)";
                                driver.DeviceType = DriverInfo.DEVICE_TYPE.USB;
                            }
                            else
                            {
                                driver.FriendlyName = "(COMx)";
                                driver.DeviceType = DriverInfo.DEVICE_TYPE.COM;
                            }
                        }
                        byte[] byteList = Registry.GetByte("ControllerType", null);
                        if (byteList != null)
                        {
                            // The byte equals the numeric value of the matching DRIVER_TYPE
                            // member; a missing value or one outside the listed cases leaves DUS.
                            switch (byteList[0])
                            {
                                case 0: deviceType = DriverInfo.DRIVER_TYPE.DUS; break;
                                case 1: deviceType = DriverInfo.DRIVER_TYPE.EXC; break;
                                case 2: deviceType = DriverInfo.DRIVER_TYPE.MTR; break;
                                case 3: deviceType = DriverInfo.DRIVER_TYPE.MEE; break;
                                case 4: deviceType = DriverInfo.DRIVER_TYPE.TSC; break;
                                case 5: deviceType = DriverInfo.DRIVER_TYPE.DUV; break;
                                case 6: deviceType = DriverInfo.DRIVER_TYPE.DUX; break;
                                case 7: deviceType = DriverInfo.DRIVER_TYPE.MTR2000; break;
                                case 8: deviceType = DriverInfo.DRIVER_TYPE.TSC52; break;
                                case 20: deviceType = DriverInfo.DRIVER_TYPE.TSC_DD; break;
                            }
                        }

                        // TSC-family drivers get an empty symbolic device path; the others take it
                        // from a sibling entry.
                        if (DriverInfo.DRIVER_TYPE.TSC == deviceType || DriverInfo.DRIVER_TYPE.TSC_DD == deviceType || DriverInfo.DRIVER_TYPE.TSC52 == deviceType)
                        {//TSC部分(デバイス)をつかう
                            driver.SymbolicDevice = "";
                            driver.DriverType = deviceType;
                        }
                        else
                        {
                            //親の兄弟に該当する物を探すその中のいずれかのHidの親が同一
                            IEnumerable<DeviceClass> siblings =
                                from t in TotalDeviceList
                                where driver.DeviceInstancePath != t.DeviceInstancePath && driver.ParentDevices[0].DeviceInstancePath.Equals(t.ParentDevices[0].DeviceInstancePath)
                                select t;

                            // Siblings are other entries under the same direct parent. For
                            // example, a sibling whose first child is X\Y\1 gives
                            // \\?\X#Y#1#{4d1e55b2-f16f-11cf-88cb-001111000030}; the GUID is
                            // appended before the replace and has no backslash to change. With no
                            // sibling, SymbolicDevice keeps its earlier value.
                            if (siblings.Count() > 0)
                            {
                                driver.SymbolicDevice = siblings.First().ChildDevices[0].DeviceInstancePath + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                                driver.SymbolicDevice = @"\\?\" + driver.SymbolicDevice.Replace("\\", "#");
                            }

                            driver.DriverType = deviceType;
                        }

                        //正確なマルチタッチドライバの位置で
                        if (9 == driver.ChildDevices.Count) //COMでドライバが登録されている場合
                        {
                            driver.SymbolicDriver = driver.ChildDevices[7].DeviceInstancePath + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                            driver.SymbolicDriver = @"\\?\" + driver.SymbolicDriver.Replace("\\", "#");
                        }
                        else if (5 < driver.ChildDevices.Count) //USBでドライバが登録されている場合
                        {
                            driver.SymbolicDriver = driver.ChildDevices[5].DeviceInstancePath + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                            driver.SymbolicDriver = @"\\?\" + driver.SymbolicDriver.Replace("\\", "#");
                        }

                        // Avoids a second copy when several targets match the same entry.
                        if (!DeviceList.Contains(driver))
                        {
                            DeviceList.Add(driver);
                        }
                    }
                }
            }
            catch { }

            return DeviceList;
        }

        //デバイスリストの取得(USB)--------------------------------------------------------

        private static IEnumerable<DeviceClass> LINQ_GET_USB_DEVICE(IEnumerable<DeviceClass> DeviceList, string Target)
        {
            // The reverse of LINQ_GET_DRIVER_DEVICE: the path holds the target and the first child
            // is not the digitizer child; ROOT\HIDCLASS paths are not matched here.
            return from t in DeviceList
                   where t.DeviceInstancePath.Contains(Target) && !(t.ChildDevices[0].DeviceInstancePath.Contains(TARGET_DEVICE))
                   select t;
        }

        private static List<DeviceClass> GetDeviceList_USB(string[] Targets)
        {
            List<DeviceClass> DeviceList;
            DeviceList = new List<DeviceClass>();

            try
            {
                IEnumerable<DeviceClass> TotalDeviceList; //すべての HIDClassのデバイスリスト(Childが無い物は排除する)
                TotalDeviceList = LINQ_DELETE_NON_CHILD_DEVICE(DeviceManagerWrapper.GetDeviceClassList(TARGET_CLASS_HID));

                foreach (string Target in Targets)
                {
                    foreach (DeviceClass device in LINQ_GET_USB_DEVICE(TotalDeviceList, Target))
                    {
                        // deviceType is fixed at DUS here, so the TSC test below always passes and
                        // the sibling search always runs.
                        DriverInfo.DRIVER_TYPE deviceType = DriverInfo.DRIVER_TYPE.DUS;


                        if (!(DriverInfo.DRIVER_TYPE.TSC == deviceType || DriverInfo.DRIVER_TYPE.TSC_DD == deviceType || DriverInfo.DRIVER_TYPE.TSC52 == deviceType))
                        {
                            //親の兄弟に該当する物を探すその中のいずれかのHidの親が同一
                            IEnumerable<DeviceClass> siblings =
                                from t in TotalDeviceList
                                where device.DeviceInstancePath != t.DeviceInstancePath && device.ParentDevices[0].DeviceInstancePath.Equals(t.ParentDevices[0].DeviceInstancePath)
                                select t;

                            if (siblings.Count() > 0)
                            {
                                //シンボル検索
                                device.SymbolicDevice = siblings.First().ChildDevices[0].DeviceInstancePath + "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
                                device.SymbolicDevice = @"\\?\" + device.SymbolicDevice.Replace("\\", "#");
                            }
                        }

                        // Fixed caption marking the entry as a controller rather than a driver;
                        // DriverType NONE and DeviceType USB mark it the same way for code that
                        // tests types.
                        device.FriendlyName = "Touch Panel\nControler";  //ドライバと区別するため
                        device.DriverType = DriverInfo.DRIVER_TYPE.NONE;
                        device.DeviceType = DriverInfo.DEVICE_TYPE.USB;
                        DeviceList.Add(device);
                    }
                }
            }
            catch { }

            return DeviceList;
        }

        //デバイスリストの取得(USB)	--------------------------------------------------------

        private static List<DeviceClass> GetDeviceList_USB_NotStd(string[] NotStdTargets)
        {
            List<DeviceClass> DeviceList;
            DeviceList = new List<DeviceClass>();

            try
            {
                IEnumerable<DeviceClass> TotalDeviceList; //すべての HIDClassのデバイスリスト
                // Takes the all-class list, detached devices included, and keeps leaf entries that
                // have a parent. Each entry whose path holds a target gets the controller caption
                // and types. It is kept only if a fresh node status shows it is neither a ghost
                // nor disabled. The status is fetched here because all-class entries carry none.
                TotalDeviceList = LINQ_DELETE_NON_PAR_DEVICE(DeviceManagerWrapper.GetDeviceAllClassList("USB"));

                foreach (string Target in NotStdTargets)
                {
                    foreach (DeviceClass device in TotalDeviceList)
                    {
                        if (device.DeviceInstancePath.Contains(Target))
                        {
                            //FriendlyNameの表記の違い---------------------------------

                            device.FriendlyName = "Touch Panel\nControler";  //ドライバと区別するため

                            //---------------------------------------------------------

                            device.DriverType = DriverInfo.DRIVER_TYPE.NONE;
                            device.DeviceType = DriverInfo.DEVICE_TYPE.USB;
                            device.NodeState = DeviceManagerWrapper.GetDevNodeStatus(device.DeviceInstance);
                            if (device.NodeState.ghost == false && device.NodeState.pb != NodeStateClass.NODE_STATE_PB.CM_PROB_DISABLED)
                            {
                                DeviceList.Add(device);
                            }
                        }
                    }
                }
            }
            catch { }

            return DeviceList;
        }

        //デバイスリストの取得(COM)----------------------------------
        public static string GetFriendlyName(string InstancePath)
        {
            // Returns the "(COMn)" part of a name, for example "(COM3)" from "Serial Port (COM3)";
            // with no match it returns the empty string.
            return Regex.Match(InstancePath, @"\(COM\d+\)").ToString();
        }


        public static bool DeviceInstancePathCompare(string DeviceInstancePath, string PortName)
        {
            // Compares case-insensitively after turning backslashes into '#', the form of the
            // registry Port value; for example, "A\B\1" equals "a#b#1".
            if (string.Compare(DeviceInstancePath.Replace("\\", "#"), PortName, true) != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches each given driver to a port through its registry Port value and returns the
        /// ports that no driver claimed. A matched driver takes the port's class, the port's
        /// "(COMn)" caption as friendly name, and its own SymbolicDriver as SymbolicDevice. The
        /// port is marked INSTALLED, which keeps it out of the returned list. Any exception returns
        /// the ports gathered so far.
        /// </summary>
        private static List<DeviceClass> GetDeviceList_COM(List<DeviceClass> Devices)
        {
            List<DeviceClass> DeviceList;
            DeviceList = new List<DeviceClass>();
            
            try
            {
                //ポートのデバイスリスト
                List<DeviceClass> PortList;
                PortList = DeviceManagerWrapper.GetDeviceClassList(TARGET_CLASS_COM);

                const string SERVICE_NAME = @"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device\";

                //ドライバのポートNoを参照してデバイス情報を補完
                foreach (DeviceClass device in Devices)
                {
                    TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ.RegistryController Registry
                            = new TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ.RegistryController(SERVICE_NAME + device.DeviceInstancePath.Replace("\\", "#"));
                    string port = Registry.GetString("Port", null);
                    if (port != null)
                    {
                        foreach (DeviceClass Port in PortList)
                        {
                            if (DeviceInstancePathCompare(Port.DeviceInstancePath, port))
                            {
                                device.SymbolicDevice = device.SymbolicDriver;
                                device.Class = Port.Class;
                                device.FriendlyName = GetFriendlyName(Port.FriendlyName);
                                Port.DriverType = DriverInfo.DRIVER_TYPE.INSTALLED; //driver && !com
                            }
                        }
                    }
                }

                //comポートで動作するが表示.このインスタンスを特定のドライバに関連付ける術が無い
                foreach (DeviceClass port in from t in PortList
                                             where DriverInfo.DRIVER_TYPE.NONE == t.DriverType && "" != t.FriendlyName
                                             select t)
                {
                    port.DriverType = DriverInfo.DRIVER_TYPE.NONE;
                    port.DeviceType = DriverInfo.DEVICE_TYPE.COM;
                    port.FriendlyName = GetFriendlyName(port.FriendlyName);
                    DeviceList.Add(port);
                }
            }
            catch { }

            return DeviceList;
        }
    }

    public static class TouchDeviceCLR
    {
        /// <summary>
        /// Finds the port whose caption digits equal no, for example "(COM3)" for 3. IsMatch keeps
        /// int.Parse away from captions with no digits. Returns the empty string when no port
        /// matches.
        /// </summary>
        public static string GetComPortDeviceInstancePath(int no)
        {
            IEnumerable<DeviceClass> ports = from t in TouchDeviceListManager.GetPortList_ALL()
                                             where Regex.IsMatch(t.FriendlyName, "[0-9]") && int.Parse(Regex.Replace(t.FriendlyName, "[^0-9]", "")) == no
                                             select t;
            if (ports.Count() == 0)
            {
                return string.Empty;
            }
            return ports.First().DeviceInstancePath;
        }

        /// <summary>
        /// Looks up the driver entry for the path and parses the digits of its friendly name. After
        /// port matching, a COM driver's name looks like "(COM3)" and gives 3. An unmatched driver
        /// keeps a name such as "(USB)"; its empty digit string makes int.Parse throw and yields
        /// -1, as does a path with no driver entry.
        /// </summary>
        public static int GetComPortNo(string DeviceInstancePath)
        {
            //キャプションの付いていない物から取得した場合を想定する
            IEnumerable<DeviceClass> drivers = from t in TouchDeviceListManager.GetDriver(DeviceInstancePath)
                                               where t.DeviceInstancePath.Equals(DeviceInstancePath)
                                               select t;
            if (drivers.Count() == 0)
            {
                return -1;
            }

            try{ 
                return int.Parse(Regex.Replace(drivers.First().FriendlyName, "[^0-9]", ""));
            }catch{} 

            return -1;
        }

        /// <summary>
        /// Throws when the path names no driver entry; otherwise wraps the first match in a
        /// TouchDevice.
        /// </summary>
        public static TouchDevice GetTouchDevice(string DeviceInstancePath)
        {
            IEnumerable<DeviceClass> drivers = from t in TouchDeviceListManager.GetDriver(DeviceInstancePath)
                                               where DeviceInstancePath.Equals(t.DeviceInstancePath)
                                               select t;
            if (drivers.Count() == 0)
            {
                throw new Exception("デバイスインスタンスパスが不正です");
            }
            return new TouchDevice(drivers.First());
        }

        /// <summary>
        /// Returns the driver's symbolic device path after port matching, so a driver matched to a
        /// port returns the path copied from SymbolicDriver. Returns the empty string when the path
        /// names no driver entry.
        /// </summary>
        public static string GetHidDeviceInstacePath(string DeviceInstancePath)
        {
            List<DeviceClass> devices = TouchDeviceListManager.GetDriver(DeviceInstancePath).Where(t => DeviceInstancePath.Equals(t.DeviceInstancePath)).ToList();
            if (devices.Count() == 0)
            {
                return string.Empty;
            }
            return devices.First().SymbolicDevice;
        }
    }

    /// <summary>
    /// Wraps one per-connection driver info object, chosen by Update from the connection type, and
    /// forwards INF and DeviceType to it.
    /// </summary>
    public class DriverInfo
    {
        public enum EEPROM_STATUS
        {
            NOT_SUPPORT = 0x00,
            WRITE_ERROR = 0x14,
            DATA_OK = 0x10,
            DATA_EMPTY = 0x11,
            DATA_NG = 0x12,
        }

        /// <summary>
        /// Members 0 to 8 and 0x14 (20) are the ControllerType registry bytes that
        /// GetDeviceList_Driver maps. NONE, NOT_TARGET and INSTALLED lie above that range as list
        /// markers; INSTALLED marks ports claimed by a driver and ghost driver entries.
        /// </summary>
        public enum DRIVER_TYPE
        {
            NONE = 0xff,
            NOT_TARGET = 0xfe,
            INSTALLED = 0xfd,
            DUS = 0x00,
            EXC = 0x01,
            MTR = 0x02,
            MEE = 0x03,
            TSC = 0x04,        // CrtIt Touch タッチ座標(出力あり) TSC_STATUS で可変
            DUV = 0x05,
            DUX = 0x06,
            MTR2000 = 0x07,
            TSC52 = 0x08,
            TSC_DD = 0x14, // 0x14 =20  CrtIt Touch タッチ座標(出力)＋DGI_STATUSも出力 TSC_STATUS で可変
        }

        /// <summary>
        /// Taken from the DeviceType registry byte; UNKNOWN when that value is missing.
        /// </summary>
        public enum DEVICE_TYPE
        {
            UNKNOWN = 0, //COM？USB？現場検証中
            USB = 1, //USB
            COM = 2, //COM
        }

        public enum ADJUSTMENT_USED_EEPROM
        {
            DISABLE = 0x00,
            ENABLE = 0x01,
        }

        public enum ADJUSTMENT_FLAG
        {
            DISABLE = 0x00,
            ENABLE_4P = 0x01,
            ENABLE_9P = 0x02,
        }

        public enum SubDevice
        {
            DIGITIZE = 0,
            MOUSE_POINTER = 1,
            KEYBOARD = 2,
            MOUSE_PAD = 3,
            VENDER_OUT = 4,
            VENDER_IN = 5,
            SLIDER = 6,
            WHEEL = 7,
        }

        private string DeviceInstancePath;
        private TouchDeviceClass.ドライバーの情報.接続毎の情報.基本情報.BaseDriverInfo Driver;

        /// <summary>
        /// Without a connection type, the base driver info is used and Installed is false.
        /// </summary>
        public DriverInfo(string DeviceInstancePath)
        {
            this.DeviceInstancePath = DeviceInstancePath;
            this.Update(DEVICE_TYPE.UNKNOWN, false);
        }

        public DriverInfo(string DeviceInstancePath, DEVICE_TYPE DeviceType, bool Installed)
        {
            this.DeviceInstancePath = DeviceInstancePath;
            this.Update(DeviceType,Installed);
        }

        /// <summary>
        /// Replaces the wrapped object on each call. USB and COM get their own info classes with
        /// the Installed flag; any other type gets the base class, which takes no flag.
        /// </summary>
        public void Update(DEVICE_TYPE DeviceType, bool Installed)
        {
            switch (DeviceType)
            {
                case DEVICE_TYPE.USB:
                    Driver = new TouchDeviceClass.ドライバーの情報.接続毎の情報.UsbDriverInfo(DeviceInstancePath, Installed);
                    break;
                case DEVICE_TYPE.COM:
                    Driver = new TouchDeviceClass.ドライバーの情報.接続毎の情報.ComDriverInfo(DeviceInstancePath, Installed);
                    break;
                default:
                    Driver = new TouchDeviceClass.ドライバーの情報.接続毎の情報.基本情報.BaseDriverInfo(DeviceInstancePath);
                    break;
            }
        }

        public string INF
        {
            get{ return Driver.INF; }
            set{ Driver.INF = value; }
        }

        /// <summary>
        /// Read from the wrapped object whose type Update chose.
        /// </summary>
        public DEVICE_TYPE DeviceType
        {
            get { return Driver.DeviceType; }
            set { ;}
        }

        public bool MouseEnable
        {
            get { return true; }
            set { ; }
        }

        public bool DigitizerEnable
        {
            get { return true; }
            set { ; }
        }
    }
}
