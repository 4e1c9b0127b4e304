// What the hosts hold for the tests: a registry folder of the run's own (Mono's registry), the
// device tree that the SetupAPI stand-in reads, and simulated controllers on pseudo-terminals.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TouchDeviceClass.Tests
{
    static class Hosts
    {
        public const string DeviceKey = @"SYSTEM\CurrentControlSet\services\MultiFunctionDriver\Parameters\Device";
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "touchdeviceclass-tests-" + Guid.NewGuid().ToString("N"));
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(Hosts).Assembly.CodeBase).LocalPath), "../../../.."));
        static int links;

        static Hosts()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("SETUPAPI_TREE", Path.Combine(Folder, "tree.txt"));
            Tree();
        }

        /// <summary>A new instance path, so that no two tests share registry keys.</summary>
        public static string NewPath(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();
        }

        /// <summary>Writes values under HKLM\SYSTEM\CurrentControlSet\key.</summary>
        public static void Store(string key, params object[] namesAndValues)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key.StartsWith("SYSTEM") ? key : @"SYSTEM\CurrentControlSet\" + key))
                for (int i = 0; i < namesAndValues.Length; i += 2)
                    k.SetValue((string)namesAndValues[i], namesAndValues[i + 1]);
        }

        /// <summary>The settings key of an installed device, as its driver keeps it.</summary>
        public static void Settings(string instancePath, params object[] namesAndValues)
        {
            Store(DeviceKey + @"\" + instancePath.Replace('\\', '#'), namesAndValues);
        }

        /// <summary>An installed device's Enum key and its driver's class key with the INF.</summary>
        public static void Installed(string instancePath, string inf)
        {
            string driver = @"{4d36e96f-e325-11ce-bfc1-08002be10318}\" + Math.Abs(instancePath.GetHashCode() % 10000).ToString("D4");
            Store(@"Enum\" + instancePath, "Driver", driver);
            Store(@"Control\Class\" + driver, "InfPath", inf);
        }

        public static void Compatibility(bool on)
        {
            if (on)
                Store(DeviceKey, "TSC-DD Compatibility Function", new byte[] { 1 });
            else
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(DeviceKey))
                    k.DeleteValue("TSC-DD Compatibility Function", false);
        }

        /// <summary>The device tree: one device a line, "path|parent|class|friendly name|state".</summary>
        public static void Tree(params string[] devices)
        {
            File.WriteAllLines(Environment.GetEnvironmentVariable("SETUPAPI_TREE"), devices.Select(d => d.Replace('|', '\t')));
        }

        /// <summary>A simulated controller of the given kind on a pseudo-terminal.</summary>
        public sealed class Controller : IDisposable
        {
            readonly Process process;
            public readonly string Port = "/dev/ttyUSBtdc" + links++;

            public Controller(string kind, int baud = 0)
            {
                process = Process.Start(new ProcessStartInfo(Path.Combine(Repo, "stubs/serial/touchsim"), Port + " " + kind + " " + baud + " 60")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                Assert.StartsWith("ready", process.StandardOutput.ReadLine());
            }

            [DllImport("libc")]
            static extern int kill(int pid, int signal);

            public void Dispose()
            {
                kill(process.Id, 15);
                process.WaitForExit();
            }
        }
    }
}
