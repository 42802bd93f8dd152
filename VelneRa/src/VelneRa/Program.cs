using System;
using System.Windows.Forms;

namespace VelneRa
{
    static class Program
    {
        /// <summary>Shows the splash while the application loads, then runs the main window.</summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            var splash = new Splach();
            splash.Show();
            Application.DoEvents();
            string loaded = new ApplicationLoad().LoadApplication();
            splash.Close();
            if (loaded == "OK")
                Application.Run(new MenuGenerale());
        }
    }
}
