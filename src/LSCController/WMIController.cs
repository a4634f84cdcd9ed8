using System.Collections.Generic;
using System.Management;

namespace LSCController
{
    public static class WMIController
    {
        /// <summary>Asks WMI where RnR is installed: one dictionary a product, its InstallLocation under "rnrApp"; none found gives one null "rnrApp".</summary>
        public static List<Dictionary<string, string>> GetRnRInformation()
        {
            List<Dictionary<string, string>> details = new List<Dictionary<string, string>>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Product WHERE Name LIKE '%Rescue and Recovery%'");
            foreach (ManagementObject product in searcher.Get())
            {
                details.Add(new Dictionary<string, string> { { "rnrApp", product["InstallLocation"] as string } });
            }
            if (details.Count == 0)
            {
                details.Add(new Dictionary<string, string> { { "rnrApp", null } });
            }
            return details;
        }
    }
}
