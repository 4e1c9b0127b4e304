/*
 * Plain record for one enumerated device node: its instance handle and path, driver and device
 * type, display strings, and links to related nodes in both directions.
 */
using System.Collections.Generic;

namespace TouchDeviceClass
{
    public class DeviceClass
    {
        public uint DeviceInstance = 0;
        public string DeviceInstancePath = "";
        public string SymbolicDriver = "";
        public string SymbolicDevice = "";
        public DriverInfo.DEVICE_TYPE DeviceType;
        public DriverInfo.DRIVER_TYPE DriverType = DriverInfo.DRIVER_TYPE.NONE;
        public NodeStateClass NodeState;
        public string Class = "";
        public string FriendlyName = "";

        /// <summary>
        /// Both lists start empty rather than null, so callers can enumerate them without null
        /// checks.
        /// </summary>
        public List<DeviceClass> ChildDevices = new List< DeviceClass>();
        public List<DeviceClass> ParentDevices = new List< DeviceClass>();

    }
}
