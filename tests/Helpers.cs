/*
 * Runs the program's forms inside an xUnit test process. Test bodies run one at a time on a single
 * STA thread that pumps messages, and modal dialogs are answered by polling timers that are
 * registered before the click that opens them. A loopback HTTP listener serves feed, preference
 * and update files from an in-memory map. MySQL helpers clear and query the tables the program
 * writes, and reflection helpers reach private controls and handlers by name. A typical test
 * resets Served and clears Db, then inside Ui.Run calls App.Start, acts, and ends with App.Exit.
 * Parallel test runs are turned off because the queue, the served files, the tables and the
 * program's Globals are shared by all tests.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dummyReader.Tests
{
    /// <summary>
    /// Runs every test body on one UI thread, the way the program runs, and pumps its messages.
    /// </summary>
    public static class Ui
    {
        /// <summary>
        /// Holds the bodies waiting for the UI thread. Run adds one body and blocks until it ends,
        /// so bodies run in order and never overlap.
        /// </summary>
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        /// <summary>
        /// The static constructor runs once, on first use of Ui, so every test shares the same UI
        /// thread.
        /// </summary>
        static Ui()
        {
            Thread thread = new Thread(() =>
            {
                // With a Windows Forms context on this thread, BackgroundWorker completion events
                // started here come back to this thread rather than to the thread pool.
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                // GetConsumingEnumerable blocks while the queue is empty. Nothing calls
                // CompleteAdding, so the loop and the thread last for the whole run.
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    action();
                }
            });
            // A background thread does not keep the test host alive after the last test.
            thread.IsBackground = true;
            // Windows Forms expects a single-threaded apartment, and the apartment must be set
            // before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public static void Run(Action body)
        {
            // error is written on the UI thread and read here only after WaitOne returns, so the
            // read sees the body's outcome.
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                queue.Add(() =>
                {
                    try
                    {
                        body();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    // Set runs whether or not the body threw, so a failing assertion releases the
                    // waiting caller.
                    done.Set();
                });
                done.WaitOne();
            }
            if (error != null)
            {
                // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, so
                // xUnit reports the failing line inside the body.
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        /// <summary>
        /// Called on the UI thread, it pumps messages with DoEvents between checks, so timers,
        /// worker completions and dialogs keep running while it waits. After 20 seconds by default
        /// it throws TimeoutException.
        /// </summary>
        public static void Until(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("condition not met");
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Answers the next message box with the given button and gives back its text.
        /// </summary>
        public static Func<string> AnswerMessageBox(DialogResult answer)
        {
            // text stays null until a box is answered. The returned function waits for it, so
            // calling that function when no box ever appears throws TimeoutException.
            string text = null;
            Answer(form =>
            {
                // Only forms with a private msgbox_text field count as message boxes. Returning
                // false for any other form leaves the timer running.
                FieldInfo field = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (field == null)
                {
                    return false;
                }
                text = (string)field.GetValue(form);
                // Setting DialogResult on a modal form closes it, and ShowDialog returns this
                // answer to the code that opened the box.
                form.DialogResult = answer;
                return true;
            });
            return () => { Until(() => text != null); return text; };
        }

        /// <summary>
        /// Types a name into the new instance dialog and presses OK, or Cancel when name is null.
        /// </summary>
        public static void AnswerInstanceName(string name)
        {
            Answer(form =>
            {
                // Any other visible form is passed over, so the answer waits for the name dialog.
                if (!(form is FormInstanceName))
                {
                    return false;
                }
                if (name == null)
                {
                    ((Button)form.Controls["buttonCancel"]).PerformClick();
                }
                else
                {
                    // An empty name still presses OK.
                    // NewInstanceOpensANamedTabAndDeleteClosesItAfterConfirmation expects no tab
                    // to come of it.
                    form.Controls["textBoxName"].Text = name;
                    ((Button)form.Controls["buttonOK"]).PerformClick();
                }
                return true;
            });
        }

        /// <summary>
        /// Timers of answers still pending are kept here so ForgetAnswers can stop the ones a test
        /// left untaken before they answer a dialog in the next test.
        /// </summary>
        private static readonly List<System.Windows.Forms.Timer> answers = new List<System.Windows.Forms.Timer>();

        /// <summary>
        /// Drops the answers no dialog took.
        /// </summary>
        public static void ForgetAnswers()
        {
            answers.ForEach(timer => timer.Dispose());
            answers.Clear();
        }

        /// <summary>
        /// A Windows Forms timer ticks through the message loop, and a modal dialog's own loop
        /// keeps pumping, so the handler runs while the dialog blocks the click that opened it.
        /// Every 50 ms each visible open form is offered to the handler. The first form it accepts
        /// disposes the timer, so one answer serves exactly one dialog.
        /// </summary>
        private static void Answer(Func<Form, bool> handler)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            answers.Add(timer);
            timer.Interval = 50;
            timer.Tick += (sender, e) =>
            {
                // The forms are copied first because the handler may close one, which would change
                // OpenForms during the loop.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Visible && handler(form))
                    {
                        answers.Remove(timer);
                        timer.Dispose();
                        return;
                    }
                }
            };
            timer.Start();
        }
    }

    /// <summary>
    /// Private members, reached where a user would click or look.
    /// </summary>
    public static class Private
    {
        /// <summary>
        /// Matches public and non-public, instance and static members, so a member is found
        /// whatever its access.
        /// </summary>
        private const BindingFlags ANY = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// A field is tried before a property. Private members of base classes are not found, and a
        /// name that matches neither ends in a NullReferenceException.
        /// </summary>
        public static T Get<T>(object o, string name)
        {
            Type type = o.GetType();
            FieldInfo field = type.GetField(name, ANY);
            return (T)(field != null ? field.GetValue(o) : type.GetProperty(name, ANY).GetValue(o));
        }

        public static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, ANY).Invoke(o, args);
        }

        /// <summary>
        /// Invokes a designer-wired handler directly, with a null sender and empty arguments, as if
        /// the control had been used, even when it is not visible.
        /// </summary>
        public static void Click(object o, string handler)
        {
            Call(o, handler, null, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Serves the feeds, the Flow preferences and the update list on 127.0.0.1, as the test's
    /// App.config names them.
    /// </summary>
    public static class Served
    {
        /// <summary>
        /// Keyed by URL path, such as "/updates.txt". The map is concurrent because the listener
        /// thread reads it while tests write to it.
        /// </summary>
        public static readonly ConcurrentDictionary<string, string> Files = new ConcurrentDictionary<string, string>();

        static Served()
        {
            HttpListener listener = new HttpListener();
            // The port must match the flowURL that App.Settings gives each instance.
            listener.Prefixes.Add("http://127.0.0.1:18765/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body;
                    // An unknown path gets status 404 and an empty body.
                    // FlowConnect.GetPreferences turns that into an empty preference list.
                    if (!Files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                    {
                        context.Response.StatusCode = 404;
                        body = string.Empty;
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Reset()
        {
            Files.Clear();
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "served"), "*", SearchOption.AllDirectories))
            {
                // The key is the path after the "served" folder with forward slashes, so a file at
                // served\v2\countries becomes "/v2/countries".
                string path = file.Substring(file.IndexOf("served") + 6).Replace('\\', '/');
                Files[path] = File.ReadAllText(file);
            }
            // The update list names the product with the version under test, so the update check
            // reports it as up to date unless a test replaces this entry.
            Files["/updates.txt"] = String.Format("{0}\t{1}\tnotes\tsetup", App.Product, typeof(FormMDI).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion);
        }

        public static void Replace(string path, string from, string to)
        {
            // Asserting first makes an edit that no longer matches the served file fail here,
            // instead of leaving the data unchanged without notice.
            Assert.Contains(from, Files[path]);
            Files[path] = Files[path].Replace(from, to);
        }
    }

    public static class Db
    {
        public const string PASSWORD = "updater";
        public const string CONNECTION = "server=localhost;database=superticker;user id=Updater;password=" + PASSWORD + ";CharSet=utf8mb4";

        public static void Clear()
        {
            // Tag rows go before the rows they belong to, and those before their topics, the order
            // in which Tag's joins link them.
            Execute("DELETE FROM custom_tag; DELETE FROM custom; DELETE FROM custom_topic; DELETE FROM sr_users_hub; DELETE FROM agent_status; DELETE FROM sources");
        }

        public static void Execute(string sql)
        {
            using (MySqlConnection conn = new MySqlConnection(CONNECTION))
            {
                conn.Open();
                new MySqlCommand(sql, conn).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The first column of each row, as text.
        /// </summary>
        public static List<string> Column(string sql, params object[] args)
        {
            List<string> values = new List<string>();
            using (MySqlConnection conn = new MySqlConnection(CONNECTION))
            {
                conn.Open();
                MySqlCommand command = new MySqlCommand(sql, conn);
                for (int i = 0; i < args.Length; i++)
                {
                    // Arguments bind by position as @0, @1 and so on, as Tag's query uses them.
                    command.Parameters.AddWithValue("@" + i, args[i]);
                }
                using (MySqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // SQL NULL stays null, which lets a test assert a null hubID.
                        values.Add(reader.IsDBNull(0) ? null : Convert.ToString(reader.GetValue(0)));
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// The value of one tag of the row keyed datafeedChar under a topic.
        /// </summary>
        public static string Tag(string topic, string datafeedChar, string key)
        {
            // Gives null when no tag matches and throws when more than one does.
            return Column("SELECT T.`value` FROM custom_tag T JOIN custom C ON C.ID=T.customID JOIN custom_topic P ON P.id=C.topicID WHERE P.name=@0 AND C.datafeedChar=@1 AND T.`key`=@2",
                topic, datafeedChar, key).SingleOrDefault();
        }
    }

    /// <summary>
    /// Starts the program's main window as a new process would, with the given saved instances.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// The product name the program's own code gets from Application.ProductName.
        /// </summary>
        public static readonly string Product = typeof(FormMDI).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;

        public static Instance Settings(string name)
        {
            // Uses the tests' database password and the local Flow address, with Canada updates
            // on.
            return new Instance { name = name, MySQLPassword = Db.PASSWORD, flowURL = "127.0.0.1:18765/chameleon", updateCanada = true };
        }

        /// <summary>
        /// Start(null) passes a null array and so keeps the previous instances file, which lets a
        /// test restore what the last Exit saved.
        /// </summary>
        public static FormMDI Start(params Instance[] instances)
        {
            if (instances != null)
            {
                Globals.instancesFile = Path.GetTempFileName();
                BLSoft.XmlHelper.Serialize(instances.ToList(), Globals.instancesFile, true);
            }
            Ui.ForgetAnswers();
            // Forms left over from an earlier test are disposed, along with their main window.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
            // The shared lookup tables are emptied so this start loads them again.
            Globals.instances.Clear();
            Globals.countryCodes.Clear();
            Globals.provinces.Clear();
            Globals.regions.Clear();
            Globals.countryPopulation.Clear();
            Globals.stateCodes.Clear();
            Globals.statePopulation.Clear();
            Globals.exit = false;
            FormMDI mdi = new FormMDI();
            mdi.Show();
            // Waits for the main window's loading panel to hide, then for each tab's loading
            // worker to finish.
            Ui.Until(() => !Private.Get<Panel>(mdi, "panelLoading").Visible);
            foreach (FormMain tab in Tabs(mdi))
            {
                Ui.Until(() => !Private.Get<System.ComponentModel.BackgroundWorker>(tab, "bgWorkerLoading").IsBusy);
                Application.DoEvents();
            }
            return mdi;
        }

        public static FormMain[] Tabs(FormMDI mdi)
        {
            // MdiChildren first moves any pending MDI children into tabs, so a form made a child
            // just before this call is counted.
            return Private.Get<Telerik.WinControls.UI.Docking.RadDock>(mdi, "radDock").MdiChildren.Cast<FormMain>().ToArray();
        }

        /// <summary>
        /// Opens the tab's Setup page, where its Test and Get DB Info buttons are.
        /// </summary>
        public static FormMain Setup(FormMain tab)
        {
            return Page(tab, "radPageSetup");
        }

        private static FormMain Page(FormMain tab, string page)
        {
            Private.Get<TabControl>(tab, "radPageViewMain").SelectedTab = Private.Get<TabPage>(tab, page);
            return tab;
        }

        public static void Exit(FormMDI mdi)
        {
            Private.Click(mdi, "radMenuItemExit_Click");
            // Exit is done only once the main window is disposed.
            Ui.Until(() => mdi.IsDisposed);
        }

        /// <summary>
        /// Read Now on the Run page, waiting for the read to finish.
        /// </summary>
        public static string Read(FormMain tab)
        {
            TextBox status = Private.Get<TextBox>(tab, "textBoxStatus");
            Private.Get<Button>(Page(tab, "radPageRun"), "radButtonReadNow").PerformClick();
            // The read is taken as finished once the status text no longer contains "Reading
            // Feed". The whole status text is returned.
            Ui.Until(() => !status.Text.Contains("Reading Feed"));
            return status.Text;
        }
    }
}
