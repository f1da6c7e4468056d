using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace MELDARIA.WPFHelper
{
    /// <summary>
    /// Application profile in the manner of the Win32 profile functions: an INI file named after
    /// the application ("ALControl" gives "ALControl.ini") beside the executable, with [section]
    /// lines and key=value lines. Section and key names are matched without regard to case.
    /// </summary>
    public static class ProfileHelper
    {
        static readonly object m_lock = new object();

        /// <summary>
        /// Full path of the running executable.
        /// </summary>
        public static string GetAppPath()
        {
            Assembly entry = Assembly.GetEntryAssembly();
            if (entry != null) return entry.Location;

            // Hosted without an entry assembly (e.g. a test runner): the application base folder.
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, AppDomain.CurrentDomain.FriendlyName);
        }

        public static uint GetProfileUInt(string sAppName, string sSection, string sKey, int nDefault)
        {
            uint nValue;
            string sValue = GetProfileString(sAppName, sSection, sKey);
            return (sValue != null && uint.TryParse(sValue, out nValue)) ? nValue : (uint)nDefault;
        }

        public static int GetProfileInt(string sAppName, string sSection, string sKey, int nDefault)
        {
            int nValue;
            string sValue = GetProfileString(sAppName, sSection, sKey);
            return (sValue != null && int.TryParse(sValue, out nValue)) ? nValue : nDefault;
        }

        public static void WriteProfileInt(string sAppName, string sSection, string sKey, int nValue)
        {
            WriteProfileString(sAppName, sSection, sKey, nValue.ToString());
        }

        /// <summary>
        /// Sets the key in the section, adding the section and the key when missing.
        /// </summary>
        public static void WriteProfileString(string sAppName, string sSection, string sKey, string sValue)
        {
            lock (m_lock)
            {
                string sPath = GetProfilePath(sAppName);
                var lines = File.Exists(sPath)
                    ? new List<string>(File.ReadAllLines(sPath, Encoding.UTF8))
                    : new List<string>();

                string sLine = sKey + "=" + sValue;
                int nSection = FindSection(lines, sSection);
                if (nSection < 0)
                {
                    lines.Add("[" + sSection + "]");
                    lines.Add(sLine);
                }
                else
                {
                    // The key goes after the last non-blank line of the section.
                    int nInsert = nSection + 1;
                    for (int i = nSection + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
                    {
                        if (IsKeyLine(lines[i], sKey))
                        {
                            lines[i] = sLine;
                            nInsert = -1;
                            break;
                        }
                        if (lines[i].Trim().Length > 0) nInsert = i + 1;
                    }
                    if (nInsert >= 0) lines.Insert(nInsert, sLine);
                }

                File.WriteAllLines(sPath, lines.ToArray(), Encoding.UTF8);
            }
        }

        /// <summary>
        /// The value of the key, or null when the file, section or key is missing.
        /// </summary>
        static string GetProfileString(string sAppName, string sSection, string sKey)
        {
            lock (m_lock)
            {
                string sPath = GetProfilePath(sAppName);
                if (!File.Exists(sPath)) return null;

                var lines = new List<string>(File.ReadAllLines(sPath, Encoding.UTF8));
                int nSection = FindSection(lines, sSection);
                if (nSection < 0) return null;

                for (int i = nSection + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
                {
                    if (IsKeyLine(lines[i], sKey))
                    {
                        return lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
                    }
                }
                return null;
            }
        }

        static string GetProfilePath(string sAppName)
        {
            return Path.Combine(Path.GetDirectoryName(GetAppPath()), sAppName + ".ini");
        }

        static int FindSection(List<string> lines, string sSection)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string sLine = lines[i].Trim();
                if (IsSectionLine(sLine) &&
                    string.Equals(sLine.Substring(1, sLine.Length - 2).Trim(), sSection, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        static bool IsSectionLine(string sLine)
        {
            sLine = sLine.Trim();
            return sLine.StartsWith("[") && sLine.EndsWith("]");
        }

        static bool IsKeyLine(string sLine, string sKey)
        {
            int nPos = sLine.IndexOf('=');
            return nPos > 0 &&
                   string.Equals(sLine.Substring(0, nPos).Trim(), sKey, StringComparison.OrdinalIgnoreCase);
        }
    }
}
