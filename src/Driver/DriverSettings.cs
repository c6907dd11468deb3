/*
 * Keeps string name/value pairs in memory, loaded once by the constructor from the file and
 * written back only when SaveSettingsToFile is called. The file lives under the ApplicationData
 * folder, then GC7890Driver, then the serial number, then the file name. Readers fall back to the
 * caller's default, setters and RemoveName change only the dictionary, and a save rewrites the
 * whole file from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Agilent.Analytical.GC7890
{
    /// <summary>
    /// Named values kept in an XML settings file, one file per instrument serial number, under the
    /// user's application-data folder. Values are read when created and written by
    /// SaveSettingsToFile.
    /// </summary>
    public class DriverSettings
    {
        /// <summary>
        /// Uses the default string comparer, so names are case-sensitive: "Frequency" and
        /// "frequency" are two settings.
        /// </summary>
        private readonly Dictionary<string, string> m_Values = new Dictionary<string, string>();

        public DriverSettings(string fileName, string serialNumber)
        {
            // A null serial number is replaced by an empty string rather than being passed to
            // Path.Combine.
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                                    "GC7890Driver", serialNumber ?? String.Empty, fileName);
            if (File.Exists(FilePath))
            {
                // When no file exists the dictionary starts empty. Repeated Setting elements with
                // the same Name overwrite each other, so the last one read wins.
                foreach (XElement setting in XDocument.Load(FilePath).Root.Elements("Setting"))
                {
                    m_Values[(string)setting.Attribute("Name")] = (string)setting.Attribute("Value");
                }
            }
        }

        /// <summary>Full path of the settings file.</summary>
        public string FilePath { get; private set; }

        public bool GetBoolean(string name, bool defaultValue)
        {
            string text;
            bool value;
            // Boolean.TryParse accepts "true" or "false" in any case with surrounding whitespace.
            // A missing name or any other text, including an empty string, gives defaultValue.
            if (m_Values.TryGetValue(name, out text) && Boolean.TryParse(text, out value))
                return value;
            return defaultValue;
        }

        public string GetString(string name, string defaultValue)
        {
            string text;
            // A stored empty string is returned as it is, so after SetValue(name, null) this gives
            // "" rather than defaultValue.
            return m_Values.TryGetValue(name, out text) ? text : defaultValue;
        }

        public void SetValue(string name, object value)
        {
            // Null is stored as an empty string. GetBoolean then falls back to its default,
            // because "" does not parse.
            m_Values[name] = (value == null) ? String.Empty : value.ToString();
        }

        public void RemoveName(string name)
        {
            // Removing a name that is not present does nothing.
            m_Values.Remove(name);
        }

        public void SaveSettingsToFile()
        {
            // The file is rebuilt from the dictionary alone, so names removed with RemoveName
            // disappear from it on the next save.
            XElement root = new XElement("Settings");
            foreach (KeyValuePair<string, string> pair in m_Values)
            {
                root.Add(new XElement("Setting", new XAttribute("Name", pair.Key), new XAttribute("Value", pair.Value)));
            }
            // Creates the per-serial folder on the first save. The call does nothing when the
            // folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            new XDocument(root).Save(FilePath);
        }
    }
}
