/*
 * Probes a serial port at 38400 baud for a controller of the mee type. It sends a fixed request,
 * then reads a three-byte header whose last byte gives the reply length, and keeps the ASCII reply
 * as the controller name that ControllerName returns.
 */
using System;
using System.Text;

namespace TouchDeviceClass
{
    public class DetectControllerMee : DetectController
    {
        public override string ControllerName
        {
            get { return DetectControlerName; }
        }

        public override ControloerType ControllerType
        {
            get { return ControloerType.mee; }
        }

        public override int BaudRate
        {
            get { return 38400; }
        }

        /// <summary>
        /// Stays empty until a Detect call succeeds; a failed call leaves the name from an earlier
        /// success in place.
        /// </summary>
        string DetectControlerName = string.Empty;

        public override bool Detect(string PortName)
        {
            System.IO.Ports.SerialPort _ComPort = null;

            try
            {
                _ComPort = CreatePort(PortName);
                if (!PortControl.portOpen(_ComPort))
                {
                    return false;
                }
                if(!PortControl.portWrite(_ComPort, new byte[] { 0x02, 0xA5,0x01,38 }))
                {
                    return false;
                }

                byte[] _Packet = new byte[3];
                if(!PortControl.portRead(_ComPort, ref _Packet))
                {
                    return false;
                }
                // The third header byte sets the payload size: a header ending in 5 makes the next
                // read fill 5 bytes, which become the name.
                byte[] _Packet2 = new byte[_Packet[2]];
                if (!PortControl.portRead(_ComPort, ref _Packet2))
                {
                    return false;
                }
                DetectControlerName = System.Text.Encoding.ASCII.GetString(_Packet2);
                return true;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs on every exit, including each early false return and a swallowed exception,
                // so the port is closed after every probe.
                PortControl.portClose(_ComPort);
            }

            return false;
        }
    }
}
