/*
 * Keeps one device's identity and exposes its stored settings through three helper objects. Every
 * constructor except the one taking a ghost flag ends in Update. Update rebuilds DriverInfo,
 * RegistryInfo and MonitorInfo from the instance path, builds the MonitorID display text, and
 * derives Index. Almost every property after that reads or writes RegistryInfo directly, so Update
 * must have run before they are used. The Install* fields hold what an installer needs, and only
 * an uninstalled COM device whose port is probed fills them from the controller that answers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text.RegularExpressions;

using System.Threading;

namespace TouchDeviceClass
{
    public class TouchDevice
    {
        /// <summary>
        /// Read once in _TouchDevice from DeviceSetting; the other constructors leave it false. It
        /// decides whether a probed tsc controller maps to TSC_DD or TSC.
        /// </summary>
        private bool _TscddCompatibility;

        /// <summary>
        /// Display text, not a number: "ID:n", a resource string, a controller label or empty. The
        /// numeric registry ID lives in Index instead.
        /// </summary>
        private string MonitorID = "";

        private string _SymblicDriver;
        private string _SymblicDevice;

        /// <summary>
        /// Replaced on every Update. Registry and Monitor are assigned only there, so registry- and
        /// monitor-backed members need Update to have run first.
        /// </summary>
        private DriverInfo Driver;
        private RegistryInfo Registry;
        private MonitorInfo Monitor;

        private string _DeviceInstancePath;
        private uint _DeviceInstance;

        /// <summary>
        /// Install defaults: driver type NOT_TARGET, permission granted, baud rate -1 and COM type
        /// NONE. The baud rate stays -1 unless a COM probe ran.
        /// </summary>
        private DriverInfo.DRIVER_TYPE _InstallDriverType = DriverInfo.DRIVER_TYPE.NOT_TARGET;
        private bool _InstallPermission = true;
        private int _InstallBaudRate = -1;
        private DriverInfo.DRIVER_TYPE _InstallComType = DriverInfo.DRIVER_TYPE.NONE;

        /// <summary>
        /// True when the DeviceClass reported any driver type other than NONE; CreateMonitorID,
        /// ViewStr_DeviceType and bErrUnknowDevice branch on it.
        /// </summary>
        private bool _Installed;
        private int pINF_Count;

        /// <summary>
        /// The device's FriendlyName. CreateMonitorID derives the probed port name from it, and
        /// Update takes the fallback Index digits from it.
        /// </summary>
        private string _ConnectionString = "";

        /// <summary>
        /// Either the registry monitor ID or, when that is 0, a fallback worked out in Update.
        /// </summary>
        private int _Index;
        private DriverInfo.DEVICE_TYPE _DeviceType;


        /// <summary>
        /// Only the path is known here, so the device type and the uninstalled state keep their
        /// defaults, and Update runs without probing any port.
        /// </summary>
        public TouchDevice(string DeviceInstancePath)
        {
            _DeviceInstancePath = DeviceInstancePath;

            this.Update(ComPortSearch.ComPortSearch_Disable);
        }
        /// <summary>
        /// Copies the path and instance, and sets Driver to a placeholder with an empty path and
        /// UNKNOWN type. Update is not called, so Registry and Monitor stay null until a caller
        /// runs it.
        /// </summary>
        public TouchDevice(DeviceClass Device, bool addGhostDevice)
        {
            _DeviceInstancePath = Device.DeviceInstancePath;
            _DeviceInstance = Device.DeviceInstance;
            this.Driver = new DriverInfo("", DriverInfo.DEVICE_TYPE.UNKNOWN, false);
        }

        public TouchDevice(DeviceClass Device)
        {
            this._TouchDevice(Device, ComPortSearch.ComPortSearch_Disable);
        }
        /// <summary>
        /// Any value other than ComPortSearch_Disable lets Update probe the port of an uninstalled
        /// COM device.
        /// </summary>
        public TouchDevice(DeviceClass Device, ComPortSearch eSearch)
        {
            this._TouchDevice(Device, eSearch);
        }

        /// <summary>
        /// Device type and installed state are set before Update because the DriverInfo constructor
        /// and CreateMonitorID both read them.
        /// </summary>
        public void _TouchDevice(DeviceClass Device, ComPortSearch eSearch)
        {
            _TscddCompatibility = DeviceSetting.TscddCompatibility();

            _DeviceInstancePath = Device.DeviceInstancePath;
            _DeviceInstance = Device.DeviceInstance;
            // ChildInstancePaths stays null when the device carries no child list, and becomes an
            // empty list when the list exists but is empty.
            if (Device.ChildDevices != null)
            {
                this.ChildInstancePaths = new List<string>();
                foreach (var child in Device.ChildDevices)
                {
                    ChildInstancePaths.Add(child.DeviceInstancePath); 	
                }
            }

            _ConnectionString = Device.FriendlyName;

            _DeviceType = Device.DeviceType;
            InstallDriverType = Device.DriverType;
            if (InstallDriverType != DriverInfo.DRIVER_TYPE.NONE)
            {
                _Installed = true;
            }

            _SymblicDriver = Device.SymbolicDriver;
            _SymblicDevice = Device.SymbolicDevice;

            this.Update(eSearch);
        }

        ~TouchDevice()
        {
        }

        public bool TscddCompatibility
        {
            get { return _TscddCompatibility; }
            set { }
        }

        public string SymblicDriver
        {
            get
            {
                return _SymblicDriver;
            }
            set
            {
                _SymblicDriver = value;
            }
        }
        public string SymblicDevice
        {
            get
            {
                return _SymblicDevice;
            }
            set
            {
                _SymblicDevice = value;
            }
        }

        /// <summary>
        /// Three cases. An installed device gets its registry ID: a MonitorID of 3 gives "ID:3", 0
        /// or less gives Unconfigured, and a missing registry path gives the unknown-status text.
        /// An uninstalled COM device is probed, or marked not installable. Anything else gets empty
        /// text.
        /// </summary>
        private void CreateMonitorID(ComPortSearch eSearch)
        {
            if (Installed)
            {
                if (Registry.CheckPath)
                {
                    int mid = Registry.MonitorID;
                    MonitorID = (0 < mid) ? "ID:" + mid.ToString() : TouchDeviceClass.Properties.Resources.Unconfigured;
                }
                else
                {
                    MonitorID = TouchDeviceClass.Properties.Resources.HW_STATUS_Unknown;
                }
                return;
            }
            else if (DriverInfo.DEVICE_TYPE.COM == this._DeviceType)
            {
                // Without probing, the COM device is refused for installation and MonitorID keeps
                // its earlier value, which starts empty.
                if (eSearch == ComPortSearch.ComPortSearch_Disable)
                {
                    InstallPermission = false;
                    return;
                }

                // Parentheses are stripped first, so "Communications Port (COM3)" is passed as
                // "Communications Port COM3". The baud rate is stored whatever controller answers.
                TouchConnectPort port = TouchComPort.GetPort(_ConnectionString.Replace("(", "").Replace(")", ""));
                InstallBaudRate = port.baudRate;

                // Only these controllers get a label. Any other result, mee included, shows
                // Unconnected and clears InstallPermission, even though the next switch still
                // gives mee a MEE driver type.
                switch (port.controlerType)
                {
                    case ControloerType.dus:
                        MonitorID = "DUS Controler";
                        break;

                    case ControloerType.exc:
                        MonitorID = "EXC Controler";
                        break;

                    case ControloerType.mtr:
                        MonitorID = "MTR Controler";
                        break;

                    case ControloerType.mtr2000:
                        MonitorID = "MTR2000 Controler";
                        break;

                    case ControloerType.tsc:
                        MonitorID = "TSC Controler";
                        break;

                    case ControloerType.duv:
                        MonitorID = "DUV Controler";
                        break;

                    case ControloerType.dux:
                        MonitorID = "DUX Controler";
                        break;

                    case ControloerType.tsc52:
                        MonitorID = "TSC-52 Controler";
                        break;

                    default:
                        MonitorID = TouchDeviceClass.Properties.Resources.Unconnected;
                        this.InstallPermission = false;
                        break;
                }

                // Maps the detected controller to the driver to install; anything unrecognised
                // leaves NONE.
                switch (port.controlerType)
                {
                    case ControloerType.dus:
                        InstallComType = DriverInfo.DRIVER_TYPE.DUS;
                        break;
                    case ControloerType.exc:
                        InstallComType = DriverInfo.DRIVER_TYPE.EXC;
                        break;
                    case ControloerType.mtr:
                        InstallComType = DriverInfo.DRIVER_TYPE.MTR;
                        break;
                    case ControloerType.mtr2000:
                        InstallComType = DriverInfo.DRIVER_TYPE.MTR2000;
                        break;
                    case ControloerType.mee:
                        InstallComType = DriverInfo.DRIVER_TYPE.MEE;
                        break;
                    case ControloerType.duv:
                        InstallComType = DriverInfo.DRIVER_TYPE.DUV;
                        break;
                    case ControloerType.dux:
                        InstallComType = DriverInfo.DRIVER_TYPE.DUX;
                        break;
                    case ControloerType.tsc52:
                        InstallComType = DriverInfo.DRIVER_TYPE.TSC52;
                        break;
                    case ControloerType.tsc:
                        if (TscddCompatibility)
                        {
                            InstallComType = DriverInfo.DRIVER_TYPE.TSC_DD;
                        }
                        else
                        {
                            InstallComType = DriverInfo.DRIVER_TYPE.TSC;
                        }
                        break;
                    default:
                        InstallComType = DriverInfo.DRIVER_TYPE.NONE;
                        break;
                }
            }
            else
                MonitorID = "";
        }

        /// <summary>
        /// Always returns true. CreateMonitorID must follow the helper rebuild because it reads the
        /// new Registry. Index takes the registry monitor ID unless that is 0.
        /// </summary>
        public bool Update(ComPortSearch eSearch)
        {
            this.Driver = new DriverInfo(DeviceInstancePath, this._DeviceType, Installed);
            this.Registry = new RegistryInfo(DeviceInstancePath);
            this.Monitor = new MonitorInfo(DeviceInstancePath);

            CreateMonitorID(eSearch);
            Index = this.Registry.MonitorID;

            if (0 == Index)
            {
                // Fallback: 100 times the DEVICE_TYPE value. For COM, the first digit group of the
                // friendly name is added, so "Port (COM4)" adds 4 but "Port 2 (COM4)" adds 2. With
                // no digits, the [0] lookup throws and the catch keeps the base, and an oversized
                // number is handled the same way.
                Index = 100 * (int)DeviceType;
                if (DriverInfo.DEVICE_TYPE.COM == DeviceType)
                {
                    try
                    {
                        Index = Index + int.Parse(Regex.Matches(_ConnectionString, @"\d+")[0].Value);
                    }
                    catch
                    { }
                }
            }
            return true;
        }

        public string DeviceInstancePath
        {
            get
            {
                return _DeviceInstancePath;
            }
            set
            {
                _DeviceInstancePath = value;
            }
        }
        public uint   DeviceInstance
        {
            get
            {
                return _DeviceInstance;
            }
            set
            {
                _DeviceInstance = value;
            }
        }
        /// <summary>
        /// Instance paths of the device's children, copied in _TouchDevice; the list is null unless
        /// the DeviceClass had a child list.
        /// </summary>
        public List<string>  ChildInstancePaths
        {
            get;
            set;
        }

        /// <summary>
        /// Driver type reported by DeviceClass at construction; DriverTypeEnum returns the same
        /// value.
        /// </summary>
        public DriverInfo.DRIVER_TYPE InstallDriverType
        {
            get
            {
                return _InstallDriverType;
            }
            set
            {
                _InstallDriverType = value;
            }
        }
        /// <summary>
        /// Starts true. CreateMonitorID clears it for an unprobed COM device or an unrecognised
        /// controller, and nothing here sets it back except the setter.
        /// </summary>
        public bool InstallPermission
        {
            get
            {
                return _InstallPermission;
            }
            set
            {
                _InstallPermission = value;
            }
        }

        /// <summary>
        /// Baud rate found by the port probe, which is separate from the BaudRate setting stored in
        /// the registry.
        /// </summary>
        public int InstallBaudRate
        {
            get
            {
                return _InstallBaudRate;
            }
            set
            {
                _InstallBaudRate = value;
            }
        }
        /// <summary>
        /// Driver type chosen from the probed controller; it stays NONE for installed and USB
        /// devices.
        /// </summary>
        public DriverInfo.DRIVER_TYPE InstallComType
        {
            get
            {
                return _InstallComType;
            }
            set
            {
                _InstallComType = value;
            }
        }
        public bool Installed
        {
            get
            {
                return _Installed;
            }
            set
            {
                _Installed = value;
            }
        }
        /// <summary>
        /// Goes through Driver, the only helper that every constructor creates.
        /// </summary>
        public string INF
        {
            get
            {
                return Driver.INF;
            }
            set
            {
                Driver.INF = value;
            }
        }
        public int INF_Count
        {
            get { return pINF_Count; }
            set { pINF_Count = value; }
        }
        public int Index
        {
            get
            {
                return _Index;
            }
            set
            {
                _Index = value;
            }
        }
        /// <summary>
        /// The in-memory type from construction, which can differ from DeviceTypeEnum once the
        /// registry holds a value.
        /// </summary>
        public DriverInfo.DEVICE_TYPE DeviceType
        {
            get
            {
                return this._DeviceType;
            }
            set
            {
                this._DeviceType = value;
            }
        }

        /// <summary>
        /// With a registry path, stored value 0 means USB, 1 means COM and anything else UNKNOWN.
        /// Without one, the in-memory type is returned.
        /// </summary>
        private DriverInfo.DEVICE_TYPE GetDeviceTypeEnum()
        {
            DriverInfo.DEVICE_TYPE reVal = DriverInfo.DEVICE_TYPE.UNKNOWN;
            if (Registry.CheckPath)
            {
                switch (Registry.DeviceType)
                {
                    case 0:
                        reVal = DriverInfo.DEVICE_TYPE.USB;
                        break;
                    case 1:
                        reVal = DriverInfo.DEVICE_TYPE.COM;
                        break;
                    default:
                        break;
                }
            }
            else
                reVal = this._DeviceType;
            return reVal;
        }

        /// <summary>
        /// Reverse of the getter: USB is written as 0, COM as 1 and any other type as 0xff. With a
        /// registry path only the registry changes, not _DeviceType.
        /// </summary>
        private void SetDeviceTypeEnum(DriverInfo.DEVICE_TYPE setEnum)
        {
            if (Registry.CheckPath)
            {
                byte val = 0xff;
                switch (setEnum)
                {
                    case DriverInfo.DEVICE_TYPE.USB:
                        val = 0;
                        break;
                    case DriverInfo.DEVICE_TYPE.COM:
                        val = 1;
                        break;
                    default:
                        break;
                }
                Registry.DeviceType = val;
            }
            else
                this._DeviceType = setEnum;
        }

        public DriverInfo.DEVICE_TYPE DeviceTypeEnum
        {
            get
            {
                return (GetDeviceTypeEnum());
            }
            set
            {
                SetDeviceTypeEnum(value);
            }
        }
        public DriverInfo.DRIVER_TYPE DriverTypeEnum
        {
            get
            {
                return InstallDriverType;
            }
        }
        /// <summary>
        /// Symbolic link name of the monitor that MonitorInfo resolved for this device's path.
        /// </summary>
        public string Monitor_SynbolicName
        {
            get
            {
               return Monitor.SymblicLinkName;
            }
            set { }
        }
        /// <summary>
        /// Reads the EDID model name of the linked monitor instance on every access; nothing is
        /// cached.
        /// </summary>
        public string Monitor_Name
        {
            get
            {
                String Name = Monitor.GetEdid_ModelName(Monitor.InstId);
                return (Name == String.Empty) ? "" : Name;
            }
            set { }
        }
        public int Monitor_X
        {
            get { return 0; }
            set { }
        }
        public int Monitor_Y
        {
            get { return 0; }
            set { }
        }
        public int Monitor_Witdth
        {
            get { return 0; }
            set { }
        }
        public int Monitor_Height
        {
            get { return 0; }
            set { }
        }
        public int Monitor_Rotation
        {
            get { return 1; }
            set { }
        }

        /// <summary>
        /// Friendly name captured at construction.
        /// </summary>
        public string ConnectionString
        {
            get { return _ConnectionString; }
            set { }
        }
        /// <summary>
        /// Text built by the last Update.
        /// </summary>
        public string ViewStr_MonitorID
        {
            get { return MonitorID; }
            set { }
        }
        /// <summary>
        /// Installed takes precedence, so an installed COM device still shows "DRIVER". Only
        /// uninstalled devices show COM or USB by type.
        /// </summary>
        public string ViewStr_DeviceType
        {
            get
            {
                string reVal = "";
                if (Installed)
                {
                    reVal = "DRIVER";
                }
                else if (DriverInfo.DEVICE_TYPE.COM == this._DeviceType)
                {
                    reVal = "COM";
                }
                else
                {
                    reVal = "USB";
                }
                return reVal;
            }
            set { }
        }

        int pbRepareUnknowDeviceType;
        private int bRepareUnknowDeviceType
        {
            get { return pbRepareUnknowDeviceType ; }
            set { pbRepareUnknowDeviceType = value; }
        }
        int pbRepareRegistryMismatchType;
        private int bRepareRegistryMismatchType
        {
            get { return pbRepareRegistryMismatchType; }
            set { pbRepareRegistryMismatchType = value; }
        }

/// <summary>
/// Error code: 0 is fine, 1 means the registry path is missing, and 2 means the stored DeviceType
/// or DriverType is 0xff. Each step keeps the first nonzero code, and uninstalled devices always
/// give 0. The code is kept in bRepareUnknowDeviceType and the result is true for any nonzero code.
/// </summary>
public bool bErrUnknowDevice
        {
            get
            {
                int reVal = 0;
                if (_Installed)
                {
                    reVal = (0 != reVal) ? reVal : (Registry.CheckPath) ? (0) : (1);
                    reVal = (0 != reVal) ? reVal : ( 0xff == Registry.DeviceType ) ? (2) : (0);
                    reVal = (0 != reVal) ? reVal : ( 0xff == Registry.DriverType ) ? (2) : (0);
                }

                bRepareUnknowDeviceType = reVal;
                return 0 != reVal;
            }
            set { }
        }

        public bool bErrRegistryMismatch
        {
            get
            {
                int reVal = 0;
                bRepareRegistryMismatchType = reVal;
                return 0 != reVal;
            }
            set { }
        }

        /// <summary>
        /// From here on, each property reads or writes RegistryInfo at the time of access; this
        /// class caches none of these settings.
        /// </summary>
        public bool InversionX
        {
            get
            {
                return Registry.InversionX;
            }
            set
            {
                Registry.InversionX = value ;
            }
        }
        public bool InversionY
        {
            get
            {
                return Registry.InversionY;
            }
            set
            {
                Registry.InversionY = value ;
            }
        }
        public ushort Rotation
        {
            get
            {
                return Registry.Rotation;
            }
            set
            {
                Registry.Rotation = value ;
            }
        }
        public bool DisableTouch
        {
            get
            {
                return Registry.DisalbeTouch;
            }
            set
            {
                Registry.DisalbeTouch = value ;
            }
        }
        public bool SwapXY
        {
            get
            {
                return Registry.SwapXY;
            }
            set
            {
                Registry.SwapXY = value ;
            }
        }
        public bool DisableZAxis
        {
            get
            {
                return Registry.DisableZAxis;
            }
            set
            {
                Registry.DisableZAxis = value ;
            }
        }
        public byte Adjustment
        {
            get
            {
                return Registry.Adjustment;
            }
            set
            {
                Registry.Adjustment = value;
            }
        }

        /// <summary>
        /// Defaults to NOT_SUPPORT. TSC, TSC52 and MTR report the stored registry status, and
        /// MTR2000 does the same unless its firmware is older than 1.13.
        /// </summary>
        public DriverInfo.EEPROM_STATUS EEPROM
        {
            get
            {
                DriverInfo.EEPROM_STATUS eReVal = DriverInfo.EEPROM_STATUS.NOT_SUPPORT;
                switch (this.DriverTypeEnum)
                {
                    case DriverInfo.DRIVER_TYPE.TSC:
                    case DriverInfo.DRIVER_TYPE.TSC52:
                        eReVal = (DriverInfo.EEPROM_STATUS)Registry.EEPROM;
                        break;
                    case DriverInfo.DRIVER_TYPE.MTR2000:
                        {
                            try
                            {
                                // "PROG-1.12" matches, Remove(0,5) leaves "1.12", and 1.12 < 1.13
                                // gives NOT_SUPPORT, with break leaving the switch. When nothing
                                // matches, the empty match makes Remove throw. The catch then
                                // falls through to the registry value, as does a null Firmware.
                                double fwVersion = double.Parse(Regex.Match(this.Firmware, @"PROG-([+-]?[0-9]+\.?[0-9]*)").ToString().Remove(0, 5), System.Globalization.CultureInfo.InvariantCulture);
                                if (1.13 > fwVersion)
                                {
                                    eReVal = DriverInfo.EEPROM_STATUS.NOT_SUPPORT;
                                    break;
                                }
                            }
                            catch
                            { }
                        }
                        eReVal = (DriverInfo.EEPROM_STATUS)Registry.EEPROM;
                        break;
                    case DriverInfo.DRIVER_TYPE.MTR:
                        eReVal = (DriverInfo.EEPROM_STATUS)Registry.EEPROM;
                        break;
                    default:
                        break;
                }
                return eReVal;
            }
        }
        public byte UsedEEPROM
        {
            get
            {
                return Registry.UsedEEPROM;
            }
            set
            {
                Registry.UsedEEPROM = value;
            }
        }
        public bool AutoRotation
        {
            get
            {
                return Registry.AutoRotation;
            }
            set
            {
                Registry.AutoRotation = value;
            }
        }
        public bool AutoMapping
        {
            get
            {
                return Registry.AutoMapping;
            }
            set
            {
                Registry.AutoMapping = value;
            }
        }
        /// <summary>
        /// Compares four little-endian ushorts from the first eight bytes in the order x1, y1, x2,
        /// y2; bytes 0x00,0x04 read as 1024. A null or shorter array throws and gives false, and
        /// bytes past the eighth are ignored.
        /// </summary>
        public bool Equals_MonitorMapping(ushort x1, ushort y1, ushort x2, ushort y2)
        {
            try
            {
                byte[] bRet = MonitorMapping;
                if (x1 != (ushort)((bRet[0]) | (bRet[1] << 8)))
                    return false;
                if (y1 != (ushort)((bRet[2]) | (bRet[3] << 8)))
                    return false;
                if (x2 != (ushort)((bRet[4]) | (bRet[5] << 8)))
                    return false;
                if (y2 != (ushort)((bRet[6]) | (bRet[7] << 8)))
                    return false;
            }
            catch
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// Raw mapping bytes laid out as Equals_MonitorMapping reads them.
        /// </summary>
        public byte[] MonitorMapping
        {
            get
            {
                return Registry.MonitorMapping;
            }
            set
            {
                Registry.MonitorMapping = value;
            }
        }
        public string MonitorSymbol
        {
            get
            {
                return Registry.MonitorSymbol;
            }
            set
            {
                Registry.MonitorSymbol = value;
            }
        }
        /// <summary>
        /// Correction and Ideal pass the registry byte arrays through unchanged in both directions.
        /// </summary>
        public byte[] Correction
        {
            get
            {
                return Registry.Correction;
            }
            set
            {
                Registry.Correction = value;
            }
        }
        public byte[] Ideal
        {
            get
            {
                return Registry.Ideal;
            }
            set
            {
                Registry.Ideal = value;
            }
        }
        public byte ControllerState
        {
            get
            {
                return Registry.ControllerState;
            }
            set
            {
                Registry.ControllerState = value ;
            }
        }
        /// <summary>
        /// Firmware string that the MTR2000 EEPROM check parses for its "PROG-" version.
        /// </summary>
        public string Firmware
        {
            get
            {
                return Registry.Firmware;
            }
            set
            {
                Registry.Firmware = value;
            }
        }
        public byte TscOutputRate
        {
            get
            {
                return Registry.TscOutputRate;
            }
            set
            {
                Registry.TscOutputRate = value;
            }
        }
        public byte InputType
        {
            get
            {
                return Registry.InputType;
            }
            set
            {
                Registry.InputType = value;
            }
        }
        public ushort RiftofDelay
        {
            get
            {
                return Registry.RiftofDelay;
            }
            set
            {
                Registry.RiftofDelay = value;
            }
        }
        public byte DriverMode
        {
            get
            {
                return Registry.DriverMode;
            }
            set
            {
                Registry.DriverMode = value;
            }
        }
        public byte EnableBeep
        {
            get
            {
                return Registry.EnableBeep;
            }
            set
            {
                Registry.EnableBeep = value;
            }
        }
        public ushort BeepFreq
        {
            get
            {
                return Registry.BeepFreq;
            }
            set
            {
                Registry.BeepFreq = value;
            }
        }
        public ushort BeepDuration
        {
            get
            {
                return Registry.BeepDuration;
            }
            set
            {
                Registry.BeepDuration = value;
            }
        }
        public string PlaySoundFile
        {
            get
            {
                return Registry.PlaySoundFile;
            }
            set
            {
                Registry.PlaySoundFile = value;
            }
        }
        public short[] EdgeAssist_Range
        {
            get
            {
                return Registry.EdgeAssist_Range;
            }
            set
            {
                Registry.EdgeAssist_Range = value;
            }
        }
        public short[] EdgeAssist_MoveAmount
        {
            get
            {
                return Registry.EdgeAssist_MoveAmount;
            }
            set
            {
                Registry.EdgeAssist_MoveAmount = value;
            }
        }
        public byte EnableRightButton
        {
            get
            {
                return Registry.EnableRightButton;
            }
            set
            {
                Registry.EnableRightButton = value;
            }
        }
        public ushort PressAndHoldTime
        {
            get
            {
                return Registry.PressAndHoldTime;
            }
            set
            {
                Registry.PressAndHoldTime = value;
            }
        }
        public ushort PressAndHoldRange
        {
            get
            {
                return Registry.PressAndHoldRange;
            }
            set
            {
                Registry.PressAndHoldRange = value;
            }
        }
        public bool MouseEnable
        {
            get
            {
                return Registry.MouseEnable;
            }
            set
            {
            }
        }

        public string ConfigFile
        {
            get
            {
                return Registry.ConfigFile;
            }
            set
            {
                Registry.ConfigFile = value;
            }
        }
        /// <summary>
        /// Reads the numbered data block from RegistryInfo; the overload below writes it and
        /// returns RegistryInfo's result.
        /// </summary>
        public byte[] Parts(int No)
        {
            return Registry.Parts(No);
        }
        public bool Parts(int No, byte[] dat)
        {
            return Registry.Parts(No, dat);
        }
        public string PanelID
        {
            get
            {
                return Registry.PanelID;
            }
        }

        /// <summary>
        /// Serial parameters stored for the device, unlike InstallBaudRate, which comes from
        /// probing.
        /// </summary>
        public int BaudRate
        {
            get
            {
                return Registry.BaudRate;
            }
            set
            {
                Registry.BaudRate = value;
            }
        }
        public byte CharSize
        {
            get
            {
                return Registry.CharSize;
            }
            set
            {
                Registry.CharSize = value;
            }
        }
        public byte StopBit
        {
            get
            {
                return Registry.StopBit;
            }
            set
            {
                Registry.StopBit = value;
            }
        }
        public byte Parity
        {
            get
            {
                return Registry.Parity;
            }
            set
            {
                Registry.Parity = value;
            }
        }

        public void ClearUnknowDevice()
        {
        }
        public void ClearRegistryMismatch()
        {
        }
        /// <summary>
        /// Jitter filter switch and its X and Y values, stored and read through RegistryInfo.
        /// </summary>
        public bool EnableJitterFilter
        {
            get { return Registry.EnableJitterFilter; }
            set { Registry.EnableJitterFilter = value; }
        }
        public ushort JitterFilterX
        {
            get { return Registry.JitterFilterX; }
            set { Registry.JitterFilterX = value; }
        }
        public ushort JitterFilterY
        {
            get { return Registry.JitterFilterY; }
            set { Registry.JitterFilterY = value; }
        }

    }

}
