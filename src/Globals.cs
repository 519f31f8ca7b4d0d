/*
 * Holds the static state shared across the program: the lookup dictionaries that FormMDI_Load
 * fills once from text files, the list of instances with the path of the XML file they are saved
 * to, and a flag set when the main form closes. Instance, CountryCode and Province are plain field
 * classes that make up that state.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace dummyReader
{
    public class Globals
    {
        public static Dictionary<string, CountryCode> countryCodes = new Dictionary<string, CountryCode>();
        public static Dictionary<string, string> regions = new Dictionary<string, string>();
        public static Dictionary<string, int> countryPopulation = new Dictionary<string, int>();
        public static Dictionary<string, int> statePopulation = new Dictionary<string, int>();
        public static Dictionary<string, string> stateCodes = new Dictionary<string, string>();
        public static Dictionary<string, Province> provinces = new Dictionary<string, Province>();

        public static bool exit = false;

        /// <summary>
        /// CreateDirectory makes sure the common application data folder exists. Its parent folder
        /// becomes dataDir, which holds instances.xml and the logs folder.
        /// </summary>
        public static string dataDir = Directory.CreateDirectory(Application.CommonAppDataPath).Parent.FullName;

        public static string instancesFile = Globals.dataDir + "\\instances.xml";
        /// <summary>
        /// Rebuilt by SaveInstances and appended to during restore, where it also serves to detect
        /// repeated instance names.
        /// </summary>
        public static List<Instance> instances = new List<Instance>();
    }

    /// <summary>
    /// The settings of one child window, saved to and read from instancesFile. The name identifies
    /// the instance, and restore skips any name it has already seen.
    /// </summary>
    public class Instance
    {
        public string name = null;
        public bool updateCanada = false;
        public string MySQLServer = "localhost";
        public string MySQLUserid = "Updater";
        public string MySQLPassword = "<password>";
        public string DatabaseName = "superticker";
        public string MysQLPort = "3306";
        public int clockInterval = 5;
        public bool enabled = true;
        public bool updateUS = true;
        public bool updateWorld = true;
        public bool updateCountries = true;
        public string flowURL = "localhost/chameleon";
        public string contentGroup = "Global";
    }

    public class CountryCode
    {
        /// <summary>
        /// Set to 0 when the number in the country codes row does not parse.
        /// </summary>
        public int code = 0;
        public string ISO2 = string.Empty;
        public string ISO3 = string.Empty;
    }

    public class Province
    {
        /// <summary>
        /// Set to 0 when the population field in the province row does not parse.
        /// </summary>
        public int population = 0;
        public string province = string.Empty;
        public string provinceFrench = string.Empty;
        public string code = string.Empty;
    }
}
