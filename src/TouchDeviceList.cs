/*
 * Builds the list of touch devices. A fixed set of USB hardware IDs is passed to
 * TouchDeviceListManager.GetDeviceList_ALL, each returned node is wrapped in a TouchDevice, and
 * the results are sorted by Index and tagged with how many share each INF. Both constructors run
 * this whole pipeline, the parameterless one with COM port search disabled, so TouchDevices is
 * filled on construction. Lookups and the registry-mismatch and unknown-device queries all work on
 * that cached list, which GetTouchDeviceInfo rebuilds.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

namespace TouchDeviceClass
{

    
    public class TouchDeviceList : IEnumerable
    {
        private List<string> _DeviceInstancePaths;
        private List<DeviceClass> _Devices = new List<DeviceClass>();
        private List<TouchDevice> _TouchDevices;

        public List<string> DeviceInstancePaths { get { return _DeviceInstancePaths; } set { _DeviceInstancePaths = value; } }
        public List<DeviceClass> Devices { get { return _Devices; } set { _Devices = value; } }
        public List<TouchDevice> TouchDevices { get { return _TouchDevices; } set { _TouchDevices = value; } }

        public TouchDeviceList ()
        {
            Update(ComPortSearch.ComPortSearch_Disable);
        }

        public TouchDeviceList(ComPortSearch eSearch)
        {
            Update(eSearch);
        }

        private void Update(ComPortSearch eSearch)
        {
            GetDataSource();
            GetTouchDeviceInfo(eSearch);
        }
        /// <summary>
        /// Replaces _Devices and rebuilds DeviceInstancePaths in the same order; it always returns
        /// true.
        /// </summary>
        private bool GetDataSource()
        {
           _DeviceInstancePaths  = new List<string>();
            string[] HardwareID = new string[]
            {
                "USB\\VID_0AFA&PID_03EC&MI_00", "USB\\VID_0AFA&PID_03ED&MI_00", "USB\\VID_0AFA&PID_03EE&MI_00", "USB\\VID_0AFA&PID_07D2&MI_00", "USB\\VID_0AFA&PID_07D3&MI_00", "USB\\VID_0AFA&PID_07D5&MI_00", "USB\\VID_0AFA&PID_07D7&MI_00", "USB\\VID_0AFA&PID_03F1&MI_00", "USB\\VID_0AFA&PID_03E8", "USB\\VID_0AFA&PID_03F2"
            };
           string[] ExHardwareID = new string[]
            {
                "USB\\VID_0AFA&PID_03E8"
            };
            
            // HardwareID lists the IDs to match and ExHardwareID is handed over as a separate
            // array; the one ID in ExHardwareID also appears in HardwareID.
            _Devices = TouchDeviceListManager.GetDeviceList_ALL(HardwareID, ExHardwareID);

            foreach (DeviceClass item in _Devices)
            {
                _DeviceInstancePaths.Add(item.DeviceInstancePath);
            }
            return true;
        }

        public bool GetTouchDeviceInfo()
        {
            return GetTouchDeviceInfo(ComPortSearch.ComPortSearch_Disable);
        }
        
        /// <summary>
        /// Recreates TouchDevices from the current _Devices, so earlier TouchDevice objects and
        /// their flags are dropped; _Devices only holds entries after GetDataSource has run.
        /// </summary>
        public bool GetTouchDeviceInfo(ComPortSearch eSearch)
        {
            TouchDevices = new List<TouchDevice>();
            foreach (DeviceClass Device in _Devices)
            {
                TouchDevices.Add(new TouchDevice(Device, eSearch));
            }


            // Orders the devices by ascending Index.
            TouchDevices.Sort(
                delegate (TouchDevice device1, TouchDevice device2)
                {
                    return device1.Index - device2.Index;
                }
            );

            // Each device is compared with every device, itself included, so INF_Count rises by
            // the size of its INF group: INF values A, A, B add 2, 2 and 1.
            for (int i = 0; i < TouchDevices.Count; i++)
            {
                for (int j = 0; j < TouchDevices.Count; j++)
                {
                    if (TouchDevices[i].INF == TouchDevices[j].INF)
                    {
                        TouchDevices[i].INF_Count++;
                    }
                }
            }

            return true;
        }

        public List<string> DataSource { get { return _DeviceInstancePaths; } set { } }

        /// <summary>
        /// Returns the first device whose path is exactly equal, or null when none matches or
        /// TouchDevices was never built.
        /// </summary>
        public TouchDevice GetTouchDevice(string DeviceInstancePath)
        {
            if(TouchDevices == null)
            {
                return null;
            }
            IEnumerable<TouchDevice> matches = TouchDevices.Where(t => t.DeviceInstancePath == DeviceInstancePath);
            if (matches.Count() <= 0) return null;
            return matches.First();
        }

        /// <summary>
        /// The query is lazy, so it re-reads TouchDevices and the current flags each time it is
        /// enumerated.
        /// </summary>
        public IEnumerable<TouchDevice> GetRegistryMismatchList()
        {
          return TouchDevices.Where(t => t.bErrRegistryMismatch == true);
        }

        /// <summary>
        /// Clears each device flagged at the moment of enumeration; devices flagged later are not
        /// affected.
        /// </summary>
        public void CleareRegistryMismath()
        {
            foreach (TouchDevice item in GetRegistryMismatchList())
            {
                item.ClearRegistryMismatch();
            }
        }

        public IEnumerable<TouchDevice> GetUnKnownDeviceList()
        {
            return TouchDevices.Where(t => t.bErrUnknowDevice == true);
        }

        public void CleareUnKnownDevice()
        {
            foreach (TouchDevice item in GetUnKnownDeviceList())
            {
                item.ClearUnknowDevice();
            }
        }
        /// <summary>
        /// Only reading has an effect here, because assignments through this indexer are discarded.
        /// </summary>
        public TouchDevice this[int index]
        {
            get { return TouchDevices[index]; }
            set { }
        }

        public int Length
        {
            get { return TouchDevices.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return TouchDevices.GetEnumerator();
        }
    
    }
}
