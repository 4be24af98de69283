// Stand-in for the System.Management (WMI) members NetworkHelper calls: Mono has no WMI, so
// Win32_NetworkAdapterConfiguration is answered from this machine's real network adapters.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        internal ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        /// <summary>
        /// Only IPEnabled and MacAddress exist here, and any other name throws
        /// KeyNotFoundException, while a real Win32_NetworkAdapterConfiguration instance has many
        /// more properties.
        /// </summary>
        public object this[string name] => properties[name];
    }

    public class ManagementClass : IDisposable
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public IEnumerable<ManagementObject> GetInstances()
        {
            if (path != "Win32_NetworkAdapterConfiguration")
            {
                throw new NotSupportedException(path);
            }
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => new ManagementObject(new Dictionary<string, object>
                {
                    ["IPEnabled"] = n.OperationalStatus == OperationalStatus.Up && n.GetIPProperties().UnicastAddresses.Count > 0,
                    ["MacAddress"] = string.Join(":", n.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")))
                })).ToList();
        }

        public void Dispose()
        {
        }
    }
}
