// Stand-in for the maker's BLSoft library, which can't be had here: single instance start, the log
// files, the help actions, XML settings files and the update check, with only the members that
// dummyReader calls.
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace BLSoft
{
    public static class SingleApplication
    {
        /// <summary>
        /// Runs the main form unless another copy of the program already runs, which holds the lock
        /// on a file named after the product; a second start ends at once.
        /// </summary>
        public static void Run(Form form)
        {
            string file = Path.Combine(Path.GetTempPath(), String.Format("{0} {1}.lock", Application.CompanyName, Application.ProductName));
            using (FileStream lockFile = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    lockFile.Lock(0, 1);
                }
                catch (IOException)
                {
                    return;
                }
                Application.Run(form);
            }
        }
    }

    public enum ErrorLogType
    {
        Information,
        Error,
        IO
    }

    /// <summary>
    /// One log file a day in the "logs" folder of the shared data folder, the parent of
    /// Application.CommonAppDataPath.
    /// </summary>
    public static class ErrorLog
    {
        private static readonly object locker = new object();

        public static string LogsDirectory
        {
            get { return Path.Combine(Directory.GetParent(Application.CommonAppDataPath).FullName, "logs"); }
        }

        public static string CurrentLogFile
        {
            get { return Path.Combine(LogsDirectory, DateTime.Now.ToString("yyyy-MM-dd") + ".log"); }
        }

        public static void Log(string message)
        {
            Log(ErrorLogType.Information, message);
        }

        public static void Log(ErrorLogType type, string message)
        {
            lock (locker)
            {
                Directory.CreateDirectory(LogsDirectory);
                File.AppendAllText(CurrentLogFile, String.Format("{0}\t{1}\t{2}{3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), type, message, Environment.NewLine));
            }
        }

        public static void FlushOldLogs(DateTime olderThan)
        {
            lock (locker)
            {
                if (!Directory.Exists(LogsDirectory))
                {
                    return;
                }
                foreach (string file in Directory.GetFiles(LogsDirectory, "*.log"))
                {
                    if (File.GetLastWriteTime(file) < olderThan)
                    {
                        File.Delete(file);
                    }
                }
            }
        }

        public static void ShowCurrentLog()
        {
            string text = File.Exists(CurrentLogFile) ? File.ReadAllText(CurrentLogFile) : string.Empty;
            MessageBox.Show(text, "Today's Log");
        }

        public static void ClearCurrentLog()
        {
            lock (locker)
            {
                if (File.Exists(CurrentLogFile))
                {
                    File.WriteAllText(CurrentLogFile, string.Empty);
                }
            }
        }
    }

    public static class Utilities
    {
        // The stand-in's own addresses for the maker's contact and support pages.
        private const string URL_CONTACT = "https://harborline.example/contact";
        private const string URL_SUPPORT = "https://harborline.example/support";

        public static void StartProcessContactUs()
        {
            Open(URL_CONTACT);
        }

        public static void StartProcessSupport()
        {
            Open(URL_SUPPORT);
        }

        /// <summary>
        /// Opens the address with the system's default handler, or shows it where there is none.
        /// </summary>
        private static void Open(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Win32Exception)
            {
                MessageBox.Show(url);
            }
        }

        public static void ShowAbout()
        {
            MessageBox.Show(String.Format("{0}\nVersion {1}\n{2}", Application.ProductName, Application.ProductVersion, Application.CompanyName), String.Format("About {0}", Application.ProductName));
        }
    }

    public static class XmlHelper
    {
        public static void Serialize(object o, string file, bool overwrite)
        {
            if (!overwrite && File.Exists(file))
            {
                return;
            }
            XmlSerializer serializer = new XmlSerializer(o.GetType());
            using (StreamWriter writer = new StreamWriter(file))
            {
                serializer.Serialize(writer, o);
            }
        }

        public static T Deserialize<T>(string file)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamReader reader = new StreamReader(file))
            {
                return (T)serializer.Deserialize(reader);
            }
        }
    }

    /// <summary>
    /// Answers from an update list, one product a line: product, current version, release notes
    /// address and installer address, tab-separated. The list's address is the appSettings key
    /// CheckForUpdatesURL. A product missing from the list, or a list that can't be read, is not
    /// listed.
    /// </summary>
    public static class CheckForUpdates
    {
        private static string[] Find(string product)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    string list = client.DownloadString(ConfigurationManager.AppSettings["CheckForUpdatesURL"]);
                    foreach (string line in list.Split('\n'))
                    {
                        string[] x = line.TrimEnd('\r').Split('\t');
                        if (x.Length == 4 && x[0] == product)
                        {
                            return x;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static bool IsUpToDate(string product, string version)
        {
            string[] x = Find(product);
            Version current;
            Version running;
            return x != null && Version.TryParse(x[1], out current) && Version.TryParse(version, out running) && running >= current;
        }

        public static string GetCurrentVersion(string product)
        {
            string[] x = Find(product);
            return x == null ? string.Empty : x[1];
        }

        public static string GetReleaseNotesURL(string product)
        {
            string[] x = Find(product);
            return x == null ? string.Empty : x[2];
        }

        public static string GetInstallerURL(string product)
        {
            string[] x = Find(product);
            return x == null ? string.Empty : x[3];
        }
    }
}
