using System;
using System.IO;
using System.Xml.Serialization;

namespace talnenor
{
    /// <summary>
    /// The user's settings, loaded once from settings.xml in the user's application-data folder.
    /// A missing file gives the defaults.
    /// </summary>
    public class RSSettings
    {
        private static RSSettings m_Current = null;

        public string CurrentLanguage = "";
        public bool ShouldTray = true;
        public string Username = "";
        public string Password = "";
        public string ArchiveDirectory = "";
        public string HiddenDirectory = "";
        public bool ShouldShowResignUpForm = true;
        /// <summary>
        /// Address of the GalnoTra web service (RSService.php).
        /// </summary>
        public string ServiceUrl = "http://127.0.0.1:8080/webservice/rs_ms_sql/RSService.php";
        /// <summary>
        /// Minutes between two automatic scans.
        /// </summary>
        public double AutoScanInterval = 60;

        private static string FileName
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GalnoTra" + Path.DirectorySeparatorChar + "settings.xml"); }
        }

        public static RSSettings Current
        {
            get
            {
                if (m_Current == null)
                {
                    if (File.Exists(FileName))
                    {
                        using (FileStream fs = File.OpenRead(FileName))
                            m_Current = (RSSettings)new XmlSerializer(typeof(RSSettings)).Deserialize(fs);
                    }
                    else
                        m_Current = new RSSettings();
                }
                return m_Current;
            }
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            using (FileStream fs = File.Create(FileName))
                new XmlSerializer(typeof(RSSettings)).Serialize(fs, Current);
        }

        /// <summary>
        /// True once the user has logged in, so that a username and password are stored.
        /// </summary>
        public bool ValidateUserFree()
        {
            return Username != "" && Password != "";
        }
    }
}
