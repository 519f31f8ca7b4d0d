/*
 * Loads lookup tables of countries, provinces, regions, states and populations from tab-separated
 * text files into the shared dictionaries in Globals, then hosts one docked child window per saved
 * instance and reports update status in the status bar. FormMDI_Load reads the files in a fixed
 * order so that region and population rows can be filtered against the country codes already
 * loaded, and then starts a background worker for the update check. When that worker completes,
 * its handler recreates child windows from the instances XML file. Each change to the set of
 * children, and closing the form, rewrites that file from the open children. A daily timer repeats
 * the log purge and the update check.
 */
using BLSoft;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls.UI.Docking;

namespace dummyReader
{
    public partial class FormMDI : Form
    {
        /// <summary>
        /// These names are relative, so File.ReadAllLines resolves them against the process's
        /// current working directory, not against Globals.dataDir.
        /// </summary>
        private const string FILE_REGIONS = "regions.txt";
        private const string FILE_POPULATION = "population.txt";
        private const string FILE_COUNTRY_CODES = "country codes.txt";
        private const string FILE_STATE_CODES = "state abbreviations.txt";
        private const string FILE_STATE_POPULATION = "state populations.txt";
        private const string FILE_PROVINCES = "provinces.txt";
        private Telerik.WinControls.UI.RadMenuItem radMenuItem1;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemNewInstance;
        private Telerik.WinControls.UI.Docking.RadDock radDock;
        private Telerik.WinControls.UI.Docking.DocumentContainer documentContainer1;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem2;
        private Telerik.WinControls.UI.RadMenuItem radMenuItem3;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemReportBug;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemContact;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemAbout;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemReadLog;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemClearLog;
        private Telerik.WinControls.UI.RadMenuSeparatorItem radMenuSeparatorItem1;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemExit;
        private BackgroundWorker bgWorkerLoading;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemDeleteInstance;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemCheckForUpdates;
        private Telerik.WinControls.UI.RadMenuSeparatorItem radMenuSeparatorItem2;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemReleaseNotes;
        private Telerik.WinControls.UI.RadMenuSeparatorItem radMenuSeparatorItem3;
        private System.Windows.Forms.Timer timerDaily;
        private System.ComponentModel.IContainer components;
        private Panel panelLoading;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private PictureBox pictureBoxLoading;
        private Telerik.WinControls.UI.RadMenu radMenu1;
        /// <summary>
        /// Written by bgWorkerLoading_DoWork on a worker thread and read by the completion handler
        /// on the UI thread. It starts as true, so no update is reported unless the check says
        /// otherwise.
        /// </summary>
        private bool m_upToDate = true;
        /// <summary>
        /// Left empty unless the check found the product out of date. Once the check has run, an
        /// empty value means the update service has no current version for this product.
        /// </summary>
        private string m_currentVersion = string.Empty;
        private Telerik.WinControls.UI.RadMenuItem radMenuItemOpenLogsDir;

        public FormMDI()
        {
            InitializeComponent();
        }

        private void FormMDI_Load(object sender, EventArgs e)
        {
            // Deletes logs older than 30 days before this launch is logged; timerDaily_Tick
            // repeats the same purge.
            BLSoft.ErrorLog.FlushOldLogs(System.DateTime.Now.AddDays(-30));

            ErrorLog.Log("Application Launched");

            this.radMenuItemAbout.Text = string.Format("About {0}...", Application.ProductName);

            // The designer gives this panel a size of 0x0. Enlarging it here lets it cover the
            // form while the worker runs, and the completion handler hides it.
            this.panelLoading.Size = new System.Drawing.Size(1000, 1000);

            // All six files share one try block. A missing or unreadable file stops that file and
            // every later one, logs an IO error, and leaves the dictionaries already filled in
            // place.
            try
            {
                // Each row holds a name, ISO2, ISO3 and a numeric code separated by tabs. Rows
                // with any other field count are skipped, and only the name is trimmed; for
                // example, "Canada\tCA\tCAN\t124" is stored under the key "Canada".
                string[] lines = File.ReadAllLines(FILE_COUNTRY_CODES, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 4)
                    {
                        string country = x[0].Trim();

                        // The first row for a country wins, and later rows with the same trimmed
                        // name are ignored.
                        if (!Globals.countryCodes.ContainsKey(country))
                        {
                            CountryCode cc = new CountryCode();

                            cc.ISO2 = x[1];
                            cc.ISO3 = x[2];
                            // If the number does not parse, TryParse sets code to 0 and the row is
                            // still added.
                            int.TryParse(x[3], out cc.code);

                            Globals.countryCodes.Add(country, cc);
                        }
                    }
                }

                // Province rows have four fields: the code, the English name, the French name and
                // the population. The trimmed code is the key and is also stored in the Province.
                lines = File.ReadAllLines(FILE_PROVINCES, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 4)
                    {
                        string code = x[0].Trim();

                        // The first line for a province wins and later duplicates are ignored.
                        if (!Globals.provinces.ContainsKey(code))
                        {
                            Province p = new Province();

                            p.code = code;
                            p.province = x[1];
                            p.provinceFrench = x[2];
                            int.TryParse(x[3], out p.population);

                            Globals.provinces.Add(p.code, p);
                        }
                    }
                }

                // Regions must load after country codes, because a row is kept only if its trimmed
                // country name is already a key in countryCodes.
                lines = File.ReadAllLines(FILE_REGIONS, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 2)
                    {
                        string country = x[0].Trim();
                        string region = x[1].Trim();

                        if (Globals.countryCodes.ContainsKey(country))
                        {
                            if (!Globals.regions.ContainsKey(country))
                            {
                                Globals.regions.Add(country, region);
                            }
                        }
                    }
                }

                // Country populations use the same filter. A population that does not parse is
                // stored as 0 rather than skipped.
                lines = File.ReadAllLines(FILE_POPULATION, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 2)
                    {
                        string country = x[0].Trim();
                        int population = 0;
                        int.TryParse(x[1], out population);

                        if (Globals.countryCodes.ContainsKey(country))
                        {
                            if (!Globals.countryPopulation.ContainsKey(country))
                            {
                                Globals.countryPopulation.Add(country, population);
                            }
                        }
                    }
                }

                // Unlike the country-based tables, state code rows are not checked against any
                // other table.
                lines = File.ReadAllLines(FILE_STATE_CODES, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 2)
                    {
                        string state = x[0].Trim();
                        string code = x[1].Trim();

                        if (!Globals.stateCodes.ContainsKey(state))
                        {
                            Globals.stateCodes.Add(state, code);
                        }
                    }
                }

                // State populations are keyed by the trimmed state name as it appears in this
                // file, and are not checked against stateCodes.
                lines = File.ReadAllLines(FILE_STATE_POPULATION, Encoding.Default);

                foreach (string line in lines)
                {
                    string[] x = line.Split('\t');

                    if (x.Length == 2)
                    {
                        string state = x[0].Trim();
                        int population = 0;
                        int.TryParse(x[1], out population);

                        if (!Globals.statePopulation.ContainsKey(state))
                        {
                            Globals.statePopulation.Add(state, population);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.IO, ex.Message ?? "");
            }

            // Starts the update check only after the tables are loaded. Its RunWorkerCompleted
            // handler runs back on the UI thread.
            this.bgWorkerLoading.RunWorkerAsync();
        }

        /// <summary>
        /// Rebuilds Globals.instances from the open children and overwrites the XML file. The
        /// foreach casts every MDI child to FormMain, so each child added to the dock must be a
        /// FormMain.
        /// </summary>
        private void SaveInstances()
        {
            // Clearing first means windows that have been closed drop out of the saved list.
            Globals.instances.Clear();

            foreach (FormMain form in this.radDock.MdiChildren)
            {
                Globals.instances.Add(form.GetInstance());
            }

            XmlHelper.Serialize(Globals.instances, Globals.instancesFile, true);
        }

        /// <summary>
        /// Opens the name dialog. When it returns OK, its Tag is cast to string, and a non-empty
        /// name gets a new shown child. The list is saved whatever the dialog result.
        /// </summary>
        private void radMenuItemNewInstance_Click(object sender, EventArgs e)
        {
            FormInstanceName form = new FormInstanceName();

            if (form.ShowDialog() == DialogResult.OK)
            {
                FormMain child = new FormMain();

                string name = (string)form.Tag;

                // With an empty name, the FormMain object is created but never shown or parented,
                // so it is not saved.
                if (name.Length > 0)
                {
                        child.InstanceName = name;       

                       // Setting MdiParent is what puts the child into the dock, because the
                       // designer sets AutoDetectMdiChildren on radDock.
                       child.MdiParent = this;
                       child.Show();                        
                }
            }

            SaveInstances();
        }

        private void radMenuItemDeleteInstance_Click(object sender, EventArgs e)
        {
            // Closes whichever dock window is active and then saves, so the file reflects the
            // children that remain.
            this.radDock.CloseWindow(this.radDock.ActiveWindow);

            SaveInstances();
        }

        private void FormMDI_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saves while the children are still open, before the exit flag is set and every dock
            // window is closed.
            SaveInstances();

            Globals.exit = true;

            this.radDock.CloseAllWindows();
        }

        private void radMenuItemReadLog_Click(object sender, EventArgs e)
        {
            ErrorLog.ShowCurrentLog();
        }

        private void radMenuItemClearLog_Click(object sender, EventArgs e)
        {
            ErrorLog.ClearCurrentLog();
        }

        private void radMenuItemContact_Click(object sender, EventArgs e)
        {
            BLSoft.Utilities.StartProcessContactUs();
        }

        private void radMenuItemReportBug_Click(object sender, EventArgs e)

        {
            BLSoft.Utilities.StartProcessSupport();
        }

        private void radMenuItemAbout_Click(object sender, EventArgs e)
        {
            BLSoft.Utilities.ShowAbout();
        }

        private void radMenuItemExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Restores children from the instances file, skipping names already in Globals.instances.
        /// If nothing was restored, it opens the new-instance dialog; it then hides the loading
        /// panel and shows the update result.
        /// </summary>
        private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bool created = false;

            if (File.Exists(Globals.instancesFile))
            {
                Instance[] list = XmlHelper.Deserialize<Instance[]>(Globals.instancesFile);

                foreach (Instance instance in list)
                {
                    bool alreadyExists = false;

                    // Linear search by name. Because each restored child is appended to
                    // Globals.instances at once, a file listing A, B, A yields only two windows.
                    foreach (Instance o in Globals.instances)
                    {
                        if (o.name == instance.name)
                        {
                            alreadyExists = true;
                            break;
                        }
                    }

                    if (!alreadyExists)
                    {
                        FormMain child = new FormMain();

                        child.Settings(instance);

                        child.MdiParent = this;
                        child.Show();
                        
                        Globals.instances.Add(child.GetInstance());

                        // Assumes the child just shown has become the active dock window, and
                        // names that window after the instance.
                        this.radDock.ActiveWindow.Name = instance.name;
                        created = true;
                    }
                }
            }

            if (!created)
            {
                // Reuses the menu handler, which ignores its sender and args, so null is passed
                // for both.
                radMenuItemNewInstance_Click(null, null);
            }
            else
            {
                // Activates the first dock window when at least one child was restored.
                this.radDock.ActiveWindow = this.radDock.DockWindows[0];
            }

            this.panelLoading.Visible = false;

            this.toolStripStatusLabel1.IsLink = false;
                        
            // The status text is chosen in this order: a worker error, then out of date with no
            // known current version, then out of date with a version, which makes a clickable
            // link, and finally up to date.
            if (e.Error != null)
            {
                this.toolStripStatusLabel1.Text = string.Format("Could not check for updates: {0}", e.Error.Message);
            }
            else if (!m_upToDate)
            {
                if (m_currentVersion.Length == 0)
                {
                    this.toolStripStatusLabel1.Text = string.Format("{0} is not in the Check For Updates database", Application.ProductName);
                }
                else
                {
                    // IsLink is the flag toolStripStatusLabel1_Click checks before it opens the
                    // installer URL.
                    this.toolStripStatusLabel1.IsLink = true;
                    this.toolStripStatusLabel1.Text = string.Format("An update is available for {0}", Application.ProductName);
                }
            }
            else
            {
                this.toolStripStatusLabel1.Text = string.Format("{0} is up-to-date", Application.ProductName);
            }
        }

        /// <summary>
        /// Runs on a worker thread and only sets the two fields, leaving the UI alone. The name
        /// passed to IsUpToDate has hyphens removed, while GetCurrentVersion receives it unchanged.
        /// </summary>
        private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            this.m_upToDate = CheckForUpdates.IsUpToDate(Application.ProductName.Replace("-", ""), Application.ProductVersion);

            if (!this.m_upToDate)
            {
                this.m_currentVersion = CheckForUpdates.GetCurrentVersion(Application.ProductName);
            }
        }

        /// <summary>
        /// Applies the same status rules as the completion handler, but runs synchronously on the
        /// UI thread and also shows the result in a message box. Exceptions from the check are not
        /// caught here.
        /// </summary>
        private void radMenuItemCheckForUpdates_Click(object sender, EventArgs e)
        {
            this.toolStripStatusLabel1.IsLink = false;

            if (!CheckForUpdates.IsUpToDate(Application.ProductName.Replace("-", ""), Application.ProductVersion))
            {
                if (CheckForUpdates.GetCurrentVersion(Application.ProductName).Length == 0)
                {
                    this.toolStripStatusLabel1.Text = string.Format("{0} is not in the Check For Updates database", Application.ProductName);
                }
                else
                {
                    this.toolStripStatusLabel1.IsLink = true;
                    this.toolStripStatusLabel1.Text = string.Format("An update is available for {0}", Application.ProductName);
                }
            }
            else
            {
                this.toolStripStatusLabel1.Text = string.Format("{0} is up-to-date", Application.ProductName);
            }

            MessageBox.Show(this.toolStripStatusLabel1.Text);
        }

        private void radMenuItemReleaseNotes_Click(object sender, EventArgs e)
        {
            // A null or empty URL shows a message instead of starting a process; otherwise the URL
            // is opened through the shell.
            string url = CheckForUpdates.GetReleaseNotesURL(Application.ProductName);

            if (url != null && url.Length > 0)
            {
                System.Diagnostics.Process.Start(url);
            }
            else
            {
                MessageBox.Show("Release notes are unavailable.");
            }
        }

        /// <summary>
        /// The designer sets the interval to 86400000 ms, which is 24 hours. Each tick purges old
        /// logs and repeats the update check on the UI thread without a message box.
        /// </summary>
        private void timerDaily_Tick(object sender, EventArgs e)
        {
            BLSoft.ErrorLog.FlushOldLogs(System.DateTime.Now.AddDays(-30));

            this.toolStripStatusLabel1.IsLink = false;

            if (!CheckForUpdates.IsUpToDate(Application.ProductName.Replace("-", ""), Application.ProductVersion))
            {
                if (CheckForUpdates.GetCurrentVersion(Application.ProductName).Length == 0)
                {
                    this.toolStripStatusLabel1.Text = string.Format("{0} is not in the Check For Updates database", Application.ProductName);
                }
                else
                {
                    this.toolStripStatusLabel1.IsLink = true;
                    this.toolStripStatusLabel1.Text = string.Format("An update is available for {0}", Application.ProductName);
                }
            }
            else
            {
                this.toolStripStatusLabel1.Text = string.Format("{0} is up-to-date", Application.ProductName);
            }
        }

        private void toolStripStatusLabel1_Click(object sender, EventArgs e)
        {
            // Clicks do nothing unless the last check marked the label as a link. An error from
            // fetching or opening the installer URL is shown to the user.
            if (this.toolStripStatusLabel1.IsLink)
            {
                try
                {
                    System.Diagnostics.Process.Start(CheckForUpdates.GetInstallerURL(Application.ProductName));
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format("Trouble downloading new build: {0}", ex.Message));
                }
            }
        }

        private void radMenuItemOpenLogsDir_Click(object sender, EventArgs e)
        {
            // Opens the logs folder under Globals.dataDir in Explorer.
            System.Diagnostics.Process.Start("explorer.exe", Globals.dataDir + "\\logs");
        }
    }
}
