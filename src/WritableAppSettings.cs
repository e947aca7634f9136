/*
 * Keeps string settings in a static dictionary that is saved as XML under the common application
 * data folder. The static constructor loads the file once, on first use of the class. Each
 * SetAppSetting call updates the dictionary and rewrites the whole file, while GetAppSetting only
 * reads memory. Read and write errors are swallowed rather than thrown.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace torsalin
{
    public static class WritableAppSettings
    {
        public static SerializableDictionary<String, String> AppSettings;

        static WritableAppSettings()
        {
            AppSettings = new SerializableDictionary<String, String>();
            // ReadXMLFile returns an empty dictionary on any failure, so a missing file starts the
            // settings empty.
            AppSettings = ReadXMLFile();
        }

        public static void SetAppSetting(string settingName, string newValue)
        {
            if (AppSettings.ContainsKey(settingName))
            {
                AppSettings[settingName] = newValue;
            }
            else
            {
                AppSettings.Add(settingName, newValue);
            }

            // The Boolean from WriteAsXml is ignored, so the new value stays in memory even if
            // saving fails.
            WriteAsXml();
        }

        /// <summary>
        /// Returns the stored string as an object, or defaultValue unconverted when the key is
        /// absent.
        /// </summary>
        public static object GetAppSetting(string settingName, object defaultValue)
        {
            if (AppSettings.ContainsKey(settingName))
            {
                return AppSettings[settingName];
            }

            return defaultValue;
        }

        public static Boolean WriteAsXml()
        {
            //*** Write to the file as Xml
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(SerializableDictionary<String, String>));
                // StreamWriter does not create missing folders, so an absent TekApplications\OUI
                // folder makes this return false.
                using (StreamWriter sw = new StreamWriter(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\TekApplications\OUI\AppSettings.xml"))
                {
                    ser.Serialize(sw, AppSettings);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static SerializableDictionary<String, String> ReadXMLFile()
        {
            //Deserialize settings dictionary from file...
            try
            {
                XmlSerializer SerializerObj = new XmlSerializer(typeof(SerializableDictionary<String, String>));
                using (StreamReader reader = new StreamReader(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + @"\TekApplications\OUI\AppSettings.xml"))
                {
                    return (SerializableDictionary<String, String>)SerializerObj.Deserialize(reader);
                }
            }
            catch (Exception)
            {
                // Any error, such as a missing or malformed file, yields an empty dictionary.
                return new SerializableDictionary<String, String>(); 
            }
        }
    }
}
