/*
 * Tests each job of the program end to end through its private handlers, controls and workers.
 * Each test starts with the served files reset and the tables emptied. It then starts the main
 * window with saved instances, acts the way a user would, checks the forms, the shared lookups and
 * the rows written to MySQL, and exits. Any answer to a dialog is registered just before the click
 * that opens it, because that click blocks in the modal dialog until a timer answers it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>
    /// One test for each job of the program, through its own forms, handlers and workers.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// The topic that holds one row per country. Several tests look up its tags.
        /// </summary>
        private const string COUNTRIES = "COVID-19 Country Totals";

        /// <summary>
        /// xUnit makes a new instance for each test, so this reset runs before every test, on the
        /// test thread rather than the UI thread.
        /// </summary>
        public JobTests()
        {
            Served.Reset();
            Db.Clear();
        }

        [Fact]
        public void StartLoadsTheTablesRestoresTheTabsAndShowsTheUpdateCheck()
        {
            Ui.Run(() =>
            {
                FormMDI mdi = App.Start(App.Settings("alpha"), App.Settings("beta"));

                // The tabs come back in saved order, named after their instances.
                Assert.Equal(new[] { "alpha", "beta" }, App.Tabs(mdi).Select(tab => tab.Text));
                // These checks expect the country, region, population, province and state tables
                // to be loaded at start.
                Assert.Equal("GBR", Globals.countryCodes["United Kingdom"].ISO3);
                Assert.Equal(384, Globals.countryCodes["Côte d'Ivoire"].code);
                Assert.Equal("Asia", Globals.regions["Japan"]);
                Assert.True(Globals.countryPopulation["USA"] > 300000000);
                Assert.Equal("Québec", Globals.provinces["QC"].provinceFrench);
                Assert.Equal("DC", Globals.stateCodes["District of Columbia"]);
                Assert.True(Globals.statePopulation["Texas"] > 0);
                // Served.Reset lists the current version, so the daily check at start is expected
                // to report the product as up to date.
                Assert.Equal(String.Format("{0} is up-to-date", App.Product), Private.Get<ToolStripStatusLabel>(mdi, "toolStripStatusLabel1").Text);
                App.Exit(mdi);
            });
        }

        [Fact]
        public void NewInstanceOpensANamedTabAndDeleteClosesItAfterConfirmation()
        {
            Ui.Run(() =>
            {
                FormMDI mdi = App.Start(App.Settings("alpha"));

                // The first dialog gets "gamma" and makes a tab. The second gets an empty name and
                // the third is cancelled; neither of those adds a tab.
                Ui.AnswerInstanceName("gamma");
                Private.Click(mdi, "radMenuItemNewInstance_Click");
                Ui.AnswerInstanceName("");
                Private.Click(mdi, "radMenuItemNewInstance_Click");
                Ui.AnswerInstanceName(null);
                Private.Click(mdi, "radMenuItemNewInstance_Click");
                Assert.Equal(new[] { "alpha", "gamma" }, App.Tabs(mdi).Select(tab => tab.Text));
                // The instances file must match the tabs, so the new tab is expected to be saved
                // at once.
                Assert.Equal(new[] { "alpha", "gamma" }, BLSoft.XmlHelper.Deserialize<Instance[]>(Globals.instancesFile).Select(i => i.name));

                // Answering No keeps both tabs, and question returns the box's text for the check.
                Func<string> question = Ui.AnswerMessageBox(DialogResult.No);
                Private.Click(mdi, "radMenuItemDeleteInstance_Click");
                Assert.Equal("Are you sure you want to delete this instance?", question());
                Assert.Equal(2, App.Tabs(mdi).Length);

                // Answering Yes is expected to remove gamma, the tab the dock selected when it was
                // added, from the dock and from the file.
                Ui.AnswerMessageBox(DialogResult.Yes);
                Private.Click(mdi, "radMenuItemDeleteInstance_Click");
                Assert.Equal(new[] { "alpha" }, App.Tabs(mdi).Select(tab => tab.Text));
                Assert.Equal(new[] { "alpha" }, BLSoft.XmlHelper.Deserialize<Instance[]>(Globals.instancesFile).Select(i => i.name));
                App.Exit(mdi);
            });
        }

        [Fact]
        public void ExitSavesEveryTabWithoutAskingAndTheNextStartRestoresThem()
        {
            Ui.Run(() =>
            {
                FormMDI mdi = App.Start(App.Settings("alpha"), App.Settings("beta"));
                FormMain beta = App.Tabs(mdi)[1];
                // Settings changed on the second tab only, to show that Exit saves every tab and
                // not just the active one.
                Private.Get<NumericUpDown>(beta, "numericUpDownDatafeedInterval").Value = 9;
                Private.Get<CheckBox>(beta, "radCheckBoxUpdateWorld").Checked = true;
                Private.Get<TextBox>(beta, "textBoxFlowURL").Text = "flow.example/chameleon";
                // This answer waits for a box that should never appear, so asked timing out proves
                // Exit asked nothing.
                Func<string> asked = Ui.AnswerMessageBox(DialogResult.No);

                App.Exit(mdi);
                Assert.Throws<TimeoutException>(() => asked());

                // A null list keeps the instances file the previous Start wrote, now holding what
                // Exit saved.
                mdi = App.Start(null);
                Instance saved = App.Tabs(mdi)[1].GetInstance();
                Assert.Equal(new[] { "alpha", "beta" }, App.Tabs(mdi).Select(tab => tab.Text));
                Assert.Equal(9, saved.clockInterval);
                Assert.True(saved.updateWorld);
                Assert.Equal(Db.PASSWORD, saved.MySQLPassword);
                App.Exit(mdi);
            });
        }

        [Fact]
        public void TestConnectsToTheDatabaseLoadsTheContentGroupsAndBeats()
        {
            // The hub list includes a duplicate. The tab is expected to show Global first, then
            // each hub once, in table order.
            Db.Execute("INSERT INTO sr_users_hub (hub_name) VALUES ('Sports'), ('News'), ('Sports'), ('Global')");
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                instance.MySQLPassword = "wrong";
                // With a wrong password the tab starts with dbOK false and its retry timer
                // running.
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Setup(App.Tabs(mdi)[0]);
                Assert.False(Private.Get<bool>(tab, "dbOK"));
                Assert.True(Private.Get<Timer>(tab, "timerTestDatabase").Enabled);

                Private.Get<TextBox>(tab, "textBoxMysqlPassword").Text = Db.PASSWORD;
                // Fires the retry tick at once, with the corrected password, instead of waiting
                // for the timer.
                Private.Click(tab, "timerTestDatabase_Tick");
                Ui.Until(() => Private.Get<bool>(tab, "dbOK"));
                Func<string> message = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Get<Button>(tab, "radButtonTestDBConnect").PerformClick();
                Assert.Equal("Successful connection to database.", message());
                Assert.True(Private.Get<bool>(tab, "dbOK"));
                Assert.False(Private.Get<Timer>(tab, "timerTestDatabase").Enabled);
                // A successful test is expected to stop the retry timer and fill the content
                // groups.
                Assert.Equal(new[] { "Global", "Sports", "News" }, Private.Get<ComboBox>(tab, "comboBoxContentGroup").Items.Cast<string>());
                // The heartbeat row and the source row are written through AgentStatus and
                // SourceTracking on the tested connection.
                Assert.Equal(new[] { "Reader Active" }, Db.Column("SELECT message FROM agent_status WHERE module='Custom' AND ok=1"));
                Assert.Equal(Db.Column("SELECT id FROM sources WHERE name='Sample Media'").Single(), Private.Get<int>(tab, "dataSourceID").ToString());

                // A failed test is expected to say so and clear dbOK.
                Private.Get<TextBox>(tab, "textBoxMysqlPassword").Text = "wrong";
                message = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Get<Button>(tab, "radButtonTestDBConnect").PerformClick();
                Assert.Equal("Could not connect to database.", message());
                Assert.False(Private.Get<bool>(tab, "dbOK"));
                App.Exit(mdi);
            });
        }

        [Fact]
        public void GetDbInfoFillsServerAndDatabaseFromTheFlowPreferences()
        {
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                // Server and database are set wrong on purpose, so the assertions can only pass if
                // Get DB Info fills them from the Flow preferences served under
                // /chameleon/preferences.
                instance.MySQLServer = "127.0.0.1";
                instance.DatabaseName = "none";
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Setup(App.Tabs(mdi)[0]);
                Button getDBInfo = Private.Get<Button>(tab, "radButtonGetDBInfo");
                TextBox flowURL = Private.Get<TextBox>(tab, "textBoxFlowURL");

                Func<string> message = Ui.AnswerMessageBox(DialogResult.OK);
                getDBInfo.PerformClick();
                Assert.Equal("Successful connection to database.", message());
                Assert.Equal("localhost", Private.Get<TextBox>(tab, "textBoxMysqlServer").Text);
                Assert.Equal("superticker", Private.Get<TextBox>(tab, "textBoxMysqlDatabase").Text);

                // No file is served at this path, so the preferences come back empty and the
                // program reports that it got no attributes.
                flowURL.Text = "127.0.0.1:18765/nothing";
                message = Ui.AnswerMessageBox(DialogResult.OK);
                getDBInfo.PerformClick();
                Assert.Equal("Couldn't get attributes from that url", message());

                // An empty address is expected to be refused before any request is made.
                flowURL.Text = "";
                message = Ui.AnswerMessageBox(DialogResult.OK);
                getDBInfo.PerformClick();
                Assert.Equal("Please enter a Flow URL", message());
                App.Exit(mdi);
            });
        }

        [Fact]
        public void TheContentGroupScopesTheTopics()
        {
            Db.Execute("INSERT INTO sr_users_hub (hub_name) VALUES ('Sports')");
            // The only hub, so Single gives its id.
            string sports = Db.Column("SELECT ID FROM sr_users_hub").Single();
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                instance.contentGroup = "Sports";
                // Only the world feed is read, so the test sees one topic.
                instance.updateCountries = instance.updateUS = instance.updateCanada = false;
                instance.updateWorld = true;
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Tabs(mdi)[0];

                App.Read(tab);
                Private.Get<ComboBox>(tab, "comboBoxContentGroup").Text = "Global";
                App.Read(tab);
                // Each read under a different group is expected to add its own topic row: the
                // first tagged with the Sports hub id, the second, for Global, with a null hubID.
                Assert.Equal(new[] { sports, null }, Db.Column("SELECT hubID FROM custom_topic WHERE name='COVID-19 World Totals' ORDER BY id"));
                App.Exit(mdi);
            });
        }

        [Fact]
        public void TheReaderRunsOnlyWhenEnabledWithTheDatabaseUpAndTheCountdownStartsARead()
        {
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                // With clockInterval 1 the test expects the countdown to reach zero on the 60th
                // tick and the clock to show "1:00" again after the read.
                instance.clockInterval = 1;
                instance.enabled = false;
                instance.updateCountries = instance.updateUS = instance.updateCanada = false;
                instance.updateWorld = true;
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Tabs(mdi)[0];
                Timer timer = Private.Get<Timer>(tab, "timerDatafeed");
                Assert.False(timer.Enabled);
                Assert.False(Private.Get<Button>(tab, "radButtonReadNow").Enabled);

                // Play is expected to start the timer and send the "Reader Active" heartbeat.
                Private.Click(tab, "radButtonPlayPause_Click");
                Assert.True(timer.Enabled);
                Assert.Equal(new[] { "Reader Active" }, Db.Column("SELECT message FROM agent_status"));
                for (int i = 0; i < 59; i++)
                {
                    Private.Call(tab, "timerDatafeed_Tick", null, EventArgs.Empty);
                }
                // After 59 ticks no read has run and no row has been written.
                Assert.Empty(Db.Column("SELECT id FROM custom"));
                Private.Call(tab, "timerDatafeed_Tick", null, EventArgs.Empty);
                Ui.Until(() => Private.Get<TextBox>(tab, "textBoxStatus").Text.EndsWith("Feed read successfully."));
                Assert.Single(Db.Column("SELECT id FROM custom"));
                Assert.Equal("1:00", Private.Get<TextBox>(tab, "textBoxClock").Text);

                App.Setup(tab);
                // A failed database test is expected to stop the timer. Pressing Play twice then
                // leaves it off, because the reader does not start while the database is down.
                Private.Get<TextBox>(tab, "textBoxMysqlPassword").Text = "wrong";
                Ui.AnswerMessageBox(DialogResult.OK);
                Private.Get<Button>(tab, "radButtonTestDBConnect").PerformClick();
                Ui.Until(() => !timer.Enabled);
                Private.Click(tab, "radButtonPlayPause_Click");
                Private.Click(tab, "radButtonPlayPause_Click");
                Assert.False(timer.Enabled);
                App.Exit(mdi);
            });
        }

        [Fact]
        public void ReadWritesTopicsRowsAndTagsThenUpdatesChangesAndPurgesGoneCountries()
        {
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                // The world feed is turned on besides what Settings sets, so all five topics are
                // read.
                instance.updateWorld = true;
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Tabs(mdi)[0];

                Assert.EndsWith("Feed read successfully.", App.Read(tab));
                // Ordering by id gives the order in which the read created the topics.
                Assert.Equal(new[] { COUNTRIES, "COVID-19 Region Totals", "COVID-19 US Totals", "COVID-19 Canada Totals", "COVID-19 World Totals" }, Db.Column("SELECT name FROM custom_topic ORDER BY id"));
                Assert.Equal(new[] { "Germany", "Japan", "United Kingdom" }, Db.Column("SELECT datafeedChar FROM custom C JOIN custom_topic P ON P.id=C.topicID WHERE P.name=@0 ORDER BY 1", COUNTRIES));
                Assert.Equal(new[] { "Asia", "Europe" }, Db.Column("SELECT datafeedChar FROM custom C JOIN custom_topic P ON P.id=C.topicID WHERE P.name='COVID-19 Region Totals' ORDER BY 1"));
                Assert.Equal(new[] { "DC", "NY", "TX" }, Db.Column("SELECT datafeedChar FROM custom C JOIN custom_topic P ON P.id=C.topicID WHERE P.name='COVID-19 US Totals' ORDER BY 1"));
                Assert.Equal(new[] { "ON", "QC" }, Db.Column("SELECT datafeedChar FROM custom C JOIN custom_topic P ON P.id=C.topicID WHERE P.name='COVID-19 Canada Totals' ORDER BY 1"));
                // Each country row is expected to carry 21 tags.
                Assert.Equal(21, Db.Column("SELECT T.`key` FROM custom_tag T JOIN custom C ON C.ID=T.customID WHERE C.datafeedChar='United Kingdom'").Count);
                Assert.Equal("GBR", Db.Tag(COUNTRIES, "United Kingdom", "iso3"));
                Assert.Equal("5000000000", Db.Tag("COVID-19 World Totals", "world", "tests"));
                Assert.Equal(Globals.countryPopulation["Germany"].ToString(), Db.Tag(COUNTRIES, "Germany", "population"));
                Assert.Equal("500", Db.Tag("COVID-19 Region Totals", "Europe", "confirmed"));
                // Texas is expected to get 0 recovered and New York 400; both new counts for
                // Quebec are expected to be 0.
                Assert.Equal("0", Db.Tag("COVID-19 US Totals", "TX", "recovered"));
                Assert.Equal("400", Db.Tag("COVID-19 US Totals", "NY", "recovered"));
                Assert.Equal("0", Db.Tag("COVID-19 Canada Totals", "QC", "newCases"));
                Assert.Equal("0", Db.Tag("COVID-19 Canada Totals", "QC", "newrecovered"));

                // United Kingdom cases go from 300 to 333, Japan is renamed so it leaves the feed,
                // and a Canada total changes while Canada updates are switched off.
                Served.Replace("/v2/countries", "\"cases\":300,", "\"cases\":333,");
                Served.Replace("/v2/countries", "{\"country\":\"Japan\"", "{\"country\":\"Gone\"");
                Served.Replace("/summary/split", "\"total_cases\":700,", "\"total_cases\":777,");
                Private.Get<CheckBox>(tab, "radCheckBoxUpdateCanada").Checked = false;
                Assert.EndsWith("Feed read successfully.", App.Read(tab));
                Assert.Equal("333", Db.Tag(COUNTRIES, "United Kingdom", "confirmed"));
                Assert.Equal("20", Db.Tag(COUNTRIES, "United Kingdom", "deaths"));
                // Japan's row is expected to be purged along with its tags, leaving no orphan
                // tags.
                Assert.Null(Db.Tag(COUNTRIES, "Japan", "confirmed"));
                Assert.Empty(Db.Column("SELECT customID FROM custom_tag WHERE customID NOT IN (SELECT ID FROM custom)"));
                // Ontario keeps its old total because Canada was not read.
                Assert.Equal("700", Db.Tag("COVID-19 Canada Totals", "ON", "confirmed"));
                App.Exit(mdi);
            });
        }

        [Fact]
        public void TheLogsMenuShowsAndClearsTodaysLog()
        {
            Ui.Run(() =>
            {
                FormMDI mdi = App.Start(App.Settings("alpha"));

                // The log's text is shown in a message box, so the answered box's text is the log.
                Func<string> log = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Click(mdi, "radMenuItemReadLog_Click");
                Assert.Contains("Application Launched", log());
                Private.Click(mdi, "radMenuItemClearLog_Click");
                log = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Click(mdi, "radMenuItemReadLog_Click");
                // After Clear Log the box is expected to show an empty log.
                Assert.Equal("", log());
                App.Exit(mdi);
            });
        }

        [Fact]
        public void CheckForUpdatesAndTheDailyTimerGiveEachOfTheThreeAnswers()
        {
            Ui.Run(() =>
            {
                FormMDI mdi = App.Start(App.Settings("alpha"));
                ToolStripStatusLabel status = Private.Get<ToolStripStatusLabel>(mdi, "toolStripStatusLabel1");

                // A higher version for this product is expected to offer an update and turn the
                // status label into a link.
                Served.Files["/updates.txt"] = String.Format("{0}\t99.0\tnotes\tsetup", App.Product);
                Func<string> message = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Click(mdi, "radMenuItemCheckForUpdates_Click");
                Assert.Equal(String.Format("An update is available for {0}", App.Product), message());
                Assert.True(status.IsLink);

                // A list without this product is expected to say so and turn the link off.
                Served.Files["/updates.txt"] = "Another Product\t1.0\tnotes\tsetup";
                message = Ui.AnswerMessageBox(DialogResult.OK);
                Private.Click(mdi, "radMenuItemCheckForUpdates_Click");
                Assert.Equal(String.Format("{0} is not in the Check For Updates database", App.Product), message());
                Assert.False(status.IsLink);

                // Reset restores the current version, so the daily tick is expected to report the
                // product as up to date.
                Served.Reset();
                Private.Click(mdi, "timerDaily_Tick");
                Assert.Equal(String.Format("{0} is up-to-date", App.Product), status.Text);
                App.Exit(mdi);
            });
        }
    }
}
