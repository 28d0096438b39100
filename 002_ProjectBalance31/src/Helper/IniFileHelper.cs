using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ProjectBalance31.Helper
{
    /// <summary>
    /// INI 文件读写，纯托管实现（不调用 Windows 的 Get/WritePrivateProfileString）。Sections and keys
    /// match without case, values are trimmed, and a missing file, section or key reads as "".
    /// The file is read on every call and kept in the ANSI code page (Encoding.Default), as the
    /// profile API writes it.
    /// </summary>
    public class IniFileHelper
    {
        private string _path;

        public IniFileHelper(string path)
        {
            _path = path;
        }

        public void SetPath(string path)
        {
            _path = path;
        }

        public string GetPath()
        {
            return _path;
        }

        public string IniReadvalue(string section, string key)
        {
            if (!File.Exists(_path))
                return string.Empty;
            List<string> lines = new List<string>(File.ReadAllLines(_path, Encoding.Default));
            int sectionEnd;
            int i = FindKey(lines, section, key, out sectionEnd);
            return i < 0 ? string.Empty : lines[i].Substring(lines[i].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's line, or adds it after the last line of its section; a missing
        /// section is appended at the end of the file, and a missing file is created.
        /// </summary>
        public void IniWritevalue(string section, string key, string value)
        {
            List<string> lines = File.Exists(_path) ? new List<string>(File.ReadAllLines(_path, Encoding.Default)) : new List<string>();
            string line = key + "=" + value;
            int sectionEnd;
            int i = FindKey(lines, section, key, out sectionEnd);
            if (i >= 0)
            {
                lines[i] = line;
            }
            else if (sectionEnd >= 0)
            {
                lines.Insert(sectionEnd, line);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(_path, lines, Encoding.Default);
        }

        /// <summary>
        /// Index of the key's line in the section, or -1. sectionEnd is the index after the
        /// section's last non-blank line, or -1 when the section is absent.
        /// </summary>
        private static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (t.StartsWith("[") && t.Contains("]"))
                {
                    inSection = string.Equals(t.Substring(1, t.IndexOf(']') - 1).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                        sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || t.Length == 0)
                    continue;
                sectionEnd = i + 1;
                int eq = t.IndexOf('=');
                if (eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
