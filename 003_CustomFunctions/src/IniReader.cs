using System;
using System.Collections.Generic;
using System.IO;

namespace CustomFunctions
{
    /// <summary>
    /// Reads and writes values in an .ini file ("[Section]" lines, then "key=value" lines).
    /// </summary>
    public class IniReader
    {
        private readonly string fileName;

        public IniReader(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// The value of key in section, or defaultValue when the file, section or key is missing.
        /// </summary>
        public string ReadString(string section, string key, string defaultValue)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0) { return defaultValue; }
            int i = FindKey(lines, start, key);
            return (i < 0) ? defaultValue : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Sets key in section to value, adding the section or key when missing.
        /// </summary>
        public void Write(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(key + "=" + value);
            }
            else
            {
                int i = FindKey(lines, start, key);
                if (i >= 0)
                {
                    lines[i] = key + "=" + value;
                }
                else
                {
                    // after the section's last non-blank line
                    int end = start + 1;
                    while (end < lines.Count && !lines[end].Trim().StartsWith("[")) { end++; }
                    while (end > start + 1 && lines[end - 1].Trim() == "") { end--; }
                    lines.Insert(end, key + "=" + value);
                }
            }
            File.WriteAllLines(fileName, lines.ToArray());
        }

        private List<string> ReadLines()
        {
            return File.Exists(fileName) ? new List<string>(File.ReadAllLines(fileName)) : new List<string>();
        }

        // Index of the "[section]" line, or -1.
        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                if (string.Equals(lines[i].Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase)) { return i; }
            }
            return -1;
        }

        // Index of the key's line in the section starting at start, or -1.
        private static int FindKey(List<string> lines, int start, string key)
        {
            for (int i = start + 1; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[")) { break; }
                int p = line.IndexOf('=');
                if (p > 0 && string.Equals(line.Substring(0, p).Trim(), key, StringComparison.OrdinalIgnoreCase)) { return i; }
            }
            return -1;
        }
    }
}
