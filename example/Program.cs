// Lists the touch devices as a calling program does, with a few settings of each.
using System;
using TouchDeviceClass;

class Program
{
    static void Main()
    {
        var list = new TouchDeviceList();
        Console.WriteLine("{0} touch devices", list.Length);
        foreach (TouchDevice device in list)
        {
            Console.WriteLine(device.DeviceInstancePath);
            Console.WriteLine("  {0} {1} {2}, index {3}, INF {4}", device.ViewStr_DeviceType, device.ViewStr_MonitorID,
                device.ConnectionString.Replace('\n', ' '), device.Index, device.INF);
            Console.WriteLine("  rotation {0}, swap XY {1}, baud rate {2}, beep {3} Hz", device.Rotation, device.SwapXY, device.BaudRate, device.BeepFreq);
        }
    }
}
