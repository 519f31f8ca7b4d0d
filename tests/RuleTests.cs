/*
 * Tests that drive the whole app through App and Ui against a served feed and a test database,
 * checking rules that no single job's test covers. One test writes the lookup tables to a
 * temporary folder and checks what the loaders keep. The other two run a feed read and check the
 * reported status, the stored rows and the error log.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace dummyReader.Tests
{
    /// <summary>
    /// The rules the jobs rest on, where a job's own test does not reach them.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a freshly reset
        /// feed and an empty database.
        /// </summary>
        public RuleTests()
        {
            Served.Reset();
            Db.Clear();
        }

        [Fact]
        public void TheTableLoadersSkipBadLinesKeepTheFirstLineAndReadBadNumbersAsZero()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            // Each row is a file name and its contents. Repeated keys test that the first line
            // wins, "abc", "many", "x" and "bad" test unparsable numbers, and "Short" and "Iowa"
            // lack fields.
            string[,] files = {
                { "country codes.txt", "Testland\tTL\tTLD\t999\nTestland\tXX\tXXX\t1\nBadcode\tBC\tBCD\tabc\nShort\tSH\tSHT" },
                { "provinces.txt", "ON\tOntario\tOntario\t100\nON\tRepeated\tRepeated\t1\nQC\tQuebec\tQuébec\tmany" },
                { "regions.txt", "Testland\tEurope\nTestland\tAsia\nNowhere\tAsia\nBadcode\tAfrica\textra" },
                { "population.txt", "Testland\t123\nTestland\t456\nBadcode\tx\nNowhere\t5" },
                { "state abbreviations.txt", "Ohio\tOH\nOhio\tXX\nIowa" },
                { "state populations.txt", "Ohio\t11\nOhio\t12\nIowa\tbad" } };
            for (int i = 0; i < files.GetLength(0); i++)
            {
                // Passing true writes a UTF-8 byte order mark. The first key must still load as
                // "Testland", so the loaders cope with it.
                File.WriteAllText(Path.Combine(dir, files[i, 0]), files[i, 1], new UTF8Encoding(true));
            }
            string cwd = Directory.GetCurrentDirectory();
            // The app starts with these files in its working directory. That setting is
            // process-wide, so it is restored in finally.
            Directory.SetCurrentDirectory(dir);
            try
            {
                Ui.Run(() => App.Exit(App.Start(App.Settings("alpha"))));
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
            }

            // "Short" is missing because it has only three fields. The repeated Testland line with
            // code 1 did not replace the first.
            Assert.Equal(new[] { "Testland", "Badcode" }, Globals.countryCodes.Keys);
            Assert.Equal("TL", Globals.countryCodes["Testland"].ISO2);
            Assert.Equal(0, Globals.countryCodes["Badcode"].code);
            Assert.Equal("Ontario", Globals.provinces["ON"].province);
            Assert.Equal(0, Globals.provinces["QC"].population);
            // Regions drops "Badcode", whose line has an extra field, and "Nowhere", which has no
            // country-code row.
            Assert.Equal(new[] { "Testland" }, Globals.regions.Keys);
            Assert.Equal("Europe", Globals.regions["Testland"]);
            Assert.Equal(123, Globals.countryPopulation["Testland"]);
            Assert.Equal(0, Globals.countryPopulation["Badcode"]);
            Assert.False(Globals.countryPopulation.ContainsKey("Nowhere"));
            Assert.Equal(new[] { "Ohio" }, Globals.stateCodes.Keys);
            Assert.Equal("OH", Globals.stateCodes["Ohio"]);
            Assert.Equal(11, Globals.statePopulation["Ohio"]);
            Assert.Equal(0, Globals.statePopulation["Iowa"]);
        }

        [Fact]
        public void AReadWithTheDatabaseDownIsReportedAsFailed()
        {
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                FormMDI mdi = App.Start(instance);
                FormMain tab = App.Tabs(mdi)[0];

                // With a wrong MySQL password, the read cannot log in.
                Private.Get<TextBox>(tab, "textBoxMysqlPassword").Text = "wrong";
                string status = App.Read(tab);
                Assert.DoesNotContain("Feed read successfully.", status);
                Assert.Contains("Access denied", status);
                // Even a failed read records a status row with ok set to False, and it stores no
                // topics.
                Assert.Equal(new[] { "False" }, Db.Column("SELECT ok FROM agent_status"));
                Assert.Empty(Db.Column("SELECT id FROM custom_topic"));
                App.Exit(mdi);
            });
        }

        [Fact]
        public void ABadProvinceIsDroppedAndLoggedUnderUpdateCanada()
        {
            // Setting total_cases to null in the split summary leaves one province unusable.
            Served.Replace("/summary/split", "\"total_cases\":700,", "\"total_cases\":null,");
            Ui.Run(() =>
            {
                Instance instance = App.Settings("alpha");
                // Only the Canada update runs.
                instance.updateCountries = instance.updateUS = instance.updateWorld = false;
                FormMDI mdi = App.Start(instance);

                Assert.DoesNotContain("Feed read successfully.", App.Read(App.Tabs(mdi)[0]));
                // Only QC is stored. The bad province is dropped instead of failing the whole
                // update.
                Assert.Equal(new[] { "QC" }, Db.Column("SELECT datafeedChar FROM custom"));
                // The log line is prefixed with the instance name and the method.
                Assert.Contains("alpha: UpdateCanada(): ", File.ReadAllText(BLSoft.ErrorLog.CurrentLogFile));
                App.Exit(mdi);
            });
        }
    }
}
