// JOBS 5: each settings group written through TouchDevice or RegistryInfo comes back through a new
// object made for the same path, and gives its defaults when the device's key holds nothing.
using Xunit;

namespace TouchDeviceClass.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Each test instance gets its own device path from Hosts.NewPath, so values written by one
        /// test are not visible to another test through this path.
        /// </summary>
        readonly string path = Hosts.NewPath(@"USB\VID_0AFA&PID_03EC&MI_00\7&SET&0&");

        /// <summary>
        /// xUnit builds a new instance of this class for every fact, so this constructor and the
        /// Hosts.Settings call run once before each test.
        /// </summary>
        public SettingsTests()
        {
            Hosts.Settings(path);
        }

        [Fact]
        public void Software()
        {
            var d = new TouchDevice(path);
            // Boxing each value into an object array makes the equality check compare both value
            // and type, so the casts to ushort and byte must match the property types exactly.
            Assert.Equal(new object[] { false, false, (ushort)0, false, false, false, (byte)0, (byte)0, false, false },
                new object[] { d.InversionX, d.InversionY, d.Rotation, d.DisableTouch, d.SwapXY, d.DisableZAxis, d.Adjustment, d.UsedEEPROM, d.AutoRotation, d.AutoMapping });
            d.InversionX = true; d.InversionY = true; d.Rotation = 270; d.DisableTouch = true; d.SwapXY = true;
            d.DisableZAxis = true; d.Adjustment = 2; d.UsedEEPROM = 1; d.AutoRotation = true; d.AutoMapping = true;
            // A fresh TouchDevice for the same path must read back what the previous object wrote,
            // which shows the setters store the values and do not just keep them in memory.
            d = new TouchDevice(path);
            Assert.Equal(new object[] { true, true, (ushort)270, true, true, true, (byte)2, (byte)1, true, true },
                new object[] { d.InversionX, d.InversionY, d.Rotation, d.DisableTouch, d.SwapXY, d.DisableZAxis, d.Adjustment, d.UsedEEPROM, d.AutoRotation, d.AutoMapping });
        }

        [Fact]
        public void TouchInput()
        {
            var d = new TouchDevice(path);
            Assert.Equal(new object[] { (byte)0, (ushort)0, (byte)0, (byte)0, (ushort)1000, (ushort)55, "" },
                new object[] { d.InputType, d.RiftofDelay, d.DriverMode, d.EnableBeep, d.BeepFreq, d.BeepDuration, d.PlaySoundFile });
            // An unset edge-assist array reads as four zeros rather than null or empty.
            Assert.Equal(new short[4], d.EdgeAssist_Range);
            Assert.Equal(new short[4], d.EdgeAssist_MoveAmount);
            d.InputType = 2; d.RiftofDelay = 150; d.DriverMode = 1; d.EnableBeep = 1; d.BeepFreq = 2000; d.BeepDuration = 100;
            d.PlaySoundFile = @"C:\sound\touch.wav";
            // The arrays mix negative and large values, so a short that is stored with the wrong
            // sign or truncated shows up on read-back.
            d.EdgeAssist_Range = new short[] { 10, -20, 300, 4000 };
            d.EdgeAssist_MoveAmount = new short[] { 1, 2, -3, 512 };
            d = new TouchDevice(path);
            Assert.Equal(new object[] { (byte)2, (ushort)150, (byte)1, (byte)1, (ushort)2000, (ushort)100, @"C:\sound\touch.wav" },
                new object[] { d.InputType, d.RiftofDelay, d.DriverMode, d.EnableBeep, d.BeepFreq, d.BeepDuration, d.PlaySoundFile });
            Assert.Equal(new short[] { 10, -20, 300, 4000 }, d.EdgeAssist_Range);
            Assert.Equal(new short[] { 1, 2, -3, 512 }, d.EdgeAssist_MoveAmount);
        }

        [Fact]
        public void RightClick()
        {
            var d = new TouchDevice(path);
            // The defaults include 300 and 5 rather than zero, so the getter supplies them when
            // the key holds nothing.
            Assert.Equal(new object[] { (byte)0, (ushort)300, (ushort)5, false },
                new object[] { d.EnableRightButton, d.PressAndHoldTime, d.PressAndHoldRange, d.MouseEnable });
            d.EnableRightButton = 3; d.PressAndHoldTime = 800; d.PressAndHoldRange = 7;
            d = new TouchDevice(path);
            Assert.Equal(new object[] { (byte)3, (ushort)800, (ushort)7 }, new object[] { d.EnableRightButton, d.PressAndHoldTime, d.PressAndHoldRange });
        }

        [Fact]
        public void ConfigurationFile()
        {
            var d = new TouchDevice(path);
            Assert.Equal("", d.ConfigFile);
            // Parts returns null for an index that was never written, and the second read of index
            // 8 confirms that other indexes stay null.
            Assert.Null(d.Parts(7));
            Assert.Equal("", d.PanelID);
            d.ConfigFile = @"C:\panel\panel.reg";
            // The two-argument Parts overload writes the bytes and returns true when it succeeds.
            Assert.True(d.Parts(7, new byte[] { 1, 2, 3 }));
            // PanelID is written as raw bytes through Hosts.Settings, not through a TouchDevice
            // setter.
            Hosts.Settings(path, "PanelID", new byte[] { 12 });
            d = new TouchDevice(path);
            Assert.Equal(@"C:\panel\panel.reg", d.ConfigFile);
            Assert.Equal(new byte[] { 1, 2, 3 }, d.Parts(7));
            // A RegistryInfo on the same path reads the same Parts data that TouchDevice wrote.
            Assert.Equal(new byte[] { 1, 2, 3 }, new RegistryInfo(path).Parts(7));
            Assert.Null(d.Parts(8));
            // The single stored byte 12 reads back as the decimal string "12".
            Assert.Equal("12", d.PanelID);
        }

        [Fact]
        public void Rs232c()
        {
            var d = new TouchDevice(path);
            // BaudRate is boxed as int, unlike the byte fields that follow it.
            Assert.Equal(new object[] { 57600, (byte)8, (byte)0, (byte)0 }, new object[] { d.BaudRate, d.CharSize, d.StopBit, d.Parity });
            d.BaudRate = 9600; d.CharSize = 7; d.StopBit = 2; d.Parity = 1;
            d = new TouchDevice(path);
            Assert.Equal(new object[] { 9600, (byte)7, (byte)2, (byte)1 }, new object[] { d.BaudRate, d.CharSize, d.StopBit, d.Parity });
        }

        [Fact]
        public void Others()
        {
            var d = new TouchDevice(path);
            var r = new RegistryInfo(path);
            // The default mapping is four zero bytes followed by four 0xff bytes.
            Assert.Equal(new byte[] { 0, 0, 0, 0, 0xff, 0xff, 0xff, 0xff }, d.MonitorMapping);
            Assert.Equal(new byte[16], d.Correction);
            Assert.Equal(new byte[16], d.Ideal);
            Assert.Equal(new object[] { "", "", (byte)0xfe, "", (byte)69 }, new object[] { d.MonitorSymbol, r.DefaultDevice, d.ControllerState, d.Firmware, d.TscOutputRate });
            // 0x00,0x04 and 0x00,0x03 read high byte first give 1024 and 768, the width and height
            // that the check on Equals_MonitorMapping expects.
            d.MonitorMapping = new byte[] { 0, 0, 0, 0, 0x00, 0x04, 0x00, 0x03 };
            d.MonitorSymbol = @"\\?\DISPLAY#ABC1234#5&1&0&UID1#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}";
            // DefaultDevice is set through RegistryInfo, so both objects are rebuilt after the
            // writes.
            r.DefaultDevice = "1";
            // Correction and Ideal default to 16 bytes but accept a shorter array, which reads
            // back unchanged at its own length.
            d.Correction = new byte[] { 1, 2, 3, 4 };
            d.Ideal = new byte[] { 5, 6, 7, 8 };
            d.ControllerState = 1; d.Firmware = "PROG-1.20"; d.TscOutputRate = 100;
            d = new TouchDevice(path);
            r = new RegistryInfo(path);
            Assert.True(d.Equals_MonitorMapping(0, 0, 1024, 768));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, d.Correction);
            Assert.Equal(new byte[] { 5, 6, 7, 8 }, d.Ideal);
            Assert.Equal(new object[] { @"\\?\DISPLAY#ABC1234#5&1&0&UID1#{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}", "1", (byte)1, "PROG-1.20", (byte)100 },
                new object[] { d.MonitorSymbol, r.DefaultDevice, d.ControllerState, d.Firmware, d.TscOutputRate });
        }

        [Fact]
        public void JitterFilter()
        {
            var d = new TouchDevice(path);
            // Both axes default to 300 while the filter is off.
            Assert.Equal(new object[] { false, (ushort)300, (ushort)300 }, new object[] { d.EnableJitterFilter, d.JitterFilterX, d.JitterFilterY });
            d.EnableJitterFilter = true; d.JitterFilterX = 40; d.JitterFilterY = 60;
            d = new TouchDevice(path);
            Assert.Equal(new object[] { true, (ushort)40, (ushort)60 }, new object[] { d.EnableJitterFilter, d.JitterFilterX, d.JitterFilterY });
        }

        [Fact]
        public void InstallKeys()
        {
            // This local path hides the field and points at a separate key, so the install checks
            // start from a key nothing has written to.
            string path = Hosts.NewPath(@"ROOT\HIDCLASS\");
            var r = new RegistryInfo(path);
            // CheckPath and Entry are both false until a value is written under the path.
            Assert.False(r.CheckPath);
            Assert.False(r.Entry());
            // DeviceType and DriverType default to 0xff, while MonitorID and State default to 0.
            Assert.Equal(new object[] { (byte)0xff, (byte)0xff, (byte)0, (byte)0 }, new object[] { r.DeviceType, r.DriverType, r.MonitorID, r.State });
            r.DeviceType = 1; r.DriverType = 4; r.MonitorID = 3; r.State = 2;
            r = new RegistryInfo(path);
            // Setting the four values creates the key, so CheckPath and Entry turn true.
            Assert.True(r.CheckPath);
            Assert.True(r.Entry());
            Assert.Equal(new object[] { (byte)1, (byte)4, (byte)3, (byte)2 }, new object[] { r.DeviceType, r.DriverType, r.MonitorID, r.State });
            // Delete removes the key, so a new RegistryInfo sees no path and reads the 0xff
            // default again.
            r.Delete();
            r = new RegistryInfo(path);
            Assert.False(r.CheckPath);
            Assert.Equal((byte)0xff, r.DeviceType);
        }
    }
}
