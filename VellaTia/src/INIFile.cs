/*
 * Each call reopens the file and works on its whole text. The writer reads every line, edits the
 * list in memory and writes all of it back; the reader scans from the matching section header to
 * the next header. Section and key names match case-insensitively, ignoring surrounding
 * whitespace. Values are written and parsed with the invariant culture, so a decimal point never
 * turns into a comma.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace VellaTia
{
    /// <summary>
    /// Reads and writes INI files ([section] and key=value lines), as the profile Save and Load
    /// buttons use them. A missing file, section or key reads as "" (ReadIntWithDefault: its
    /// default); ReadInt and ReadDouble throw for it, or for a value that is no number, and the
    /// Load handlers catch that to fall back.
    /// </summary>
    public static class INIFile
    {
        /// <summary>
        /// One lock around every read and write keeps a write's read-modify-write cycle in this
        /// process from interleaving with another call.
        /// </summary>
        private static readonly object mlock = new object();

        public static void WriteValue(string section, string key, object value, string file)
        {
            lock (mlock)
            {
                List<string> lines = File.Exists(file) ? new List<string>(File.ReadAllLines(file)) : new List<string>();
                int sectionLine = FindSection(lines, section);
                // Invariant formatting keeps 1.5 as "1.5" in every locale, matching the parse in
                // ReadDouble.
                string entry = key + "=" + Convert.ToString(value, CultureInfo.InvariantCulture);
                // A missing section is appended at the end of the file with its single entry.
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(entry);
                }
                else
                {
                    int i = sectionLine + 1;
                    // The scan stops at the next header, and only the first line with the key is
                    // replaced.
                    for (; i < lines.Count && !IsSection(lines[i]); i++)
                    {
                        if (string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[i] = entry;
                            break;
                        }
                    }
                    // Without a match, i stands on the next header or at the end, so the new key
                    // goes last in its own section.
                    if (i == lines.Count || IsSection(lines[i]))
                        lines.Insert(i, entry);
                }
                // Written as UTF-8 with no byte order mark.
                File.WriteAllLines(file, lines.ToArray(), new UTF8Encoding(false));
            }
        }

        public static object ReadValue(string section, string key, string file)
        {
            lock (mlock)
            {
                if (!File.Exists(file))
                    return "";
                string[] lines = File.ReadAllLines(file);
                int i = FindSection(lines, section);
                if (i < 0)
                    return "";
                for (i++; i < lines.Length && !IsSection(lines[i]); i++)
                {
                    if (string.Equals(KeyOf(lines[i]), key, StringComparison.OrdinalIgnoreCase))
                        return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
                }
                return "";
            }
        }

        public static int ReadInt(string section, string key, string file)
        {
            // An empty result (missing file, section or key) makes int.Parse throw
            // FormatException.
            return int.Parse((string)ReadValue(section, key, file), NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public static int ReadIntWithDefault(string section, string key, string file, string def)
        {
            string value = (string)ReadValue(section, key, file);
            // Only an empty value falls back to def, and a value or def that does not parse gives
            // 0. For example, a missing key with def "95" gives 95, while a stored "abc" gives 0.
            return int.TryParse(value.Length == 0 ? def : value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : 0;
        }

        public static double ReadDouble(string section, string key, string file)
        {
            return double.Parse((string)ReadValue(section, key, file), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private static bool IsSection(string line)
        {
            line = line.Trim();
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static int FindSection(IList<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                // Trim('[', ']') strips every bracket at either end, so "[ Config ]" matches
                // "Config"; the first matching header wins.
                if (IsSection(lines[i]) && string.Equals(lines[i].Trim().Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }

        private static string KeyOf(string line)
        {
            int eq = line.IndexOf('=');
            // Lines without '=', such as blank lines, give null, which equals no non-null key.
            return eq < 0 ? null : line.Substring(0, eq).Trim();
        }
    }
}
