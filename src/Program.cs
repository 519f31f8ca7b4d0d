using System;
using System.Windows.Forms;

namespace dummyReader
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Runs the main form through BLSoft.SingleApplication rather than Application.Run.
            BLSoft.SingleApplication.Run(new FormMDI());
        }
    }
}
