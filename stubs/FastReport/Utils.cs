// Stand-in for the FastReport reporting library (not available): Res holds the texts of the designer and preview
// controls (built-in English, or "Name=Text" lines of a locale file), Config the shared DesignerSettings.
using System.Collections.Generic;
using System.IO;
using FastReport.Design;

namespace FastReport.Utils
{
    public enum UIStyle
    {
        Office2003
    }

    public static class Config
    {
        public static DesignerSettings DesignerSettings { get; } = new DesignerSettings();
    }

    public static class Res
    {
        static readonly Dictionary<string, string> english = new Dictionary<string, string>
        {
            { "ZoomIn", "Zoom in" },
            { "ZoomOut", "Zoom out" },
            { "Page", "Page {0} / {1}" },
            { "SaveChanges", "Save the changes to the report?" }
        };
        static Dictionary<string, string> texts = english;

        public static string LocaleFolder { get; set; }

        public static void LoadEnglishLocale()
        {
            texts = english;
        }

        /// <summary>A missing file or name keeps the English text.</summary>
        public static void LoadLocale(string fileName)
        {
            texts = new Dictionary<string, string>(english);
            if (!File.Exists(fileName)) return;
            foreach (var line in File.ReadAllLines(fileName))
            {
                int i = line.IndexOf('=');
                if (i > 0)
                    texts[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        internal static string Get(string name)
        {
            string text;
            return texts.TryGetValue(name, out text) ? text : name;
        }
    }
}
