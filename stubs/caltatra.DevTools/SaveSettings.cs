// Stand-in for the maker's caltatra.DevTools library, written from what src/ calls.
using System;
using System.IO;
using System.Xml.Serialization;

namespace caltatra.DevTools.Serializer.XML
{
    /// <summary>
    /// Saves and loads settings as XML in the application-data folder.
    /// </summary>
    public static class SaveSettings
    {
        /// <summary>
        /// Loads saved settings.
        /// </summary>
        /// <param name="_name">application name (folder)</param>
        /// <param name="_settings">set to the saved settings if they could be read</param>
        /// <returns>True if the saved settings were read.</returns>
        public static bool Load<T>(string _name, ref T _settings)
        {
            try
            {
                using (FileStream file = File.OpenRead(GetPath(_name, typeof(T))))
                {
                    _settings = (T)new XmlSerializer(typeof(T)).Deserialize(file);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Saves settings.
        /// </summary>
        /// <param name="_name">application name (folder)</param>
        /// <param name="_settings">settings to save</param>
        public static void Save<T>(string _name, T _settings)
        {
            string path = GetPath(_name, typeof(T));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream file = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(file, _settings);
            }
        }

        /// <summary>
        /// Gets the file: application-data folder/name/type name.xml
        /// </summary>
        private static string GetPath(string _name, Type _type)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify);
            return Path.Combine(folder, _name, _type.Name + ".xml");
        }
    }
}
