// Stand-in for the host's SupplierPreferences base class: the members the plug-in calls, with a real INI reader.
using System;
using DXP;

namespace SupplierPreferences
{
    public abstract class SupplierPreferences
    {
        protected SupplierPreferences(IClient client, string fileName, string section)
        {
        }

        public abstract string GetSupplierName();

        public abstract void Load(string path = null);

        public abstract void LoadFromString(string data);

        public abstract void Save();

        /// <summary>
        /// The value of key=value under [section], else the default; names ignore case.
        /// </summary>
        protected string GetPropertyFromIni(string data, string section, string key, string defaultValue)
        {
            string current = null;
            foreach (string raw in (data ?? string.Empty).Split('\n'))
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (equals > 0 && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(line.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return line.Substring(equals + 1).Trim();
                }
            }
            return defaultValue;
        }
    }
}
