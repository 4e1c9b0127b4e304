// JOBS 1 to 4: the device lists, through TouchDeviceList, TouchDeviceListManager and
// TouchDeviceCLR, on a device tree (SetupAPI stand-in) and registry values written here.
using System;
using System.Linq;
using Xunit;

namespace TouchDeviceClass.Tests
{
    /// <summary>
    /// The tests here run one at a time, as Hosts turns off parallel runs for the assembly, and all
    /// share one registry folder and one device tree. Each test rewrites the tree before it lists
    /// anything, and each instance gets its own id, so its keys and paths never meet those of
    /// another test.
    /// </summary>
    public class ListingTests
    {
        /// <summary>
        /// Root is the top of every tree written here, with an empty parent and class. Interface is
        /// the suffix that each symbolic-link path asserted below ends with.
        /// </summary>
        const string Root = @"HTREE\ROOT\0", Interface = "#{4d1e55b2-f16f-11cf-88cb-001111000030}";
        /// <summary>
        /// NewPath with an empty prefix yields just eight upper-case hex digits, which are spliced
        /// into every instance path this instance builds.
        /// </summary>
        readonly string id = Hosts.NewPath("");
        readonly string usbDriver, usbSibling, comDriver, comPort, freePort, usbController, notStd;

        /// <summary>
        /// Builds the paths that EveryKind places in the tree: a USB interface with a driver, its
        /// sibling interface, a driver reached over COM and its port, a port with no driver, a
        /// second USB interface of another product, and the stem of three non-standard devices,
        /// numbered 1 to 3 by EveryKind.
        /// </summary>
        public ListingTests()
        {
            usbDriver = @"USB\VID_0AFA&PID_03EC&MI_00\7&" + id + "&0&0000";
            usbSibling = @"USB\VID_0AFA&PID_03EC&MI_01\7&" + id + "&0&0001";
            comDriver = @"ROOT\HIDCLASS\" + id;
            comPort = @"ACPI\PNP0501\" + id + "1";
            freePort = @"ACPI\PNP0501\" + id + "2";
            usbController = @"USB\VID_0AFA&PID_03ED&MI_00\7&" + id + "&0&0000";
            notStd = @"USB\VID_0AFA&PID_03E8\5&" + id + "&0&";
        }

        /// <summary>One device of each kind, shaped as Windows shapes the device tree, and any others given.</summary>
        void EveryKind(params string[] others)
        {
            // The two composite parents carry the same product IDs as usbDriver and usbController,
            // so each interface hangs under its own composite.
            string composite = @"USB\VID_0AFA&PID_03EC\6&" + id, otherComposite = @"USB\VID_0AFA&PID_03ED\6&" + id;
            // In order: the COM driver under the root with one HID child; the first composite,
            // usbDriver and its six collection children COL01 to COL06; the sibling MI_01 and its
            // child; both ports; the second composite, usbController and its child; then the three
            // non-standard devices, present, not present and disabled. Tree turns each '|' into a
            // tab.
            Hosts.Tree(new[] {
                Root + "|||Computer|present",
                comDriver + "|" + Root + "|HIDClass|Touch Panel Driver|present",
                @"HID\MULTIFUNCTIONDIGITIZER\9&" + id + "&0&0000|" + comDriver + "|HIDClass|HID-compliant device|present",
                composite + "|" + Root + "|USB|USB Composite Device|present",
                usbDriver + "|" + composite + "|HIDClass|USB Input Device|present",
            }.Concat(Enumerable.Range(1, 6).Select(i => @"HID\MULTIFUNCTIONDIGITIZER&COL0" + i + @"\8&" + id + "&0&000" + i + "|" + usbDriver + "|HIDClass|HID-compliant device|present"))
            .Concat(new[] {
                usbSibling + "|" + composite + "|HIDClass|USB Input Device|present",
                @"HID\VID_0AFA&PID_03EC&MI_01\8&" + id + "&0&0000|" + usbSibling + "|HIDClass|HID-compliant device|present",
                comPort + "|" + Root + "|Ports|Communications Port (COM1)|present",
                freePort + "|" + Root + "|Ports|Communications Port (COM2)|present",
                otherComposite + "|" + Root + "|USB|USB Composite Device|present",
                usbController + "|" + otherComposite + "|HIDClass|USB Input Device|present",
                @"HID\VID_0AFA&PID_03ED&MI_00\8&" + id + "&0&0000|" + usbController + "|HIDClass|HID-compliant device|present",
                notStd + "1|" + Root + "|USB|Touch Panel|present",
                notStd + "2|" + Root + "|USB|Touch Panel|not present",
                notStd + "3|" + Root + "|USB|Touch Panel|disabled",
            }).Concat(others).ToArray());
            // Only usbDriver and comDriver get Enum, class and settings keys. The other devices
            // have none, so their INF and monitor texts come out empty in the first test.
            Hosts.Installed(usbDriver, "oem5.inf");
            // Settings values are one-byte arrays. usbDriver stores DeviceType 0 and MonitorID 2,
            // which the first test reads back as "DRIVER" and "ID:2".
            Hosts.Settings(usbDriver, "DeviceType", new byte[] { 0 }, "ControllerType", new byte[] { 0 }, "MonitorID", new byte[] { 2 });
            Hosts.Installed(comDriver, "oem5.inf");
            // comDriver stores DeviceType 1 and MonitorID 1. Its Port value is comPort with '\'
            // turned into '#', and the first test expects the driver to show as "(COM1)".
            Hosts.Settings(comDriver, "DeviceType", new byte[] { 1 }, "ControllerType", new byte[] { 4 }, "MonitorID", new byte[] { 1 },
                "Port", comPort.Replace('\\', '#'));
        }

        /// <summary>
        /// Five entries are expected: the two drivers first, with Index 1 and 2 from their
        /// MonitorID; then usbController and notStd+"1", both with Index 100; then freePort with
        /// 202. The not-present and disabled devices, usbSibling, comPort and the HID children are
        /// absent.
        /// </summary>
        [Fact]
        public void TouchDeviceListShowsEachKindInIndexOrder()
        {
            EveryKind();
            var list = new TouchDeviceList();
            var devices = list.Cast<TouchDevice>().ToList();

            Assert.Equal(5, list.Length);
            Assert.Equal(new[] { comDriver, usbDriver }, devices.Take(2).Select(d => d.DeviceInstancePath));
            // The two entries with equal Index are sorted by path before comparing, so the test
            // holds whatever order the list keeps between them.
            Assert.Equal(new[] { notStd + "1", usbController }, devices.Skip(2).Take(2).Select(d => d.DeviceInstancePath).OrderBy(p => p));
            Assert.Equal(freePort, list[4].DeviceInstancePath);
            // Without a MonitorID the index follows the type: 100 for USB, and 200 plus the COM
            // number for a port, so COM2 gives 202.
            Assert.Equal(new[] { 1, 2, 100, 100, 202 }, devices.Select(d => d.Index));
            Assert.Equal(new[] { "DRIVER", "DRIVER", "USB", "USB", "COM" }, devices.Select(d => d.ViewStr_DeviceType));
            Assert.Equal(new[] { "ID:1", "ID:2", "", "", "" }, devices.Select(d => d.ViewStr_MonitorID));
            Assert.Equal(new[] { "oem5.inf", "oem5.inf", "", "", "" }, devices.Select(d => d.INF));
            Assert.Equal(new[] { 2, 2, 3, 3, 3 }, devices.Select(d => d.INF_Count));
            Assert.Equal(new[] { "(COM1)", "(USB)" }, devices.Take(2).Select(d => d.ConnectionString));
            Assert.Equal("(COM2)", list[4].ConnectionString);
            // freePort has no driver, and without probing it gets no install permission.
            Assert.False(list[4].InstallPermission);
            Assert.Equal(DriverInfo.DRIVER_TYPE.TSC, devices[0].DriverTypeEnum);

            TouchDevice usb = list.GetTouchDevice(usbDriver);
            // SymblicDriver names the last collection child, COL06. SymblicDevice names the HID
            // child of the sibling interface MI_01. Both are "\\?\" paths with '\' turned into '#'
            // and Interface appended.
            Assert.Equal(@"\\?\HID#MULTIFUNCTIONDIGITIZER&COL06#8&" + id + "&0&0006" + Interface, usb.SymblicDriver);
            Assert.Equal(@"\\?\HID#VID_0AFA&PID_03EC&MI_01#8&" + id + "&0&0000" + Interface, usb.SymblicDevice);
            Assert.Equal(6, usb.ChildInstancePaths.Count);
            Assert.StartsWith(@"HID\MULTIFUNCTIONDIGITIZER&COL01", usb.ChildInstancePaths[0]);
            // A path that isn't in the list gives null here. TouchDeviceCLR.GetTouchDevice, at the
            // end of this file, throws on the same kind of path instead.
            Assert.Null(list.GetTouchDevice(@"USB\VID_0AFA&PID_03EC&MI_00\none"));
            // DataSource holds the instance paths. Both sides are sorted because only the set is
            // checked.
            Assert.Equal(devices.Select(d => d.DeviceInstancePath).OrderBy(p => p), list.DataSource.OrderBy(p => p));
            Assert.Equal(5, list.Devices.Count);
            Assert.Empty(list.GetUnKnownDeviceList());

            // Probing the free port finds nobody on COM2 here.
            var probed = new TouchDeviceList(ComPortSearch.ComPortSearch_Enable);
            // Without probing, this same entry showed an empty monitor text. After a probe that
            // finds nothing, it reads "Unconnected" and its baud rate is 0.
            Assert.Equal("Unconnected", probed.GetTouchDevice(freePort).ViewStr_MonitorID);
            Assert.Equal(0, probed.GetTouchDevice(freePort).InstallBaudRate);
        }

        /// <summary>
        /// This driver is in the tree with a HID collection child, but nothing is written to the
        /// registry for it. It comes out as the one unknown device, "Unknown" with "(UNKNOWN)",
        /// while the registry-mismatch list stays empty.
        /// </summary>
        [Fact]
        public void InstalledDriverWithoutItsKeyIsUnknown()
        {
            string driver = @"USB\VID_0AFA&PID_03EE&MI_00\7&" + id + "&0&0000";
            Hosts.Tree(Root + "|||Computer|present",
                @"USB\VID_0AFA&PID_03EE\6&" + id + "|" + Root + "|USB|USB Composite Device|present",
                driver + @"|USB\VID_0AFA&PID_03EE\6&" + id + "|HIDClass|USB Input Device|present",
                @"HID\MULTIFUNCTIONDIGITIZER&COL01\8&" + id + "&0&0000|" + driver + "|HIDClass|HID-compliant device|present");
            var list = new TouchDeviceList();
            TouchDevice unknown = Assert.Single(list.GetUnKnownDeviceList());
            Assert.Equal(driver, unknown.DeviceInstancePath);
            Assert.Equal("Unknown", unknown.ViewStr_MonitorID);
            Assert.Equal("(UNKNOWN)", unknown.ConnectionString);
            Assert.Empty(list.GetRegistryMismatchList());
        }

        [Fact]
        public void GhostListHoldsTheDriversThatAreNotAttached()
        {
            string ghost = @"USB\VID_0AFA&PID_03EC&MI_00\7&" + id + "&0&0009";
            // The extra composite and its interface are marked not present. Of all the devices
            // with these IDs, the ghost list filtered by VID/PID is expected to hold just that
            // interface, as an INSTALLED driver named "(USB)".
            EveryKind(@"USB\VID_0AFA&PID_03EC\6&gone|" + Root + "|USB|USB Composite Device|not present",
                ghost + @"|USB\VID_0AFA&PID_03EC\6&gone|HIDClass|USB Input Device|not present");

            DeviceClass found = Assert.Single(TouchDeviceListManager.GetDeviceList_ALLGhost(new[] { "VID_0AFA&PID_03EC" }, null));
            Assert.Equal(ghost, found.DeviceInstancePath);
            Assert.Equal(DriverInfo.DRIVER_TYPE.INSTALLED, found.DriverType);
            Assert.Equal("(USB)", found.FriendlyName);

            // Even when filtered by usbDriver's interface prefix, the normal list is expected to
            // hold comDriver and then usbDriver, in that order.
            Assert.Equal(new[] { comDriver, usbDriver },
                TouchDeviceListManager.GetDeviceList_ALLNormal(new[] { @"USB\VID_0AFA&PID_03EC&MI_00" }, null).Select(d => d.DeviceInstancePath));
            // Only the two present ports appear, each cut down to its parenthesised COM name, as
            // GetFriendlyName does for "USB Serial Port (COM7)".
            Assert.Equal(new[] { "(COM1)", "(COM2)" }, TouchDeviceListManager.GetPortList_ALL().Select(p => p.FriendlyName));
            Assert.Equal("(COM7)", TouchDeviceListManager.GetFriendlyName("USB Serial Port (COM7)"));
            // The compare treats '\' and '#' alike and ignores case. comPort matches its own
            // lower-case '#' form but not freePort's path.
            Assert.True(TouchDeviceListManager.DeviceInstancePathCompare(comPort, comPort.Replace('\\', '#').ToLowerInvariant()));
            Assert.False(TouchDeviceListManager.DeviceInstancePathCompare(comPort, freePort.Replace('\\', '#')));
        }

        [Fact]
        public void ClassNamesWithSeveralGuidsKeepTheDevicesOfEach()
        {
            string ghost = @"USB\VID_0AFA&PID_03EC&MI_00\7&" + id + "&0&0009";
            // Here some class fields hold several names split by commas. COM2, whose class starts
            // with "Ports,", still counts as a port, and the not-present HID interface is still
            // found as a ghost.
            Hosts.Tree(Root + "|||Computer|present",
                ghost + "|" + Root + "|HIDClass|USB Input Device|not present",
                comPort + "|" + Root + "|Ports|Communications Port (COM1)|present",
                freePort + "|" + Root + "|Ports,vendor|Communications Port (COM2)|present",
                @"ROOT\HIDCLASS\" + id + "9|" + Root + "|HIDClass,vendor|Touch Panel Driver|present");

            Assert.Equal(new[] { "(COM1)", "(COM2)" }, TouchDeviceListManager.GetPortList_ALL().Select(p => p.FriendlyName));
            Assert.Equal(ghost, Assert.Single(TouchDeviceListManager.GetDeviceList_ALLGhost(new[] { "VID_0AFA&PID_03EC" }, null)).DeviceInstancePath);
        }

        [Fact]
        public void TouchDeviceClrLooksUpPathsAndPorts()
        {
            // The LPT1 line adds a present device of class Ports that is not a COM port, next to
            // COM1 and COM2.
            EveryKind(@"ACPI\PNP0401\" + id + "|" + Root + "|Ports|ECP Printer Port (LPT1)|present");
            // comDriver is stored with port 1, so that number comes back. A path with no settings
            // gives -1.
            Assert.Equal(1, TouchDeviceCLR.GetComPortNo(comDriver));
            Assert.Equal(-1, TouchDeviceCLR.GetComPortNo(@"ROOT\HIDCLASS\none"));
            // The reverse look-up gives comPort for 1, and an empty string for 9, as there is no
            // COM9 in the tree.
            Assert.Equal(comPort, TouchDeviceCLR.GetComPortDeviceInstancePath(1));
            Assert.Equal(string.Empty, TouchDeviceCLR.GetComPortDeviceInstancePath(9));
            // This gives the same path as usb.SymblicDevice in the first test: the HID child of
            // the sibling interface.
            Assert.Equal(@"\\?\HID#VID_0AFA&PID_03EC&MI_01#8&" + id + "&0&0000" + Interface, TouchDeviceCLR.GetHidDeviceInstacePath(usbDriver));
            TouchDevice device = TouchDeviceCLR.GetTouchDevice(usbDriver);
            Assert.Equal("ID:2", device.ViewStr_MonitorID);
            Assert.Equal("oem5.inf", device.INF);
            // Unlike TouchDeviceList.GetTouchDevice, which returns null for an unknown path, this
            // call throws.
            Assert.ThrowsAny<Exception>(() => TouchDeviceCLR.GetTouchDevice(@"USB\VID_0AFA&PID_03EC&MI_00\none"));
        }
    }
}
