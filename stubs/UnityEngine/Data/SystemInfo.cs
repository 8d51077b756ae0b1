// Stand-in for Unity's UnityEngine.SystemInfo.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        // Stable per machine (and user when there is no machine id): SHA1 hex, as Unity gives on desktop.
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                if (id == "") id = Environment.MachineName + "/" + Environment.UserName;
                return Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }

        public static string operatingSystem => RuntimeInformation.OSDescription + (Environment.Is64BitOperatingSystem ? " 64bit" : "");

        public static string graphicsDeviceVersion => "OpenGL 4.5 (stand-in)";
    }
}
