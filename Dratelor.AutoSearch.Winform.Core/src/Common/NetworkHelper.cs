/*
 * Asks WMI for the network adapter configurations and returns the MAC address of the first one
 * with IP enabled. If none is enabled, it returns null.
 */
using System.Management;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    public class NetworkHelper
    {
        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns></returns>
        public static string GetMACAddress()
        {
            using (ManagementClass mcMAC = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                var mocMACs = mcMAC.GetInstances();
                foreach (ManagementObject mo in mocMACs)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        // When several adapters are enabled, WMI's enumeration order decides which
                        // one is returned.
                        return mo["MacAddress"].ToString();// 回传第一张网卡地址
                    }
                }
            }
            return null;
        }
    }
}
