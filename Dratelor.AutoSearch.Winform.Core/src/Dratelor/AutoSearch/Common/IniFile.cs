using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dratelor.AutoSearch.Common
{
    /// <summary>
    /// ini 文件读写
    /// </summary>
    public class IniFile
    {
        private readonly string path;

        public IniFile(string path)
        {
            this.path = path;
        }

        public int GetInt32(string section, string key, int defaultValue)
        {
            string value;
            if (GetSectionValues(section).TryGetValue(key, out value) && int.TryParse(value, out var result))
            {
                return result;
            }
            return defaultValue;
        }

        public Dictionary<string, string> GetSectionValues(string section)
        {
            Dictionary<string, string> values;
            return Read().TryGetValue(section, out values) ? values : new Dictionary<string, string>();
        }

        public void WriteValue(string section, string key, object value)
        {
            var sections = Read();
            if (!sections.ContainsKey(section))
            {
                sections[section] = new Dictionary<string, string>();
            }
            sections[section][key] = value?.ToString();
            var text = new StringBuilder();
            foreach (var item in sections)
            {
                text.AppendLine("[" + item.Key + "]");
                foreach (var pair in item.Value)
                {
                    text.AppendLine(pair.Key + "=" + pair.Value);
                }
            }
            var dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllText(path, text.ToString());
        }

        private Dictionary<string, Dictionary<string, string>> Read()
        {
            var sections = new Dictionary<string, Dictionary<string, string>>();
            if (!File.Exists(path))
            {
                return sections;
            }
            Dictionary<string, string> current = null;
            foreach (var line in File.ReadAllLines(path).Select(t => t.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    var name = line.Substring(1, line.Length - 2);
                    if (!sections.TryGetValue(name, out current))
                    {
                        current = sections[name] = new Dictionary<string, string>();
                    }
                }
                else if (current != null && line.Contains("=") && !line.StartsWith(";"))
                {
                    var index = line.IndexOf('=');
                    current[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim();
                }
            }
            return sections;
        }
    }
}
