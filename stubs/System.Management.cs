// Stand-in for System.Management (WMI), which Linux lacks. It answers "SELECT * FROM <Class>
// [WHERE <Property> LIKE '%text%']" from the file wmi/<Class>: lines of Property=value|Property=value.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        /// <summary>Returns the instances that match the query.</summary>
        public List<ManagementObject> Get()
        {
            Match match = Regex.Match(query, @"FROM (\w+)(?: WHERE (\w+) LIKE '%(.*)%')?");
            string file = Path.Combine("wmi", match.Groups[1].Value);
            return (File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                .Select(line => new ManagementObject { properties = line.Split('|').Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : "") })
                .Where(instance => !match.Groups[2].Success || (instance[match.Groups[2].Value] as string ?? "").Contains(match.Groups[3].Value, StringComparison.OrdinalIgnoreCase))
                .ToList();
        }
    }

    public class ManagementObject
    {
        internal Dictionary<string, string> properties;

        /// <summary>The value of a property, or null if the instance lacks it.</summary>
        public object this[string propertyName] => properties.GetValueOrDefault(propertyName);
    }
}
