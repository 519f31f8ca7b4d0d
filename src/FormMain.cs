/*
 * Downloads COVID-19 statistics from the configured JSON feeds for the world, countries, US states
 * and Canadian provinces, and writes them into the MySQL tables custom_topic, custom and
 * custom_tag, while the form shows status and controls for one reader instance. The datafeed timer
 * counts clockSeconds down; at zero a background worker builds a fresh connection, and ReadFeed
 * calls whichever Update methods are switched on. Each Update method parses its feed, resolves its
 * topic through SetTopicID, then updates or inserts one custom row per entity inside a
 * transaction. A second connection on the UI side tests the database, loads the content-group list
 * from sr_users_hub and backs the AgentStatus heartbeats. Errors from every stage land in the
 * shared errMsg field, and a non-empty value when the worker finishes marks the whole read as
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Drawing;
using System.Net.NetworkInformation;
using BLSoft;
using System.Data;
using Telerik.WinControls.UI;
using Newtonsoft.Json.Linq;
using ReaderUtils;
using System.Net;

namespace dummyReader
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Feed switches backing the locked properties below. Countries, US and Canada start
        /// switched on and world starts off (a bool field defaults to false), until Settings or the
        /// check boxes change them.
        /// </summary>
        private bool _updateCountries = true;
        private bool _updateUS = true;
        private bool _updateCanada = true;
        private bool _updateWorld;

        /// <summary>
        /// Maps each content-group name shown in the combo to its sr_users_hub ID. The "Global"
        /// entry maps to null, which SetTopicID turns into a search for topics with no hub.
        /// ToggleDBStatus rebuilds it.
        /// </summary>
        Dictionary<string, int?> contentGroups = new Dictionary<string, int?>();
        /// <summary>
        /// SQL fragment appended to the topic lookup in SetTopicID. It stays empty until
        /// comboBoxContentGroup_SelectedIndexChanged runs, so a read before then matches a topic by
        /// name alone, whatever its hub.
        /// </summary>
        string _hubClause = string.Empty;

        /// <summary>
        /// Name of the selected content group. ToggleDBStatus writes it back into the combo after
        /// reloading the hub list, so a saved choice survives a reconnect.
        /// </summary>
        string contentGroup = "Global";
        string instanceName = string.Empty;
        string originalInstanceName = string.Empty;

        /// <summary>
        /// Raised while FormMain_Load copies fields into controls, so the change handlers do not
        /// copy the same values back or reset the countdown.
        /// </summary>
        bool ignoreEvents = false;
        string _MySQLServer = "localhost";
        string _MySQLUserid = "Updater";
        string _MySQLPassword = "YOUR_DB_PASSWORD";
        string _DatabaseName = "superticker";
        string MySQLPort = "3306";
        string flowURL = "localhost/chameleon";
        /// <summary>
        /// Minutes between reads. It is multiplied by 60 to restart the countdown and is also
        /// passed to every HeartBeat call.
        /// </summary>
        int clockInterval = 15;
        /// <summary>
        /// Created in ToggleDBStatus only after a successful connection test; every HeartBeat call
        /// in the form is guarded by dbOK, so it is not touched before then.
        /// </summary>
        AgentStatus agentStatus;
        /// <summary>
        /// Hub ID of the selected content group; null means Global. SetTopicID uses it when it has
        /// to create a topic.
        /// </summary>
        int? hubID = null;
        /// <summary>
        /// Shared error channel between the worker thread and the UI. The tick handler clears it
        /// before a read, any failing step overwrites it, and the completion handler treats any
        /// non-empty text as a failed read.
        /// </summary>
        string errMsg = string.Empty;
        /// <summary>
        /// The starting 5 * 60 is replaced in FormMain_Load by clockInterval * 60 before the timer
        /// runs.
        /// </summary>
        int _clockSeconds = (5 * 60);


        /// <summary>
        /// Whether the reader is running. The datafeed timer and the Read Now button are enabled
        /// only while this and dbOK are both true.
        /// </summary>
        bool enabled = false;
        /// <summary>
        /// Result of the last connection test. It gates heartbeats and decides whether the retry
        /// timer runs.
        /// </summary>
        bool dbOK = false;
        /// <summary>
        /// Two connection and command pairs: dbConn and dbCommand belong to the feed worker, and
        /// the GUI pair serves connection tests, hub loading and source lookup, so the two threads
        /// do not share one connection.
        /// </summary>
        MySqlConnection dbConn;
        MySqlConnection dbConnGUI;
        MySqlCommand dbCommand;
        MySqlCommand dbCommandGUI;
        /// <summary>
        /// Source ID written into custom.sourceID on every insert. It is looked up in
        /// ToggleDBStatus and stays 0 when that lookup throws.
        /// </summary>
        int dataSourceID;
        /// <summary>
        /// Guards the settings that the worker thread reads while the UI thread may be writing
        /// them.
        /// </summary>
        private readonly object locker = new object();

        private System.ComponentModel.IContainer components;
        private GroupBox groupBox3;
        private TextBox textBoxMysqlDatabase;
        private Label label8;
        public TextBox textBoxMysqlPassword;
        public TextBox textBoxMysqlUserid;
        private TextBox textBoxMysqlServer;
        private Label label4;
        private Label label6;
        private Label label7;
        private Label label10;
        private PictureBox pictureBoxDBStatus;
        private System.Windows.Forms.Timer timerDatafeed;
        private NumericUpDown numericUpDownDatafeedInterval;
        private Label label16;
        private Label label15;
        private TextBox textBoxStatus;
        private TextBox textBoxClock;
        private BackgroundWorker bgWorkerDatafeed;
        private BackgroundWorker bgWorkerLoading;
        private GroupBox groupBox1;
        private System.Windows.Forms.ToolTip toolTip;
        private GroupBox groupBox5;
        private TextBox textBoxInstance;
        private Label label1;
        private RadPageView radPageViewMain;
        private RadPageViewPage radPageRun;
        private RadPageViewPage radPageSetup;
        private RadButton radButtonTestDBConnect;
        private RadButton radButtonReadNow;
        private RadButton radButtonPlayPause;
        private ImageList imageListControls;
        private ImageList imageListStatus;
        private RadGroupBox radGroupBox2;
        private RadGroupBox radGroupBox1;
        private RadButton radButtonGetDBInfo;
        private TextBox textBoxFlowURL;
        private Label label2;
        private ComboBox comboBoxContentGroup;
        private Label label3;
        private System.Windows.Forms.Timer timerTestDatabase;
        private BackgroundWorker bgWorkerTestDatabase;
        private RadPageViewPage radPageDatafeed;
        private RadCheckBox radCheckBoxUpdateWorld;
        private RadCheckBox radCheckBoxUpdateUSStates;
        private RadCheckBox radCheckBoxUpdateCountries;
        private RadCheckBox radCheckBoxUpdateCanada;

        /// <summary>
        /// Format used for the custom.lastModified value; for example, 5 March at 14:07:09 is
        /// written as "yyyy-MM-dd HH:mm:ss" in that order, with a 24-hour clock.
        /// </summary>
        private const string MYSQL_DATETIME_FORMAT = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Feed addresses are read from the application settings once, when the type is first used;
        /// a missing key gives a null address, and that feed's Update method fails inside its try
        /// block.
        /// </summary>
        private static readonly string URL_WORLD = ConfigurationManager.AppSettings["URL_WORLD"];
        private static readonly string URL_COUNTRIES = ConfigurationManager.AppSettings["URL_COUNTRIES"];
        private static readonly string URL_STATES = ConfigurationManager.AppSettings["URL_STATES"];
        private static readonly string URL_CANADA = ConfigurationManager.AppSettings["URL_CANADA"];
        /// <summary>
        /// Templates filled with the lowercase ISO2 code at {0}. The results are stored as the
        /// flag2 and flag3 tags when a country row is first created.
        /// </summary>
        private const string URL_FLAGS = @"https://www.countryflags.io/{0}/flat/64.png";
        private const string URL_FLAGS_SHINY = @"https://www.countryflags.io/{0}/shiny/64.png";
        /// <summary>
        /// Topic names, looked up in custom_topic together with hubClause. A name not found for the
        /// current hub is inserted by SetTopicID.
        /// </summary>
        private const string TOPIC_WORLD_TOTALS = "COVID-19 World Totals";
        private const string TOPIC_COUNTRY_TOTALS = "COVID-19 Country Totals";
        private const string TOPIC_US_TOTALS = "COVID-19 US Totals";
        private const string TOPIC_REGION_TOTALS = "COVID-19 Region Totals";
        private const string TOPIC_CANADA_TOTALS = "COVID-19 Canada Totals";

        /// <summary>
        /// Each of these properties takes the lock for a single read or write, so the worker sees a
        /// whole value, but two reads in a row are not taken as one step.
        /// </summary>
        private bool updateWorld
        {
            get { lock (locker) { return _updateWorld; } }
            set { lock (locker) { _updateWorld = value; } }
        }
        private bool updateCountries
        {
            get { lock (locker) { return _updateCountries; } }
            set { lock (locker) { _updateCountries = value; } }
        }

        private bool updateUS
        {
            get { lock (locker) { return _updateUS; } }
            set { lock (locker) { _updateUS = value; } }
        }

        private bool updateCanada
        {
            get { lock (locker) { return _updateCanada; } }
            set { lock (locker) { _updateCanada = value; } }
        }

        private string hubClause
        {
            get { lock (locker) { return _hubClause; } }
            set { lock (locker) { _hubClause = value; } }
        }

        private string MySQLServer
        {
            get { lock (locker) { return _MySQLServer; } }
            set { lock (locker) { _MySQLServer = value; } }
        }

        private string MySQLUserid
        {
            get { lock (locker) { return _MySQLUserid; } }
            set { lock (locker) { _MySQLUserid = value; } }
        }

        private string MySQLPassword
        {
            get { lock (locker) { return _MySQLPassword; } }
            set { lock (locker) { _MySQLPassword = value; } }
        }


        private string DatabaseName
        {
            get { lock (locker) { return _DatabaseName; } }
            set { lock (locker) { _DatabaseName = value; } }
        }

        /// <summary>
        /// Setting the count also redraws the clock as minutes:seconds; 905 shows "15:05" and 60
        /// shows "1:00". Because it writes to a control, it must be set from the UI thread.
        /// </summary>
        private int clockSeconds
        {
            get { return _clockSeconds; }
            set { _clockSeconds = value; textBoxClock.Text = String.Format("{0}:{1:00}" , _clockSeconds/60, _clockSeconds % 60); }
        }

        /// <summary>
        /// Builds the designer controls; no settings are applied here, so Settings can be called
        /// any time after construction.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
        }



        /// <summary>
        /// Copies the settings fields into the controls, creates the reusable command objects and
        /// starts the background connection test. Settings must run before this handler to show up
        /// in the controls.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            originalInstanceName = this.Text;
            ignoreEvents = true;
            // With the default 15-minute interval, this starts the countdown at 900 seconds and
            // shows "15:00".
            clockSeconds = clockInterval * 60;
            numericUpDownDatafeedInterval.Value = clockInterval;
            radCheckBoxUpdateCountries.Checked = updateCountries;
            radCheckBoxUpdateUSStates.Checked = updateUS;
            radCheckBoxUpdateCanada.Checked = updateCanada;
            radCheckBoxUpdateWorld.Checked = updateWorld;

            textBoxMysqlServer.Text = MySQLServer;
            textBoxMysqlDatabase.Text = DatabaseName;
            textBoxMysqlUserid.Text = MySQLUserid;
            textBoxMysqlPassword.Text = MySQLPassword;
            ignoreEvents = false;
            // These objects exist before any worker runs because DBInit and DBInitGUI set
            // properties on the existing commands and only replace the connections.
            dbConn = new MySqlConnection();
            dbCommand = new MySqlCommand();
            dbConnGUI = new MySqlConnection();
            dbCommandGUI = new MySqlCommand();
            textBoxFlowURL.Text = flowURL;
            // Opens the GUI connection away from the UI thread; bgWorkerLoading_RunWorkerCompleted
            // then reads the connection state to set the database status.
            bgWorkerLoading.RunWorkerAsync();
        }




        /// <summary>
        /// Sends a final heartbeat marked not OK, with interval 0, but only if the database was
        /// reachable, because agentStatus exists only after a successful test.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (dbOK)
            {
                agentStatus.HeartBeat(false, "Application Closed", 0);
            }
        }

    

        /// <summary>
        /// Snapshot of the current settings for saving. The interval, enabled flag and feed
        /// switches reflect the latest UI changes because the handlers write them straight into the
        /// fields.
        /// </summary>
        public Instance GetInstance()
        {
            return new Instance
            {
                name = instanceName,
                MySQLServer = MySQLServer,
                MySQLUserid = MySQLUserid,
                MySQLPassword = MySQLPassword,
                DatabaseName = DatabaseName,
                clockInterval = clockInterval,
                enabled = enabled,
                flowURL = flowURL,
                contentGroup = contentGroup,
                updateCountries = updateCountries,
                updateUS = updateUS,
                updateCanada = updateCanada,
                updateWorld = updateWorld
            };
        }


        /// <summary>
        /// Applies a saved instance to the fields. Apart from the instance name, it does not touch
        /// controls, timers or connections; FormMain_Load and the next connection test take it from
        /// there.
        /// </summary>
        public void Settings(Instance instance)
        {
            InstanceName = instance.name;
            MySQLServer = instance.MySQLServer;
            MySQLUserid = instance.MySQLUserid;
            MySQLPassword = instance.MySQLPassword;
            DatabaseName = instance.DatabaseName;
            clockInterval = instance.clockInterval;
            enabled = instance.enabled;
            flowURL = instance.flowURL;
            contentGroup = instance.contentGroup;
            updateCountries = instance.updateCountries;
            updateUS = instance.updateUS;
            updateCanada = instance.updateCanada;
            updateWorld = instance.updateWorld;
        }

        /// <summary>
        /// Write-only setter that puts the name into the text box, the window title and the field
        /// at once. The text box's TextChanged handler then sets the same name again.
        /// </summary>
        public string InstanceName { set { textBoxInstance.Text = this.Text = instanceName = value; } }



        /// <summary>
        /// Builds a new worker connection from the current locked settings, with a 30-second
        /// connect timeout, a 60-second command timeout and the utf8mb4 charset. The DoWork handler
        /// calls it before every read, so edited settings take effect on the next read.
        /// </summary>
        private void DBInit()
        {
            string connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4",
                                  MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
            dbConn = new MySqlConnection(connectionString);
            dbCommand.CommandType = CommandType.Text;
            dbCommand.Connection = dbConn;
        }


        /// <summary>
        /// Opens the worker connection unless it is already open. On failure the message goes into
        /// errMsg, so the completion handler reports the read as failed even though no Update
        /// method ran.
        /// </summary>
        private bool DBConnect()
        {
            try
            {
                if (dbConn.State != System.Data.ConnectionState.Open)
                {
                    dbConn.Open();
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: Error connecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Closes the worker connection. A failure is logged but not put into errMsg, so it does
        /// not turn a successful read into a failed one.
        /// </summary>
        public bool DBDisconnect()
        {
            try
            {
                dbConn.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: Error disconnecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same connection string as DBInit, but it replaces the GUI connection, so tests from the
        /// UI do not close the connection a running read is using.
        /// </summary>
        private void DBInitGUI()
        {
            string connectionString = string.Format("data source={0};user id={1};password={2};database={3};port={4};Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4",
                                  MySQLServer, MySQLUserid, MySQLPassword, DatabaseName, MySQLPort);
            dbConnGUI = new MySqlConnection(connectionString);
            dbCommandGUI.CommandType = CommandType.Text;
            dbCommandGUI.Connection = dbConnGUI;
        }


        /// <summary>
        /// Unlike DBConnect, this leaves errMsg alone; callers learn the outcome from the return
        /// value or from dbConnGUI.State.
        /// </summary>
        private bool DBConnectGUI()
        {
            try
            {
                if (dbConnGUI.State != System.Data.ConnectionState.Open)
                {
                    dbConnGUI.Open();
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: Error connecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }

        public bool DBDisconnectGUI()
        {
            try
            {
                dbConnGUI.Close();
            }
            catch (Exception ex)
            {
                ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: Error disconnecting to the database: {1}", instanceName, ex.Message));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Switches the reader on or off, changes the play/pause image and reports the new state in
        /// a heartbeat. Pausing stops the timer without resetting clockSeconds, so resuming
        /// continues the countdown from where it stopped.
        /// </summary>
        private void ToggleEnabledStatus(bool ok)
        {
            enabled = ok;
            if (ok)
            {
                radButtonPlayPause.ImageIndex = 3;
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, "Reader Active", clockInterval);
                }
            }
            else
            {
                radButtonPlayPause.ImageIndex = 0;
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, "Reader Inactive", clockInterval);
                }
            }
            // The timer and Read Now run only when the database is reachable and the reader is
            // enabled.
            timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && enabled;
        }

        /// <summary>
        /// Records the result of a connection test. On success, the GUI connection must still be
        /// open, because the source lookup and the hub query below run on it; both callers close it
        /// only after this method returns.
        /// </summary>
        private void ToggleDBStatus(bool ok)
        {
            dbOK = ok;
            if (ok)
            {
                int port = 3306;
                // The parsed port is passed to AgentStatus together with the current server,
                // database and credentials.
                Int32.TryParse(MySQLPort, out port);
                agentStatus = new AgentStatus(MySQLServer, port, DatabaseName, MySQLUserid, MySQLPassword);
                agentStatus.ModuleName = "Custom";
                pictureBoxDBStatus.Image = imageListStatus.Images[0];
                // heartbeat update
                if (enabled)
                {
                    agentStatus.HeartBeat(true, "Reader Active", clockInterval);
                }
                else
                {
                    agentStatus.HeartBeat(true, "Reader Inactive", clockInterval);
                }

                // Reset before the lookup so a failed lookup leaves 0 rather than the ID from an
                // earlier test.
                dataSourceID = 0;
                try
                {
                    SourceTracking st = new SourceTracking(dbConnGUI, "");
                    dataSourceID = st.GetSourceId("Sample Media", "SM", SourceTracking.SourceType.DynamicText, "https://samplemedia.example", null);
                }
                catch (Exception ex)
                {
                    ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: {1}", instanceName, ex.Message));
                }

                // The list is rebuilt from scratch with Global first, so a hub removed from
                // sr_users_hub disappears from the combo on the next successful test.
                comboBoxContentGroup.Items.Clear();
                contentGroups.Clear();
                comboBoxContentGroup.Items.Add("Global");
                contentGroups.Add("Global", null);
                // Runs on dbCommandGUI, so it needs the open GUI connection described above. An
                // exception here is not caught inside this method.
                dbCommandGUI.CommandText = "SELECT ID, hub_name FROM sr_users_hub";
                using (MySqlDataReader dr = dbCommandGUI.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        string hubName = dr.GetString(1);
                        // The first group of a name wins, so a hub named "Global" or repeating an
                        // earlier name is left out of the list.
                        if (!contentGroups.ContainsKey(hubName))
                        {
                            contentGroups.Add(hubName, dr.GetInt32(0));
                            comboBoxContentGroup.Items.Add(hubName);
                        }
                    }
                }
                // Restores the saved group; when the name matches an item, the combo selects it,
                // and comboBoxContentGroup_SelectedIndexChanged recomputes hubID and hubClause.
                comboBoxContentGroup.Text = contentGroup;
                // A saved name that is no longer a hub leaves no selection, so the form falls back
                // to Global.
                if (comboBoxContentGroup.SelectedIndex < 0)
                {
                    comboBoxContentGroup.Text = "Global";
                }

            }
            else
            {
                pictureBoxDBStatus.Image = imageListStatus.Images[1];
            }
            // The retry timer runs only while the database is down and stops after the first
            // successful test.
            timerTestDatabase.Enabled = (!dbOK);
            // The content group can be changed only while the database is reachable, because the
            // list comes from it.
            comboBoxContentGroup.Enabled = dbOK;
            timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && enabled;
        }

        /// <summary>
        /// Runs on the UI thread, so the form is blocked for up to the 30-second connect timeout
        /// while the wait cursor shows.
        /// </summary>
        private void buttonTestDBConnect_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            // Copies the text boxes again because the TextChanged handlers skip updates while
            // ignoreEvents is set.
            MySQLServer = textBoxMysqlServer.Text;
            DatabaseName = textBoxMysqlDatabase.Text;
            MySQLUserid = textBoxMysqlUserid.Text;
            MySQLPassword = textBoxMysqlPassword.Text;
            DBInitGUI();
            if (DBConnectGUI())
            {
                ToggleDBStatus(true);
                MessageBox.Show("Successful connection to database.");
                // Closed only after ToggleDBStatus has finished with the open connection.
                DBDisconnectGUI();
            }
            else
            {
                ToggleDBStatus(false);
                MessageBox.Show("Could not connect to database.");
            }
            this.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Counts clockSeconds down by one per tick; at zero it starts one read.
        /// </summary>
        private void timerDatafeed_Tick(object sender, EventArgs e)
        {
            clockSeconds--;
            if (clockSeconds == 0)
            {
                // The timer is stopped and both buttons are disabled so that no second read or
                // pause starts while the worker is busy; the completion handler turns them back
                // on.
                timerDatafeed.Stop();
                radButtonPlayPause.Enabled = radButtonReadNow.Enabled = false;
                errMsg = "Reading Feed";
                // The status box shows the start time and "Reading Feed".
                textBoxStatus.Text = String.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
                // Cleared after being shown, so only errors raised during this read reach the
                // completion handler.
                errMsg = string.Empty;
                bgWorkerDatafeed.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the UI thread after a read. It turns errMsg into a heartbeat and a status line,
        /// resets the countdown, and restarts the timer.
        /// </summary>
        private void backgroundWorkerDatafeed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Empty means no step reported an error. The success text replaces it and is shown in
            // the status box.
            if (errMsg.Length == 0)
            {
                errMsg = "Feed read successfully.";
                if (dbOK)
                {
                    agentStatus.HeartBeat(true, errMsg, clockInterval);
                }
            }
            else
            {
                if (dbOK)
                {
                    agentStatus.HeartBeat(false, errMsg, clockInterval);
                }
                ErrorLog.Log(ErrorLogType.Error, String.Format("{0}: {1}", instanceName, errMsg));
            }
            textBoxStatus.Text = String.Format("{0}  {1}", DateTime.Now.ToLongTimeString(), errMsg);
            // Restarts the countdown from the full interval whether the read succeeded or not; for
            // example, 15 minutes gives 900 seconds.
            clockSeconds = clockInterval * 60;

            // If dbOK was cleared by a failed manual test during the read, the timer and both
            // buttons stay off until a later successful test.
            if (dbOK && enabled)
            {
                timerDatafeed.Start();
                radButtonPlayPause.Enabled = radButtonReadNow.Enabled = true;
            }
        }

        /// <summary>
        /// A fresh connection is built from the current settings for each read. If it fails to
        /// open, no Update runs and DBConnect leaves the error in errMsg.
        /// </summary>
        private void backgroundWorkerDatafeed_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInit();

            if (DBConnect())
            {
                ReadFeed();
                DBDisconnect();
            }
        }

        /// <summary>
        /// Runs on the worker thread in the order countries, states, Canada, world. Each Update
        /// method catches its own errors, so a failure in one does not stop the next, and only the
        /// last error text reaches the status.
        /// </summary>
        private void ReadFeed()
        {
            if (updateCountries)
            {
                UpdateCountries();
            }
            if (updateUS)
            {
                UpdateStates();
            }
            if (updateCanada)
            {
                UpdateCanada();
            }
            if (updateWorld)
            {
                UpdateWorld();
            }
        }
        /// <summary>
        /// Reads a single JSON object of world totals and stores it as one custom row with
        /// datafeedChar 'world' under the world topic, updating only the tags whose text changed.
        /// </summary>
        private void UpdateWorld()
        {
            try
            {
                List<DTag> tagUpdates = new List<DTag>();
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL_WORLD);
                request.Method = "GET";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        // The whole body is read into memory before parsing.
                        string json = new StreamReader(stream).ReadToEnd();

                        JObject c = JObject.Parse(json);
                        int intVal = 0;
                        double doubleVal = 0;
                        Int64 bigVal = 0;
                        // A missing, null or non-numeric field leaves 0 in intVal, because
                        // TryParse writes 0 when it fails. This means a bad field never inherits
                        // the value parsed for the field before it.
                        Int32.TryParse((string)c["cases"], out intVal);
                        tagUpdates.Add(new DTag("confirmed", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["todayCases"], out intVal);
                        tagUpdates.Add(new DTag("newcases", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["deaths"], out intVal);
                        tagUpdates.Add(new DTag("deaths", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["todayDeaths"], out intVal);
                        tagUpdates.Add(new DTag("newdeaths", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["recovered"], out intVal);
                        tagUpdates.Add(new DTag("recovered", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["todayRecovered"], out intVal);
                        tagUpdates.Add(new DTag("newrecovered", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["active"], out intVal);
                        tagUpdates.Add(new DTag("activeCases", intVal.ToString(), "number"));
                        Int32.TryParse((string)c["critical"], out intVal);
                        tagUpdates.Add(new DTag("criticalCases", intVal.ToString(), "number"));
                        Double.TryParse((string)c["casesPerOneMillion"], out doubleVal);
                        tagUpdates.Add(new DTag("casesPerOneMillion", doubleVal.ToString(), "number"));
                        Double.TryParse((string)c["deathsPerOneMillion"], out doubleVal);
                        tagUpdates.Add(new DTag("deathsPerOneMillion", doubleVal.ToString(), "number"));
                        // tests and population use Int64 because they may exceed the range of an
                        // int.
                        Int64.TryParse((string)c["tests"], out bigVal);
                        tagUpdates.Add(new DTag("tests", bigVal.ToString(), "number"));
                        Double.TryParse((string)c["testsPerOneMillion"], out doubleVal);
                        tagUpdates.Add(new DTag("testsPerOneMillion", doubleVal.ToString(), "number"));
                        Int32.TryParse((string)c["affectedCountries"], out intVal);
                        tagUpdates.Add(new DTag("affectedCountries", intVal.ToString(), "number"));
                        Int64.TryParse((string)c["population"], out bigVal);
                        tagUpdates.Add(new DTag("population", bigVal.ToString(), "number"));
                    }
                }

                // Leaving this using block without reaching Commit, for example because of an
                // exception below, discards the writes made in the transaction.
                using (MySqlTransaction mtn = dbConn.BeginTransaction())
                {
                    // get topic id
                    Dictionary<string, int> customIDs;
                    string topic = TOPIC_WORLD_TOTALS;
                    Dictionary<int, Dictionary<string, string>> currentTags; // customID, TAG.key, TAG.value
                    // Unlike the other Update methods, this one resolves the topic after the
                    // transaction has started.
                    int topicID = SetTopicID(topic, out customIDs, out currentTags);
                    // An existing row means an update; otherwise a new custom row and its full tag
                    // set are inserted.
                    if (customIDs.Count > 0)
                    {
                        foreach (int customID in customIDs.Values)
                        {
                            // update date
                            dbCommand.CommandText = String.Format("UPDATE custom SET lastModified='{0}' WHERE ID={1}", DateTime.Now.ToString(MYSQL_DATETIME_FORMAT), customID);
                            dbCommand.ExecuteNonQuery();



                            // tags
                            foreach (DTag tag in tagUpdates)
                            {
                                // Tags are compared as stored strings. For example, a stored
                                // "1200" and a new "1200" cause no query, while "1200" against
                                // "1250" runs an UPDATE. A key that is not stored yet is inserted.
                                if (currentTags.ContainsKey(customID) && currentTags[customID].ContainsKey(tag.k))
                                {
                                    if (currentTags[customID][tag.k] != tag.v) // modification required
                                    {

                                        dbCommand.CommandText = String.Format("UPDATE custom_tag SET `value`='{0}' WHERE customID={1} AND `key`='{2}'",
                                            MySqlHelper.EscapeString(tag.v), customID, tag.k);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                                else // does not exist, add it 
                                {
                                    dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                        customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                            // The loop body runs for the first custom row of the topic only.
                            break; // we know there is only one record, so we can exit the ID loop
                        }
                    }
                    else // create the record
                    {
                        // add to CUSTOM
                        dbCommand.CommandText = String.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID) VALUES({0}, 1, 'world', {1})",
                            topicID, dataSourceID);
                        dbCommand.ExecuteNonQuery();
                        // The new row's ID is taken from the insert just executed and used as
                        // customID for its tags.
                        int customID = (int)dbCommand.LastInsertedId;
                        foreach (DTag tag in tagUpdates)
                        {
                            dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                            dbCommand.ExecuteNonQuery();
                        }
                    }
                    mtn.Commit();
                }
            }
            catch (Exception e)
            {
                // Any failure, from the download through to the commit, ends the world update with
                // the message in errMsg.
                errMsg = e.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateWorld(): " + e.Message);
            }
        }



        /// <summary>
        /// Downloads the per-country array, normalises names against Globals.countryCodes and sums
        /// regional totals. It then upserts one custom row per country keyed by name, deletes
        /// country rows missing from this read, and upserts one row per region, all in one
        /// transaction.
        /// </summary>
        private void UpdateCountries()
        {

            // JSON from feed
            List<Country> countries = new List<Country>();
            // keep track of Regional totals
            Dictionary<string, Region> regions = new Dictionary<string, Region>();

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL_COUNTRIES);
                request.Method = "GET";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        string json = new StreamReader(stream).ReadToEnd();

                        JArray a = JArray.Parse(json);
                        // Each entry has its own try block, so a bad entry is skipped and logged,
                        // but errMsg is set and the read is reported as failed.
                        foreach (JObject o in a)
                        {
                            // extract fields from object.
                            try
                            {
                                string countryName = (string)o["country"];
                                // These two feed entries are skipped before the name lookup.
                                if (countryName == "Diamond Princess") continue;
                                if (countryName == "MS Zaandam") continue;
                                // Maps feed spellings to the names used as keys in
                                // Globals.countryCodes, Globals.regions and
                                // Globals.countryPopulation.
                                switch (countryName) // fix up differences in name formats
                                {
                                    case "Ivory Coast":
                                        countryName = "Côte d'Ivoire";
                                        break;
                                    case "Holy See (Vatican City State)":
                                        countryName = "Holy See";
                                        break;
                                    case "UK":
                                        countryName = "United Kingdom";
                                        break;
                                    case "UAE":
                                        countryName = "United Arab Emirates";
                                        break;
                                    case "S. Korea":
                                        countryName = "South Korea";
                                        break;
                                    case "DRC":
                                        countryName = "DR Congo";
                                        break;
                                    case "Faeroe Islands":
                                        countryName = "Faroe Islands";
                                        break;
                                    case "St. Barth":
                                        countryName = "Saint Barthélemy";
                                        break;
                                    case "St. Vincent Grenadines":
                                        countryName = "Saint Vincent and the Grenadines";
                                        break;
                                    case "CAR":
                                        countryName = "Central African Republic";
                                        break;
                                    case "Congo":
                                        countryName = "Congo Republic";
                                        break;
                                    case "U.S. Virgin Islands":
                                        countryName = "US Virgin Islands";
                                        break;
                                    case "Saint Pierre Miquelon":
                                        countryName = "Saint Pierre and Miquelon";
                                        break;
                                    case "Bosnia":
                                        countryName = "Bosnia and Herzegovina";
                                        break;
                                    case "Falkland Islands (Malvinas)":
                                        countryName = "Falkland Islands";
                                        break;
                                    case "Turks and Caicos Islands":
                                        countryName = "Turks and Caicos";
                                        break;
                                    case "Swaziland":
                                        countryName = "Eswatini";
                                        break;
                                    case "Lao People's Democratic Republic":
                                        countryName = "Laos";
                                        break;
                                    case "Syrian Arab Republic":
                                        countryName = "Syria";
                                        break;
                                    case "Libyan Arab Jamahiriya":
                                        countryName = "Libya";
                                        break;
                                    case "Macedonia":
                                        countryName = "North Macedonia";
                                        break;
                                    case "Saint Helena":
                                        countryName = "Saint Helena, Ascension and Tristan da Cunha";
                                        break;


                                }
                                // A name still unknown after mapping is logged and skipped without
                                // setting errMsg, so it does not fail the read.
                                if (!Globals.countryCodes.ContainsKey(countryName))
                                {
                                    BLSoft.ErrorLog.Log($"{instanceName}: Country isn't in the table: {countryName}");
                                    continue;
                                }

                                Country c = new Country();
                                c.country = countryName;
                                c.ISO2 = Globals.countryCodes[countryName].ISO2;
                                c.ISO3 = Globals.countryCodes[countryName].ISO3;
                                c.code = Globals.countryCodes[countryName].code;
                                // Indexing throws if the name is in countryCodes but not in
                                // regions (the same holds for countryPopulation below); the
                                // per-entry catch then drops the country.
                                string region = Globals.regions[countryName];
                                c.region = region;
                                // A region entry is created the first time one of its countries
                                // appears, so only regions with at least one accepted country are
                                // written.
                                if (!regions.ContainsKey(region))
                                {
                                    regions.Add(region, new Region());
                                    regions[region].region = region;
                                }

                                // flag comes straight from the feed's countryInfo object; flag2
                                // and flag3 are built from the ISO2 code.
                                c.flag = (string)o["countryInfo"]["flag"];
                                c.flag2 = String.Format(URL_FLAGS, c.ISO2.ToLower());
                                c.flag3 = String.Format(URL_FLAGS_SHINY, c.ISO2.ToLower());
                                // The table population is the fallback. The feed value replaces
                                // it only when the feed field parses.
                                c.population = Globals.countryPopulation[countryName];
                                int population;
                                if (Int32.TryParse((string)o["population"], out population))
                                {
                                    c.population = population;
                                }
                                // As in UpdateWorld, a missing or unparsable field becomes 0. A
                                // tests value above the int range also fails to parse and becomes
                                // 0.
                                Int32.TryParse((string)o["cases"], out c.confirmed);
                                Int32.TryParse((string)o["todayCases"], out c.newcases);
                                Int32.TryParse((string)o["deaths"], out c.deaths);
                                Int32.TryParse((string)o["todayDeaths"], out c.newdeaths);
                                Int32.TryParse((string)o["recovered"], out c.recovered);
                                Int32.TryParse((string)o["todayRecovered"], out c.newrecovered);
                                Int32.TryParse((string)o["active"], out c.activeCases);
                                Int32.TryParse((string)o["critical"], out c.criticalCases);
                                Double.TryParse((string)o["casesPerOneMillion"], out c.casesPerOneMillion);
                                Double.TryParse((string)o["deathsPerOneMillion"], out c.deathsPerOneMillion);
                                Int32.TryParse((string)o["tests"], out c.tests);
                                Double.TryParse((string)o["testsPerOneMillion"], out c.testsPerOneMillion);

                                // Only these fields are summed per region; for example, two
                                // countries with 100 and 250 confirmed give a region total of 350.
                                // The per-million fields and tests of Region stay 0.
                                regions[region].confirmed += c.confirmed;
                                regions[region].newcases += c.newcases;
                                regions[region].deaths += c.deaths;
                                regions[region].newdeaths += c.newdeaths;
                                regions[region].recovered += c.recovered;
                                regions[region].newrecovered += c.newrecovered;
                                regions[region].population += c.population;
                                regions[region].activeCases += c.activeCases;
                                regions[region].criticalCases += c.criticalCases;

                                countries.Add(c);
                            }
                            catch (Exception e)
                            {
                                errMsg = e.Message;
                                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCountries(): " + e.Message);
                            }
                        }
                    }
                }
                // get Ids from CUSTOM table
                // start a mysql transaction
                Dictionary<string, int> customIDs;
                string topic = TOPIC_COUNTRY_TOTALS;
                Dictionary<int, Dictionary<string, string>> currentTags; // customID, TAG.key, TAG.value
                // Here the topic is resolved before the transaction starts. If it cannot be found
                // or created, topicID is 0 and customIDs is empty.
                int topicID = SetTopicID(topic, out customIDs, out currentTags);
                using (MySqlTransaction mtn = dbConn.BeginTransaction())
                {
                    foreach (Country c in countries)
                    {
                        // The tag list is built fresh for each country; the flag URL is refreshed
                        // on every read.
                        List<DTag> tagUpdates = new List<DTag>();
                        tagUpdates.Add(new DTag("country", c.country, "text"));
                        tagUpdates.Add(new DTag("confirmed", c.confirmed.ToString(), "number"));
                        tagUpdates.Add(new DTag("newcases", c.newcases.ToString(), "number"));
                        tagUpdates.Add(new DTag("deaths", c.deaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("newdeaths", c.newdeaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("recovered", c.recovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("newrecovered", c.newrecovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("activeCases", c.activeCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("criticalCases", c.criticalCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("flag", c.flag, "text"));
                        tagUpdates.Add(new DTag("casesPerOneMillion", c.casesPerOneMillion.ToString(), "number"));
                        tagUpdates.Add(new DTag("deathsPerOneMillion", c.deathsPerOneMillion.ToString(), "number"));
                        tagUpdates.Add(new DTag("tests", c.tests.ToString(), "number"));
                        tagUpdates.Add(new DTag("testsPerOneMillion", c.testsPerOneMillion.ToString(), "number"));
                        tagUpdates.Add(new DTag("population", c.population.ToString(), "number"));
                        try
                        {
                            // customIDs is keyed by datafeedChar, which holds the country name for
                            // these rows.
                            if (customIDs.ContainsKey(c.country))
                            {
                                int customID = 0;
                                if (customIDs.TryGetValue(c.country, out customID))
                                {
                                    // update priority and date
                                    dbCommand.CommandText = String.Format("UPDATE custom SET priority={0}, lastModified='{1}' WHERE ID={2}", c.confirmed, DateTime.Now.ToString(MYSQL_DATETIME_FORMAT), customID);
                                    // priority is set to the confirmed count on every read.
                                    dbCommand.ExecuteNonQuery();
                                   
                                    // tags (ignore country field)
                                    foreach (DTag tag in tagUpdates)
                                    {
                                        // The country name is skipped because it is the row's key
                                        // and cannot differ here.
                                        if (tag.k == "country") continue;
                                        if (currentTags.ContainsKey(customID) && currentTags[customID].ContainsKey(tag.k))
                                        {
                                            if (currentTags[customID][tag.k] != tag.v) // modification required
                                            {

                                                dbCommand.CommandText = String.Format("UPDATE custom_tag SET `value`='{0}' WHERE customID={1} AND `key`='{2}'",
                                                    MySqlHelper.EscapeString(tag.v), customID, tag.k);
                                                dbCommand.ExecuteNonQuery();
                                            }
                                        }
                                        else // does not exist, add it 
                                        {
                                            dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                                customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                            dbCommand.ExecuteNonQuery();
                                        }
                                    }
                                    // Removing the entry marks the country as seen in this read;
                                    // whatever remains after the loop is deleted below.
                                    customIDs.Remove(c.country);
                                }
                            }
                            else // create the record
                            {

                                // add to CUSTOM
                                dbCommand.CommandText = String.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID, priority) VALUES({0}, 1, '{1}', {2}, {3})",
                                    topicID, MySqlHelper.EscapeString(c.country), dataSourceID, c.confirmed);
                                dbCommand.ExecuteNonQuery();
                                int customID = (int)dbCommand.LastInsertedId;
                                // These identity tags are added only when a row is first created;
                                // the update path does not include them, so they are not rewritten
                                // later.
                                tagUpdates.Add(new DTag("iso2", c.ISO2, "text"));
                                tagUpdates.Add(new DTag("iso3", c.ISO3, "text"));
                                tagUpdates.Add(new DTag("code", c.code.ToString(), "number"));
                                tagUpdates.Add(new DTag("flag2", c.flag2, "text"));
                                tagUpdates.Add(new DTag("flag3", c.flag3, "text"));
                                tagUpdates.Add(new DTag("region", c.region, "text"));
                                foreach (DTag tag in tagUpdates)
                                {
                                    dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                        customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            errMsg = e.Message;
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCountries(): " + e.Message);
                        }
                    }

                    // purge left-over values
                    foreach (int customID in customIDs.Values)
                    {
                        // Deletes custom rows for countries not accepted in this read, including
                        // countries dropped by a parse error, because their entries were never
                        // removed from customIDs.
                        dbCommand.CommandText = String.Format("DELETE FROM custom WHERE ID={0}", customID);
                        dbCommand.ExecuteNonQuery();
                    }

                    // now handle the regions
                    customIDs.Clear();
                    topic = TOPIC_REGION_TOTALS;
                    // SetTopicID returns a new dictionary through the out parameter, keyed by
                    // region name.
                    topicID = SetTopicID(topic, out customIDs, out currentTags);

                    // Unlike countries, region rows are not removed from customIDs and are never
                    // deleted.
                    foreach (Region r in regions.Values)
                    {

                        List<DTag> tagUpdates = new List<DTag>();
                        tagUpdates.Add(new DTag("region", r.region, "text"));
                        tagUpdates.Add(new DTag("confirmed", r.confirmed.ToString(), "number"));
                        tagUpdates.Add(new DTag("newcases", r.newcases.ToString(), "number"));
                        tagUpdates.Add(new DTag("deaths", r.deaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("newdeaths", r.newdeaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("recovered", r.recovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("newrecovered", r.newrecovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("activeCases", r.activeCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("criticalCases", r.criticalCases.ToString(), "number"));
                        // Region population is summed as a double, so its text form may differ
                        // from an integer's; for example, a total of 5000000 prints as "5000000".
                        tagUpdates.Add(new DTag("population", r.population.ToString(), "number"));

                        if (customIDs.ContainsKey(r.region))
                        {
                            int customID = 0;
                            if (customIDs.TryGetValue(r.region, out customID))
                            {
                                // update priority and date
                                dbCommand.CommandText = String.Format("UPDATE custom SET priority={0}, lastModified='{1}' WHERE ID={2}", r.confirmed, DateTime.Now.ToString(MYSQL_DATETIME_FORMAT), customID);
                                dbCommand.ExecuteNonQuery();

                                // tags (ignore region field)
                                foreach (DTag tag in tagUpdates)
                                {
                                    // The region name is skipped because it is the row's key.
                                    if (tag.k == "region") continue;
                                    if (currentTags.ContainsKey(customID) && currentTags[customID].ContainsKey(tag.k))
                                    {
                                        if (currentTags[customID][tag.k] != tag.v) // modification required
                                        {

                                            dbCommand.CommandText = String.Format("UPDATE custom_tag SET `value`='{0}' WHERE customID={1} AND `key`='{2}'",
                                                MySqlHelper.EscapeString(tag.v), customID, tag.k);
                                            dbCommand.ExecuteNonQuery();
                                        }
                                    }
                                    else // does not exist, add it 
                                    {
                                        dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                            customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                        dbCommand.ExecuteNonQuery();
                                    }
                                }
                            }
                        }
                        else // create the record
                        {

                            // add to CUSTOM
                            dbCommand.CommandText = String.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID, priority) VALUES({0}, 1, '{1}', {2}, {3})",
                                topicID, r.region, dataSourceID, r.confirmed);
                            dbCommand.ExecuteNonQuery();
                            int customID = (int)dbCommand.LastInsertedId;
                            foreach (DTag tag in tagUpdates)
                            {
                                dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                    customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                dbCommand.ExecuteNonQuery();
                            }
                        }
 
                    }
                    // One commit covers countries, purges and regions. An exception outside the
                    // per-country try, such as in the purge or the region loop, skips the commit
                    // and discards every write of this read.
                    mtn.Commit();
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCountries(): " + e.Message);
            }





        }






        /// <summary>
        /// Downloads the US state array and upserts one custom row per state under the US topic,
        /// keyed by the state's ANSI code. States missing from the feed are left in place.
        /// </summary>
        private void UpdateStates()
        {

            // JSON from feed
            List<State> states = new List<State>();

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL_STATES);
                request.Method = "GET";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        string json = new StreamReader(stream).ReadToEnd();

                        JArray a = JArray.Parse(json);
                        foreach (JObject o in a)
                        {
                            // extract fields from object.
                            try
                            {
                                string stateName = (string)o["state"];
                                // The feed's capitalisation differs from the key in
                                // Globals.stateCodes, so it is rewritten before the lookup.
                                if (stateName == "District Of Columbia")
                                {
                                    stateName = "District of Columbia";
                                }
                                // Entries not in Globals.stateCodes are skipped silently, with no
                                // log and no errMsg.
                                if (!Globals.stateCodes.ContainsKey(stateName))
                                {
                                    continue;
                                }

                                State s = new State();
                                s.state = stateName;
                                s.ANSI = Globals.stateCodes[stateName];
                                s.population = Globals.statePopulation[s.state];

                                // These fields are cast directly rather than parsed, so a null, a
                                // missing field or a value outside the int range throws, and the
                                // catch drops the state and sets errMsg.
                                s.confirmed = (int)o["cases"];
                                s.newcases = (int)o["todayCases"];
                                s.deaths = (int)o["deaths"];
                                s.newdeaths = (int)o["todayDeaths"];
                                s.activeCases = (int)o["active"];
                                // Derived as confirmed minus deaths minus active; for example,
                                // 1000 - 20 - 900 = 80. A negative result is clamped to 0 on the
                                // next line.
                                s.recovered = s.confirmed - s.deaths - s.activeCases; // because it's not in the feed anymore
                                if (s.recovered < 0) s.recovered = 0;
                                s.tests = (int)o["tests"];
                                s.testsPerOneMillion = (double)o["testsPerOneMillion"];
                                states.Add(s);
                            }
                            catch (Exception e)
                            {
                                errMsg = e.Message;
                                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateStates(): " + e.Message);
                            }
                        }
                    }
                }
                // get Ids from CUSTOM table
                // start a mysql transaction
                Dictionary<string, int> customIDs;
                string topic = TOPIC_US_TOTALS;
                Dictionary<int, Dictionary<string, string>> currentTags; // customID, TAG.key, TAG.value
                int topicID = SetTopicID(topic, out customIDs, out currentTags);
                using (MySqlTransaction mtn = dbConn.BeginTransaction())
                {
                    foreach (State s in states)
                    {
                        List<DTag> tagUpdates = new List<DTag>();
                        tagUpdates.Add(new DTag("state", s.state, "text"));
                        tagUpdates.Add(new DTag("confirmed", s.confirmed.ToString(), "number"));
                        tagUpdates.Add(new DTag("newcases", s.newcases.ToString(), "number"));
                        tagUpdates.Add(new DTag("deaths", s.deaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("newdeaths", s.newdeaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("recovered", s.recovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("activeCases", s.activeCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("population", s.population.ToString(), "number"));
                        // The state name and ANSI tags are written only on insert, because the
                        // update loop below skips those keys.
                        tagUpdates.Add(new DTag("ANSI", s.ANSI, "text"));
                        tagUpdates.Add(new DTag("tests", s.tests.ToString(), "number"));
                        tagUpdates.Add(new DTag("testsPerOneMillion", s.testsPerOneMillion.ToString(), "number"));
                        try
                        {
                            // customIDs is keyed by datafeedChar, which holds the ANSI code for
                            // these rows.
                            if (customIDs.ContainsKey(s.ANSI))
                            {
                                int customID = 0;
                                if (customIDs.TryGetValue(s.ANSI, out customID))
                                {
                                    // update priority and date
                                    dbCommand.CommandText = String.Format("UPDATE custom SET priority={0}, lastModified='{1}' WHERE ID={2}", s.confirmed, DateTime.Now.ToString(MYSQL_DATETIME_FORMAT), customID);
                                    dbCommand.ExecuteNonQuery();

                                    // tags (ignore state and ANSI fields)
                                    foreach (DTag tag in tagUpdates)
                                    {
                                        if (tag.k == "state" || tag.k == "ANSI") continue;
                                        if (currentTags.ContainsKey(customID) && currentTags[customID].ContainsKey(tag.k))
                                        {
                                            if (currentTags[customID][tag.k] != tag.v) // modification required
                                            {

                                                dbCommand.CommandText = String.Format("UPDATE custom_tag SET `value`='{0}' WHERE customID={1} AND `key`='{2}'",
                                                    MySqlHelper.EscapeString(tag.v), customID, tag.k);
                                                dbCommand.ExecuteNonQuery();
                                            }
                                        }
                                        else // does not exist, add it 
                                        {
                                            dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                                customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                            dbCommand.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                            else // create the record
                            {

                                // add to CUSTOM
                                dbCommand.CommandText = String.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID, priority) VALUES({0}, 1, '{1}', {2}, {3})",
                                    topicID, s.ANSI, dataSourceID, s.confirmed);
                                dbCommand.ExecuteNonQuery();
                                int customID = (int)dbCommand.LastInsertedId;
                                foreach (DTag tag in tagUpdates)
                                {
                                    dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                        customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            errMsg = e.Message;
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateStates(): " + e.Message);
                        }
                    }
                    // States that were skipped or failed still commit together with the rest; only
                    // an exception outside the per-state try block prevents the commit.
                    mtn.Commit();
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateStates(): " + e.Message);
            }
        }



        /// <summary>
        /// Downloads the Canadian data, whose records sit in the "data" array of the top-level
        /// object, and upserts one custom row per province keyed by province code, adding names and
        /// population from Globals.provinces.
        /// </summary>
        private void UpdateCanada()
        {
            // JSON from feed
            List<Province> provinces = new List<Province>();

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(URL_CANADA);
                request.Method = "GET";

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    using (Stream stream = response.GetResponseStream())
                    {
                        string json = new StreamReader(stream).ReadToEnd();
                        JObject data = JObject.Parse(json);

                        JArray a = (JArray)data["data"];
                        foreach (JObject o in a)
                        {
                            // extract fields from object.
                            try
                            {
                                string code = (string)o["province"];
                                // Province codes not in Globals.provinces are skipped silently.
                                if (!Globals.provinces.ContainsKey(code))
                                {
                                    continue;
                                }

                                Province province = new Province();
                                province.code = code;
                                province.province = Globals.provinces[code].province;
                                province.provinceFrench = Globals.provinces[code].provinceFrench;
                                province.population = Globals.provinces[code].population;
                                province.confirmed = (int)o["total_cases"];
                                // A null change field is stored as 0. The total fields are cast
                                // directly, so a null in any of them throws and drops the province.
                                province.newcases = (o["change_cases"].Type == JTokenType.Null) ? 0 : (int)o["change_cases"];
                                province.deaths = (int)o["total_fatalities"];
                                province.newdeaths = (o["change_fatalities"].Type == JTokenType.Null) ? 0 : (int)o["change_fatalities"];
                                province.recovered = (int)o["total_recoveries"];
                                province.newrecovered = (o["change_recoveries"].Type == JTokenType.Null) ? 0 : (int)o["change_recoveries"];
                                // Derived and not clamped, so it can be negative; for example, 500
                                // cases, 10 fatalities and 400 recoveries give 90 active.
                                province.activeCases = province.confirmed - province.deaths - province.recovered;
                                province.tests = (int)o["total_tests"];
                                province.newtests = (o["change_tests"].Type == JTokenType.Null) ? 0 : (int)o["change_tests"];
                                province.vaccinations = (int)o["total_vaccinations"];
                                province.vaccinationsDistributed = (int)o["total_vaccines_distributed"];
                                province.fullyVaccinated = (int)o["total_vaccinated"];
                                // Total vaccinations minus fully vaccinated; for example, 1,000
                                // doses with 400 fully vaccinated gives 600.
                                province.vaccinated = province.vaccinations - province.fullyVaccinated;
                                province.newVaccinations = (o["change_vaccinations"].Type == JTokenType.Null) ? 0 : (int)o["change_vaccinations"];
                                province.newVaccinationsDistributed = (o["change_vaccines_distributed"].Type == JTokenType.Null) ? 0 : (int)o["change_vaccines_distributed"];
                                province.hospitalizations = (int)o["total_hospitalizations"];
                                province.changeHospitalizations = (o["change_hospitalizations"].Type == JTokenType.Null) ? 0 : (int)o["change_hospitalizations"];
                                province.hospitalizations = (int)o["total_hospitalizations"];
                                province.changeHospitalizations = (o["change_hospitalizations"].Type == JTokenType.Null) ? 0 : (int)o["change_hospitalizations"];
                                province.criticalCases = (int)o["total_criticals"];
                                province.changeCriticalCases = (o["change_criticals"].Type == JTokenType.Null) ? 0 : (int)o["change_criticals"];
                                province.newBoosters1 = (o["change_boosters_1"].Type == JTokenType.Null) ? 0 : (int)o["change_boosters_1"];
                                province.boosters1 = (int)o["total_boosters_1"];
                                provinces.Add(province);
                            }
                            catch (Exception e)
                            {
                                errMsg = e.Message;
                                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCanada(): " + e.Message);
                            }
                        }
                    }
                }
                // get Ids from CUSTOM table
                // start a mysql transaction
                Dictionary<string, int> customIDs;
                string topic = TOPIC_CANADA_TOTALS;
                Dictionary<int, Dictionary<string, string>> currentTags; // customID, TAG.key, TAG.value
                int topicID = SetTopicID(topic, out customIDs, out currentTags);
                using (MySqlTransaction mtn = dbConn.BeginTransaction())
                {
                    foreach (Province p in provinces)
                    {
                        List<DTag> tagUpdates = new List<DTag>();
                        tagUpdates.Add(new DTag("code", p.code, "text"));
                        tagUpdates.Add(new DTag("province", p.province, "text"));
                        tagUpdates.Add(new DTag("provinceFrench", p.provinceFrench, "text"));
                        tagUpdates.Add(new DTag("confirmed", p.confirmed.ToString(), "number"));
                        // Key spellings here differ in case from the other feeds (newCases against
                        // newcases), and tag keys are compared case-sensitively, so the two sets
                        // are separate keys.
                        tagUpdates.Add(new DTag("newCases", p.newcases.ToString(), "number"));
                        tagUpdates.Add(new DTag("deaths", p.deaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("newDeaths", p.newdeaths.ToString(), "number"));
                        tagUpdates.Add(new DTag("recovered", p.recovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("newrecovered", p.newrecovered.ToString(), "number"));
                        tagUpdates.Add(new DTag("activeCases", p.activeCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("tests", p.tests.ToString(), "number"));
                        tagUpdates.Add(new DTag("newTests", p.newtests.ToString(), "number"));
                        tagUpdates.Add(new DTag("population", p.population.ToString(), "number"));
                        tagUpdates.Add(new DTag("vaccinations", p.vaccinations.ToString(), "number"));
                        tagUpdates.Add(new DTag("vaccinationsDistributed", p.vaccinationsDistributed.ToString(), "number"));
                        tagUpdates.Add(new DTag("fullyVaccinated", p.fullyVaccinated.ToString(), "number"));
                        tagUpdates.Add(new DTag("vaccinated", p.vaccinated.ToString(), "number"));
                        tagUpdates.Add(new DTag("newVaccinations", p.newVaccinations.ToString(), "number"));
                        tagUpdates.Add(new DTag("newVaccinationsDistributed", p.newVaccinationsDistributed.ToString(), "number"));
                        tagUpdates.Add(new DTag("hospitalizations", p.hospitalizations.ToString(), "number"));
                        tagUpdates.Add(new DTag("changeHospitalizations", p.changeHospitalizations.ToString(), "number"));
                        tagUpdates.Add(new DTag("criticalCases", p.criticalCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("changeCriticalCases", p.changeCriticalCases.ToString(), "number"));
                        tagUpdates.Add(new DTag("newBoosters1", p.newBoosters1.ToString(), "number"));
                        tagUpdates.Add(new DTag("boosters1", p.boosters1.ToString(), "number"));
                        try
                        {
                            // customIDs is keyed by datafeedChar, which holds the province code
                            // for these rows.
                            if (customIDs.ContainsKey(p.code))
                            {
                                int customID = 0;
                                if (customIDs.TryGetValue(p.code, out customID))
                                {
                                    // update priority and date
                                    dbCommand.CommandText = String.Format("UPDATE custom SET priority={0}, lastModified='{1}' WHERE ID={2}", p.confirmed, DateTime.Now.ToString(MYSQL_DATETIME_FORMAT), customID);
                                    dbCommand.ExecuteNonQuery();

                                    // tags (ignore state and ANSI fields)
                                    foreach (DTag tag in tagUpdates)
                                    {
                                        // None of this method's keys is "state" or "ANSI", so
                                        // every tag, including code and both names, goes through
                                        // the comparison below.
                                        if (tag.k == "state" || tag.k == "ANSI") continue;
                                        if (currentTags.ContainsKey(customID) && currentTags[customID].ContainsKey(tag.k))
                                        {
                                            if (currentTags[customID][tag.k] != tag.v) // modification required
                                            {

                                                dbCommand.CommandText = String.Format("UPDATE custom_tag SET `value`='{0}' WHERE customID={1} AND `key`='{2}'",
                                                    MySqlHelper.EscapeString(tag.v), customID, tag.k);
                                                dbCommand.ExecuteNonQuery();
                                            }
                                        }
                                        else // does not exist, add it 
                                        {
                                            dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                                customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                            dbCommand.ExecuteNonQuery();
                                        }
                                    }
                                }
                            }
                            else // create the record
                            {

                                // add to CUSTOM
                                dbCommand.CommandText = String.Format("INSERT INTO custom (topicID, output, datafeedChar, sourceID, priority) VALUES({0}, 1, '{1}', {2}, {3})",
                                    topicID, p.code, dataSourceID, p.confirmed);
                                dbCommand.ExecuteNonQuery();
                                int customID = (int)dbCommand.LastInsertedId;
                                foreach (DTag tag in tagUpdates)
                                {
                                    dbCommand.CommandText = String.Format("INSERT INTO custom_tag (customID, `key`, `value`, `type`) VALUES ({0}, '{1}', '{2}', '{3}')",
                                        customID, tag.k, MySqlHelper.EscapeString(tag.v), tag.t);
                                    dbCommand.ExecuteNonQuery();
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            errMsg = e.Message;
                            ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCanada(): " + e.Message);
                        }
                    }
                    mtn.Commit();
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": UpdateCanada(): " + e.Message);
            }
        }

        /// <summary>
        /// Finds or creates the topic row for the current hub, then loads that topic's custom rows
        /// keyed by datafeedChar and each row's stored tags. Each of the three stages has its own
        /// try block, so a failed stage sets errMsg and the later stages still run with what they
        /// have.
        /// </summary>
        private int SetTopicID(string topic, out Dictionary<string, int> customIDs, out Dictionary<int, Dictionary<string, string>> currentTags)
        {
            int topicID = 0;
            customIDs = new Dictionary<string, int>();
            currentTags = new Dictionary<int, Dictionary<string, string>>();

            // find topic 
            try
            {
                // The topic name is inserted as written. With hub 7 selected, for example, the
                // condition reads name = 'COVID-19 US Totals' AND hubID=7, while Global adds AND
                // hubID IS NULL.
                dbCommand.CommandText = String.Format("SELECT id FROM custom_topic WHERE name = '{0}'{1}", topic, hubClause);
                using (MySqlDataReader dr = dbCommand.ExecuteReader())
                {
                    // Only the first matching topic is used.
                    if (dr.Read())
                    {
                        topicID = dr.GetInt32(0);
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": SetTopicID(): " + ex.Message);
            }

            try
            {
                // if it doesn't exit, add it
                if (topicID == 0)
                {
                    // The new topic gets the current hub when one is selected and no hub for
                    // Global, matching the lookup above on the next read.
                    if (!hubID.HasValue)
                    {
                        dbCommand.CommandText = String.Format("INSERT INTO custom_topic (name, broadcastName) VALUES ('{0}', '{0}')",
                            topic);
                    }
                    else
                    {
                        dbCommand.CommandText = String.Format("INSERT INTO custom_topic (name, broadcastName, hubID) VALUES ('{0}', '{0}', {1})",
                            topic, hubID);
                    }
                    dbCommand.ExecuteNonQuery();
                    // If both the lookup and the insert fail, topicID stays 0 and the queries
                    // below search for topicID=0.
                    topicID = (int)dbCommand.LastInsertedId;
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": SetTopicID(): " + ex.Message);
            }

            try
            {
                // get the custom IDs for this datafeed
                dbCommand.CommandText = String.Format("SELECT id, datafeedChar FROM custom WHERE topicID={0}",
                    topicID);

                using (MySqlDataReader dr = dbCommand.ExecuteReader())
                {
                    while (dr.Read())
                    {
                        // Rows with a NULL datafeedChar have no key and are ignored.
                        if (!dr.IsDBNull(1))
                        {
                            int id = dr.GetInt32(0);
                            string datafeedChar = dr.GetString(1);
                            // When two rows share a datafeedChar, the first one read is kept; the
                            // other is left out of customIDs and of currentTags.
                            if (!customIDs.ContainsKey(datafeedChar))
                            {
                                customIDs.Add(datafeedChar, id);
                            }
                        }
                    }
                }
                if (customIDs.Count > 0)
                {
                    // Every tracked row gets an empty tag map first, so callers can test a row
                    // that has no tags yet and fall through to inserting them.
                    foreach (int customID in customIDs.Values)
                    {
                        currentTags.Add(customID, new Dictionary<string, string>());
                    }
                    // One join fetches the tags of every custom row in the topic; tags of rows not
                    // tracked above are dropped by the ContainsKey check.
                    dbCommand.CommandText = String.Format("SELECT C.ID, TAG.`key`, TAG.`value` FROM custom C JOIN custom_tag TAG ON TAG.customID=C.ID WHERE C.topicID={0}",
                        topicID);

                    using (MySqlDataReader dr = dbCommand.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            int id = dr.GetInt32(0);
                            string key = dr.GetString(1);
                            string value = dr.GetString(2);
                            if (currentTags.ContainsKey(id))
                            {
                                // The first value read for a repeated key is the one compared
                                // against.
                                if (!currentTags[id].ContainsKey(key))
                                {
                                    currentTags[id].Add(key, value);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                ErrorLog.Log(ErrorLogType.Error, instanceName + ": SetTopicID(): " + ex.Message);
            }
            // topicID is returned even when a later stage failed; in that case customIDs or
            // currentTags may be empty or partly filled.
            return topicID;
        }




        /// <summary>
        /// Setting 1 and calling the tick handler makes its decrement reach 0 at once, so a read
        /// starts immediately and the countdown then restarts in the completion handler.
        /// </summary>
        private void buttonReadNow_Click(object sender, EventArgs e)
        {
            clockSeconds = 1;
            timerDatafeed_Tick(null, null);
        }

        /// <summary>
        /// Runs the startup connection attempt away from the UI thread; the completion handler
        /// decides the outcome from the connection state.
        /// </summary>
        private void bgWorkerLoading_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInitGUI();
            DBConnectGUI();
        }

        private void bgWorkerLoading_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // ToggleDBStatus runs while the GUI connection is still open because it queries
            // through it, and the connection is closed afterwards.
            if (dbConnGUI.State == System.Data.ConnectionState.Open)
            {
                ToggleDBStatus(true);
                DBDisconnectGUI();
            }
            else
            {
                ToggleDBStatus(false);
            }
            // Applies the loaded enabled flag to the button image, the heartbeat and the timer
            // once the database status is known.
            ToggleEnabledStatus(enabled);
        }

        /// <summary>
        /// Changing the interval restarts the countdown at once; for example, 5 minutes resets it
        /// to 300 seconds, even in the middle of a countdown.
        /// </summary>
        private void numericUpDownDatafeedInterval_ValueChanged(object sender, EventArgs e)
        {
            if (ignoreEvents) return;
            clockInterval = (int)numericUpDownDatafeedInterval.Value;
            clockSeconds = clockInterval * 60;
        }

        /// <summary>
        /// Keeps the field and the window title in step with the box; the name is used as the
        /// prefix of every log line.
        /// </summary>
        private void textBoxInstance_TextChanged(object sender, EventArgs e)
        {
            instanceName = this.Text = textBoxInstance.Text;
        }

        /// <summary>
        /// Asks the service at the flow URL for its DBLocation and DBName preferences, copies them
        /// into the server and database boxes, and runs the normal connection test. The user ID and
        /// password are left as typed.
        /// </summary>
        private void radButtonGetDBInfo_Click(object sender, EventArgs e)
        {
            if (textBoxFlowURL.Text.Length == 0)
            {
                MessageBox.Show("Please enter a Flow URL");
                return;
            }
            flowURL = textBoxFlowURL.Text;
            FlowConnect flowConnect = new FlowConnect(flowURL);
            if (flowConnect != null)
            {
                ICollection<FlowPreferenceItem> flowInfo = flowConnect.GetPreferences();
                string flowDBServer = flowInfo.GetValue("DBLocation");
                string flowDBName = flowInfo.GetValue("DBName");
                // Both values must be non-empty, or the boxes stay unchanged and the user is told.
                if (flowDBServer.Length > 0 && flowDBName.Length > 0)
                {
                    textBoxMysqlServer.Text = flowDBServer;
                    textBoxMysqlDatabase.Text = flowDBName;
                    radButtonTestDBConnect.PerformClick();
                }
                else
                {
                    MessageBox.Show("Couldn't get attributes from that url");
                }
            }
            else
            {
                MessageBox.Show("Couldn't get attributes from that url");
            }

        }

        private void comboBoxContentGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            contentGroup = comboBoxContentGroup.Text;
            // A name not found in contentGroups leaves hubID null, so it is treated the same as
            // Global.
            contentGroups.TryGetValue(contentGroup, out hubID);
            if (hubID != null)
            {
                // For example, hub 12 gives " AND hubID=12". The clause is written through the
                // locked property because the worker reads it in SetTopicID.
                hubClause = String.Format(" AND hubID={0}", hubID);
            }
            else
            {
                hubClause = " AND hubID IS NULL";
            }
        }

        /// <summary>
        /// These handlers copy edits straight into the locked settings; the worker picks them up at
        /// the next DBInit, and the GUI connection picks them up at the next test.
        /// </summary>
        private void textBoxMysqlServer_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents == true) return;
            MySQLServer = textBoxMysqlServer.Text;
        }

        private void textBoxMysqlDatabase_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents == true) return;
            DatabaseName = textBoxMysqlDatabase.Text;
        }

        private void textBoxMysqlUserid_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents == true) return;
            MySQLUserid = textBoxMysqlUserid.Text;
        }

        private void textBoxMysqlPassword_TextChanged(object sender, EventArgs e)
        {
            if (ignoreEvents == true) return;
            MySQLPassword = textBoxMysqlPassword.Text;
        }

        private void timerTestDatabase_Tick(object sender, EventArgs e)
        {
            // don't test too often
            if (!bgWorkerTestDatabase.IsBusy)
            {
                bgWorkerTestDatabase.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Same attempt as at startup, repeated by the retry timer while the database is down.
        /// </summary>
        private void bgWorkerTestDatabase_DoWork(object sender, DoWorkEventArgs e)
        {
            DBInitGUI();
            DBConnectGUI();
        }

        /// <summary>
        /// Only success changes anything; after a failure the status stays down and the timer tries
        /// again.
        /// </summary>
        private void bgWorkerTestDatabase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (dbConnGUI.State == System.Data.ConnectionState.Open)
            {
                ToggleDBStatus(true);
                DBDisconnectGUI();
            }
        }

        /// <summary>
        /// The feed switches are read by ReadFeed at the start of the next read, not in the middle
        /// of one.
        /// </summary>
        private void radCheckBoxUpdateUS_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (ignoreEvents) return;
            updateUS = radCheckBoxUpdateUSStates.Checked;
        }

        private void radCheckBoxUpdateWorld_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (ignoreEvents) return;
            updateWorld = radCheckBoxUpdateWorld.Checked;
        }

        private void radCheckBoxUpdateCountries_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (ignoreEvents) return;
            updateCountries = radCheckBoxUpdateCountries.Checked;
        }

        private void radCheckBoxUpdateCanada_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (ignoreEvents) return;
            updateCanada = radCheckBoxUpdateCanada.Checked;
        }

        /// <summary>
        /// Unless Globals.exit is set, closing the form is treated as deleting the instance and
        /// needs confirmation; answering No keeps the form open.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Globals.exit) return;
            if (MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                e.Cancel = true;
            }
        }

        private void radButtonPlayPause_Click(object sender, EventArgs e)
        {
            ToggleEnabledStatus(!enabled);
        }

        /// <summary>
        /// Releases the designer components; the database connections are not disposed here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// One parsed country: identity from the Globals tables, statistics from the feed, and flag
        /// URLs from both.
        /// </summary>
        private class Country
        {
            public string country;
            public string ISO2;
            public string ISO3;
            public string region;
            public string flag;
            public string flag2;
            public string flag3;
            public int code;
            public int confirmed;
            public int newcases;
            public int deaths;
            public int newdeaths;
            public int recovered;
            public int newrecovered;
            public int activeCases;
            public int criticalCases;
            public int population;
            public int tests;
            public double casesPerOneMillion;
            public double deathsPerOneMillion;
            public double testsPerOneMillion;
        }

        /// <summary>
        /// One parsed US state, keyed in the database by ANSI.
        /// </summary>
        private class State
        {
            public string state;
            public string ANSI;
            public int population;
            public int confirmed;
            public int newcases;
            public int deaths;
            public int newdeaths;
            public int recovered;
            public int activeCases;
            public int tests;
            public double testsPerOneMillion;
        }

        /// <summary>
        /// One parsed Canadian province, keyed in the database by code.
        /// </summary>
        private class Province
        {
            public string province;
            public string provinceFrench;
            public string code;
            public int population;
            public int confirmed;
            public int newcases;
            public int deaths;
            public int newdeaths;
            public int recovered;
            public int newrecovered;
            public int activeCases;
            public int tests;
            public int newtests;
            public int newVaccinations;
            public int newVaccinationsDistributed;
            public int vaccinations;
            public int vaccinationsDistributed;
            public int hospitalizations;
            public int changeHospitalizations;
            public int criticalCases;
            public int changeCriticalCases;
            public int fullyVaccinated;
            public int vaccinated;
            public int newBoosters1;
            public int boosters1;
        }

        /// <summary>
        /// Running totals for a region, built while countries are parsed. Only the fields summed in
        /// UpdateCountries are filled in.
        /// </summary>
        private class Region
        {
            public int confirmed;
            public int newcases;
            public int deaths;
            public int newdeaths;
            public int recovered;
            public int newrecovered;
            public int activeCases;
            public int criticalCases;
            public int casesPerOneMillion;
            public int deathsPerOneMillion;
            public int tests;
            public int testsPerOneMillion;
            /// <summary>
            /// Held as a double, so summing country populations does not overflow an int.
            /// </summary>
            public double population;
            public string region = string.Empty;
        }

        /// <summary>
        /// A single custom_tag row to write: key, value as text, and type, which is "text" or
        /// "number".
        /// </summary>
        private class DTag
        {
            public string k = string.Empty;
            public string v = string.Empty;
            public string t = "text";

            public DTag(string k, string v, string t = "text")
            {
                this.k = k;
                this.v = v;
                this.t = t;
            }
        }
    }
}
