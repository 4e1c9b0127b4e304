// JOBS 6 to 9 and 12: the rules on the stored settings, the monitor, the driver INF, the TSC-DD
// switch and the registry access itself.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using TouchDeviceClass.レジストリの情報.入出力ターゲット.レジストリ;
using Xunit;

namespace TouchDeviceClass.Tests
{
    /// <summary>
    /// Each test writes under its own key from NewPath. Any test that turns on the compatibility
    /// switch or changes the culture restores it in a finally, since all tests share one registry
    /// and one thread culture.
    /// </summary>
    public class RulesTests
    {
        /// <summary>
        /// The DeviceClass carries driver type DUS, and the caller chooses the device type.
        /// </summary>
        static TouchDevice Installed(string path, DriverInfo.DEVICE_TYPE type)
        {
            return new TouchDevice(new DeviceClass { DeviceInstancePath = path, DeviceType = type, DriverType = DriverInfo.DRIVER_TYPE.DUS });
        }

        [Fact]
        public void EepromStatusByDriverTypeAndMtr2000Firmware()
        {
            // The stored EEPROM byte stays DATA_OK throughout. Only the driver type and, for
            // MTR2000, the firmware text change the reported status.
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            Hosts.Settings(path, "EEPROM", new byte[] { (byte)DriverInfo.EEPROM_STATUS.DATA_OK });
            var d = new TouchDevice(path);
            var seen = new List<DriverInfo.EEPROM_STATUS>();
            foreach (var type in new[] { DriverInfo.DRIVER_TYPE.TSC, DriverInfo.DRIVER_TYPE.TSC52, DriverInfo.DRIVER_TYPE.MTR, DriverInfo.DRIVER_TYPE.DUS, DriverInfo.DRIVER_TYPE.TSC_DD })
            {
                d.InstallDriverType = type;
                seen.Add(d.EEPROM);
            }
            d.InstallDriverType = DriverInfo.DRIVER_TYPE.MTR2000;
            foreach (var firmware in new[] { "PROG-1.12", "PROG-1.13", "no version" })
            {
                d.Firmware = firmware;
                seen.Add(d.EEPROM);
            }
            const DriverInfo.EEPROM_STATUS ok = DriverInfo.EEPROM_STATUS.DATA_OK, no = DriverInfo.EEPROM_STATUS.NOT_SUPPORT;
            // TSC, TSC52 and MTR report the stored DATA_OK, while DUS and TSC_DD report
            // NOT_SUPPORT. For MTR2000, "PROG-1.12" gives NOT_SUPPORT, "PROG-1.13" gives DATA_OK,
            // and a text with no version also gives DATA_OK.
            Assert.Equal(new[] { ok, ok, ok, no, no, no, ok, ok }, seen.ToArray());

            // The version reads the same where the decimal separator is a comma.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                d.Firmware = "PROG-1.12";
                Assert.Equal(no, d.EEPROM);
            }
            finally
            {
                // The culture is restored because the same thread goes on to run the other tests.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DeviceTypeEnumReadsAndWritesTheStoredType()
        {
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            Hosts.Settings(path, "DeviceType", new byte[] { 0 }, "ControllerType", new byte[] { 0 });
            var d = new TouchDevice(path);
            var read = new List<DriverInfo.DEVICE_TYPE>();
            foreach (byte stored in new byte[] { 0, 1, 5 })
            {
                // Each byte is written through a fresh RegistryInfo and read through the same d.
                // So d is expected to read the key on each access: 0 is USB, 1 is COM, and 5 gives
                // UNKNOWN.
                new RegistryInfo(path).DeviceType = stored;
                read.Add(d.DeviceTypeEnum);
            }
            Assert.Equal(new[] { DriverInfo.DEVICE_TYPE.USB, DriverInfo.DEVICE_TYPE.COM, DriverInfo.DEVICE_TYPE.UNKNOWN }, read.ToArray());

            var written = new List<byte>();
            foreach (var type in new[] { DriverInfo.DEVICE_TYPE.USB, DriverInfo.DEVICE_TYPE.COM, DriverInfo.DEVICE_TYPE.UNKNOWN })
            {
                d.DeviceTypeEnum = type;
                written.Add(new RegistryInfo(path).DeviceType);
            }
            // Writing works the other way: USB stores 0, COM stores 1 and UNKNOWN stores 0xff.
            // Afterwards d.DeviceType reads UNKNOWN too.
            Assert.Equal(new byte[] { 0, 1, 0xff }, written.ToArray());
            Assert.Equal(DriverInfo.DEVICE_TYPE.UNKNOWN, d.DeviceType);

            // Without a key the type lives in the object alone.
            var loose = new TouchDevice(Hosts.NewPath(@"ROOT\HIDCLASS\"));
            loose.DeviceTypeEnum = DriverInfo.DEVICE_TYPE.COM;
            Assert.Equal(DriverInfo.DEVICE_TYPE.COM, loose.DeviceTypeEnum);
            // CheckPath is false, which shows that setting the type created no settings key.
            Assert.False(new RegistryInfo(loose.DeviceInstancePath).CheckPath);
        }

        [Fact]
        public void MonitorIdTextOfAnInstalledDevice()
        {
            // two has a settings key with MonitorID 2, and zero has one without a MonitorID. Both
            // also get Enum and class keys. missing gets no key at all, and unknownTypes gets a
            // MonitorID but no DeviceType or ControllerType.
            string two = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&"), zero = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&");
            foreach (var path in new[] { two, zero })
                Hosts.Installed(path, "oem1.inf");
            Hosts.Settings(two, "DeviceType", new byte[] { 0 }, "ControllerType", new byte[] { 0 }, "MonitorID", new byte[] { 2 });
            Hosts.Settings(zero, "DeviceType", new byte[] { 0 }, "ControllerType", new byte[] { 0 });
            string missing = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&");
            string unknownTypes = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&");
            Hosts.Settings(unknownTypes, "MonitorID", new byte[] { 4 });

            var devices = new[] { Installed(two, DriverInfo.DEVICE_TYPE.USB), Installed(zero, DriverInfo.DEVICE_TYPE.USB),
                Installed(missing, DriverInfo.DEVICE_TYPE.UNKNOWN), Installed(unknownTypes, DriverInfo.DEVICE_TYPE.UNKNOWN) };
            // A missing MonitorID reads "Unconfigured". Both a missing key and a key without the
            // type values read "Unknown", and only those two set bErrUnknowDevice. Every device
            // shows "DRIVER" as its type text.
            Assert.Equal(new[] { "ID:2", "Unconfigured", "Unknown", "Unknown" }, devices.Select(d => d.ViewStr_MonitorID));
            Assert.Equal(new[] { false, false, true, true }, devices.Select(d => d.bErrUnknowDevice));
            Assert.All(devices, d => Assert.Equal("DRIVER", d.ViewStr_DeviceType));
        }

        [Fact]
        public void IndexFallsBackToTheTypeAndComNumber()
        {
            string path = Hosts.NewPath(@"ACPI\PNP0501\");
            var com = new TouchDevice(new DeviceClass { DeviceInstancePath = path, DeviceType = DriverInfo.DEVICE_TYPE.COM, FriendlyName = "(COM4)" });
            var noDigits = new TouchDevice(new DeviceClass { DeviceInstancePath = path, DeviceType = DriverInfo.DEVICE_TYPE.COM, FriendlyName = "(COMx)" });
            var usb = new TouchDevice(new DeviceClass { DeviceInstancePath = Hosts.NewPath(@"USB\"), DeviceType = DriverInfo.DEVICE_TYPE.USB });
            // Without a MonitorID, "(COM4)" gives 200 plus 4, a name with no digits gives 200
            // alone, and USB gives 100.
            Assert.Equal(new[] { 204, 200, 100 }, new[] { com.Index, noDigits.Index, usb.Index });
            Assert.False(com.InstallPermission);
            Assert.Equal(new[] { "COM", "USB" }, new[] { com.ViewStr_DeviceType, usb.ViewStr_DeviceType });

            Hosts.Settings(path, "MonitorID", new byte[] { 3 });
            // Update with probing off picks up the MonitorID stored after construction, so the
            // index becomes 3.
            com.Update(ComPortSearch.ComPortSearch_Disable);
            Assert.Equal(3, com.Index);
        }

        [Fact]
        public void MouseEnableLooksForKey4InTheNumberedParts()
        {
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            // With no values given, this only creates the device's settings key.
            Hosts.Settings(path);
            var d = new TouchDevice(path);
            // The blocks are 20 bytes each. block is all zero, and mouse carries 0x04 at offset
            // 16.
            byte[] block = new byte[20], mouse = new byte[20];
            mouse[16] = 0x04;
            d.Parts(1, block);
            d.Parts(3, mouse);
            Assert.False(d.MouseEnable); // the blocks end at the missing Parts002
            d.Parts(2, block);
            // Once Parts002 exists, the scan reaches Parts003 and finds the byte. A fresh
            // RegistryInfo on the same path agrees, so the value is read from the key.
            Assert.True(d.MouseEnable);
            Assert.True(new RegistryInfo(path).MouseEnable);
        }

        [Fact]
        public void EqualsMonitorMappingComparesFourLittleEndianWords()
        {
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            Hosts.Settings(path);
            var d = new TouchDevice(path);
            // Before any mapping is written, the comparison holds for 0, 0, 0xffff, 0xffff.
            Assert.True(d.Equals_MonitorMapping(0, 0, 0xffff, 0xffff));
            d.MonitorMapping = new byte[] { 0x00, 0x04, 0x01, 0x00, 0x00, 0x08, 0x00, 0x03 };
            // The eight bytes are four little-endian 16-bit words: 00 04 is 1024, 01 00 is 1, 00
            // 08 is 2048 and 00 03 is 768. Changing the first argument to 4 or the last to 767
            // breaks the match.
            Assert.True(d.Equals_MonitorMapping(1024, 1, 2048, 768));
            Assert.False(d.Equals_MonitorMapping(1024, 1, 2048, 767));
            Assert.False(d.Equals_MonitorMapping(4, 1, 2048, 768));
            d.MonitorMapping = new byte[] { 0x00, 0x04 };
            // Two bytes hold fewer than four words, so the comparison is false even though the one
            // word matches.
            Assert.False(d.Equals_MonitorMapping(1024, 0, 0, 0));
        }

        [Fact]
        public void MonitorNameComesFromTheEdidOfTheSymbolicLink()
        {
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            string monitor = Hosts.NewPath(@"DISPLAY\TDC1234\5&1&0&UID");
            // MonitorSymbol is the monitor's instance path written as a symbolic link, with '\'
            // turned into '#' between "\\?\" and the interface GUID. The name is read from the
            // EDID value under that instance's Device Parameters key.
            Hosts.Settings(path, "MonitorSymbol", @"\\?\" + monitor.Replace('\\', '#') + "#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}");
            byte[] edid = new byte[128];
            int descriptor = 0x36 + 2 * 18; // the third block; the first two hold other data
            edid[0x36] = 0x01;
            edid[descriptor + 3] = 0xfc;
            // The text starts five bytes into the descriptor and is padded with a newline and
            // spaces. The expected name "TOUCH 17" drops both.
            System.Text.Encoding.ASCII.GetBytes("TOUCH 17\n    ").CopyTo(edid, descriptor + 5);
            Hosts.Store(@"Enum\" + monitor + @"\Device Parameters", "EDID", edid);

            var d = new TouchDevice(path);
            Assert.Equal(@"\\?\" + monitor.Replace('\\', '#') + "#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}", d.Monitor_SynbolicName);
            Assert.Equal("TOUCH 17", d.Monitor_Name);

            // A 127-byte EDID, one byte shorter than the one written before, gives an empty name.
            // So does a device that has no settings key at all.
            Hosts.Store(@"Enum\" + monitor + @"\Device Parameters", "EDID", new byte[127]);
            Assert.Equal("", d.Monitor_Name);
            Assert.Equal("", new TouchDevice(Hosts.NewPath(@"ROOT\HIDCLASS\")).Monitor_Name);
        }

        [Fact]
        public void DriverInfComesFromEnumAndTheClassKey()
        {
            string path = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&");
            // Installed writes the Driver value under Enum\path and the InfPath in the class key
            // that the Driver value names. The INF is found through both.
            Hosts.Installed(path, "oem42.inf");
            Hosts.Settings(path, "DeviceType", new byte[] { 0 }, "ControllerType", new byte[] { 0 });
            Assert.Equal("oem42.inf", Installed(path, DriverInfo.DEVICE_TYPE.USB).INF);
            // With the third argument true, the INF is found even for type COM. With false it is
            // empty even for USB, and the path-only constructor gives empty too.
            Assert.Equal("oem42.inf", new DriverInfo(path, DriverInfo.DEVICE_TYPE.COM, true).INF);
            Assert.Equal("", new DriverInfo(path, DriverInfo.DEVICE_TYPE.USB, false).INF);
            Assert.Equal("", new DriverInfo(path).INF);
            // An installed device whose Enum key is gone has no INF.
            Assert.Equal("", new DriverInfo(Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&"), DriverInfo.DEVICE_TYPE.USB, true).INF);
        }

        [Fact]
        public void TscddCompatibilityFollowsTheStoredSwitch()
        {
            // The switch is off here because every test that turns it on clears it again in a
            // finally.
            Assert.False(DeviceSetting.TscddCompatibility());
            Hosts.Compatibility(true);
            try
            {
                Assert.True(DeviceSetting.TscddCompatibility());
            }
            finally
            {
                Hosts.Compatibility(false);
            }
        }

        [Fact]
        public void RegistryControllerReadsWritesAndReports()
        {
            // The key gets a new name under DeviceKey and is not created beforehand, so the first
            // block runs against a missing key.
            string key = Hosts.DeviceKey + @"\" + Hosts.NewPath("RC#");
            var rc = new RegistryController(key);
            var events = new List<string>();
            rc.EventOpenError += (s, e) => events.Add("open " + e.name);
            rc.EventReadError += (s, e) => events.Add("read " + e.name);
            rc.EventReadComplete += (s, e) => events.Add("done " + e.name);

            Assert.False(rc.CheckPath());
            Assert.False(rc.Entry());
            Assert.Equal("default", rc.GetString("Name", "default"));
            Assert.Equal(7, rc.GetINT("Int", 7));
            Assert.Empty(rc.Enumeration());
            // Against the missing key, CheckPath and Entry are false, reads return their defaults
            // and Enumeration is empty. These five calls raise EventOpenError three times in all,
            // each time naming the full key.
            Assert.Equal(new[] { "open " + key, "open " + key, "open " + key }, events);

            events.Clear();
            rc.SetINT("Int", -5);
            rc.SetUSHORT("UShort", 0xabcd);
            rc.SetByte("Byte", 9);
            rc.SetByte("Bytes", new byte[] { 1, 2 });
            rc.SetBoolean("Bool", true);
            // The string holds a NUL, and it is read back cut at that point as "text". The setters
            // also create the key.
            rc.SetString("Name", "text\0rest");
            Assert.True(rc.SetSHORT("Shorts", new short[] { 10, -20 }));
            // A null string is refused with false, and the stored "text\0rest" stays as it was.
            Assert.False(rc.SetString("Name", null));
            Assert.True(rc.CheckPath());
            Assert.True(rc.Entry());
            Assert.Equal(new object[] { -5, (ushort)0xabcd, (byte)9, true, "text" },
                new object[] { rc.GetINT("Int", 0), rc.GetUSHORT("UShort", 0), rc.GetByte("Byte", 0), rc.GetBoolean("Bool", false), rc.GetString("Name", "") });
            Assert.Equal(new byte[] { 1, 2 }, rc.GetByte("Bytes", (byte[])null));
            // Only reads raise EventReadComplete, each with the value's name. The setters,
            // CheckPath and Entry add none. GetSHORT comes after this check, so whatever it raises
            // is not counted.
            Assert.Equal(new[] { "done Int", "done UShort", "done Byte", "done Bool", "done Name", "done Bytes" }, events);
            Assert.Equal(new short[] { 10, -20 }, rc.GetSHORT("Shorts", null));
            Assert.Equal(new[] { "Bool", "Byte", "Bytes", "Int", "Name", "Shorts", "UShort" }, rc.Enumeration().OrderBy(n => n));

            rc.Delete("Int");
            // Deleting one value makes GetINT fall back to its default. Delete with no name
            // removes the whole key, and CheckPath turns false.
            Assert.Equal(3, rc.GetINT("Int", 3));
            Assert.DoesNotContain("Int", rc.Enumeration());
            rc.Delete();
            Assert.False(rc.CheckPath());
        }
    }
}
