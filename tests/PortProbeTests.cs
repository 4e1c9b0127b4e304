// JOBS 10 and 11: probing a serial port for a touch controller, against simulated controllers on
// pseudo-terminals.
using System.IO.Ports;
using System.Linq;
using Xunit;

namespace TouchDeviceClass.Tests
{
    /// <summary>
    /// Each test starts its own controller on a fresh pseudo-terminal through Hosts.Controller.
    /// Disposing the controller ends its process before the next one starts.
    /// </summary>
    public class PortProbeTests
    {
        /// <summary>
        /// GetPort runs inside the using block, so the port is probed while the controller process
        /// is still alive.
        /// </summary>
        static TouchConnectPort Probe(string kind, int baud = 0)
        {
            using (var controller = new Hosts.Controller(kind, baud))
                return TouchComPort.GetPort(controller.Port);
        }

        /// <summary>
        /// Joins name, type and baud rate into one string, so that a whole series of probes can be
        /// checked with one assertion.
        /// </summary>
        static string Describe(TouchConnectPort port)
        {
            return port.controler + " " + port.controlerType + " " + port.baudRate;
        }

        [Fact]
        public void GetPortFindsEachStandardController()
        {
            // Each kind is probed at its default speed. DUS, DUV, DUX, MTR and MTR2000 are
            // expected at 57600, TSC52 and TSC at 9600, and a DUS started at 9600 is found at 9600
            // too.
            var found = new[] { "dus", "duv", "dux", "mtr", "mtr2000", "tsc52", "tsc" }.Select(kind => Describe(Probe(kind))).ToList();
            found.Add(Describe(Probe("dus", 9600)));
            Assert.Equal(new[] { "DUS dus 57600", "DUV duv 57600", "DUX dux 57600", "MTR mtr 57600", "MTR2000 mtr2000 57600",
                "TSC52 tsc52 9600", "TSC tsc 9600", "DUS dus 9600" }, found.ToArray());
        }

        [Fact]
        public void GetPortGivesAnEmptyPortWhereNobodyAnswers()
        {
            // A DUS at 19200 and a port name, "COM1", that doesn't exist here both give an empty
            // name, ControloerType.known and baud 0. A silent port and a missing one look the
            // same.
            foreach (TouchConnectPort port in new[] { Probe("dus", 19200), TouchComPort.GetPort("COM1") })
                Assert.Equal(new object[] { "", ControloerType.known, 0 }, new object[] { port.controler, port.controlerType, port.baudRate });
        }

        [Fact]
        public void TscddCompatibilityProbesWithTheTscddDetectorAlone()
        {
            // With the switch stored, a TSC is still found at 9600, but a DUS at 9600 is not. The
            // finally clears the switch, because every later test reads the same registry.
            Hosts.Compatibility(true);
            try
            {
                TouchConnectPort tsc = Probe("tsc");
                Assert.Equal(new object[] { "TSC", ControloerType.tsc, 9600 }, new object[] { tsc.controler, tsc.controlerType, tsc.baudRate });
                Assert.Equal(ControloerType.known, Probe("dus", 9600).controlerType);
            }
            finally
            {
                Hosts.Compatibility(false);
            }
        }

        [Fact]
        public void DetectControllerMeeReadsTheControllerName()
        {
            // On a "mee" controller, Detect returns true and fills ControllerName and
            // ControllerType. A port path that doesn't exist gives false, and so does a TSC
            // controller.
            using (var controller = new Hosts.Controller("mee"))
            {
                var mee = new DetectControllerMee();
                Assert.True(mee.Detect(controller.Port));
                Assert.Equal("MEE-TRAINER", mee.ControllerName);
                Assert.Equal(ControloerType.mee, mee.ControllerType);
                Assert.False(new DetectControllerMee().Detect("/dev/ttyUSBtdc-none"));
            }
            using (var controller = new Hosts.Controller("tsc"))
                Assert.False(new DetectControllerMee().Detect(controller.Port));
        }

        [Fact]
        public void PortControlOpensWritesReadsAndCloses()
        {
            using (var controller = new Hosts.Controller("tsc"))
            {
                // The port is built by the TSC detector. PortControl then opens it, writes one
                // byte and reads the one-byte answer the test expects.
                SerialPort port = new DetectControllerTSC().CreatePort(controller.Port);
                Assert.True(PortControl.portOpen(port));
                Assert.True(PortControl.portWrite(port, new byte[] { 0x55 }));
                byte[] answer = new byte[1];
                Assert.True(PortControl.portRead(port, ref answer));
                Assert.Equal(new byte[] { 0x06 }, answer);
                byte[] more = new byte[1];
                // Nothing more is sent, so the second one-byte read finds no byte and returns
                // false.
                Assert.False(PortControl.portRead(port, ref more));
                Assert.True(PortControl.portClose(port));
                // After portClose, a write to the same port returns false.
                Assert.False(PortControl.portWrite(port, new byte[] { 0x55 }));
            }
            // Opening a path that doesn't exist returns false without throwing, and closing null
            // returns true.
            Assert.False(PortControl.portOpen(new SerialPort("/dev/ttyUSBtdc-none")));
            Assert.True(PortControl.portClose(null));
        }

        /// <summary>An uninstalled COM device, made with probing, on the port of a controller of the given kind.</summary>
        static string ProbeUninstalled(string kind)
        {
            // The DeviceClass describes a COM device with no driver, and its friendly name holds
            // the pseudo-terminal's path in parentheses. Making the TouchDevice with
            // ComPortSearch_Enable probes that port during construction, while the controller is
            // alive.
            using (var controller = new Hosts.Controller(kind))
            {
                TouchDevice d = new TouchDevice(new DeviceClass
                {
                    DeviceInstancePath = Hosts.NewPath(@"ACPI\PNP0501\"),
                    DeviceType = DriverInfo.DEVICE_TYPE.COM,
                    FriendlyName = "(" + controller.Port + ")",
                }, ComPortSearch.ComPortSearch_Enable);
                // Four values show what the probe left: the monitor text, the controller type, the
                // baud rate and the install permission.
                return d.ViewStr_MonitorID + " " + d.InstallComType + " " + d.InstallBaudRate + " " + d.InstallPermission;
            }
        }

        [Fact]
        public void UninstalledComDeviceIsProbedWhenMade()
        {
            // MTR2000, TSC52 and TSC are expected to be found with install allowed. A TSC probed
            // with the switch on is typed TSC_DD. A MEE controller leaves "Unconnected", NONE, 0
            // and no permission, though DetectControllerMee on its own finds one.
            var seen = new[] { "mtr2000", "tsc52", "tsc" }.Select(ProbeUninstalled).ToList();
            Hosts.Compatibility(true);
            try
            {
                seen.Add(ProbeUninstalled("tsc"));
            }
            finally
            {
                Hosts.Compatibility(false);
            }
            seen.Add(ProbeUninstalled("mee"));
            Assert.Equal(new[] { "MTR2000 Controler MTR2000 57600 True", "TSC-52 Controler TSC52 9600 True", "TSC Controler TSC 9600 True",
                "TSC Controler TSC_DD 9600 True", "Unconnected NONE 0 False" }, seen.ToArray());
        }
    }
}
