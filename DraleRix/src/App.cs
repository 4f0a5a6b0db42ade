using System;
using System.Windows;

namespace DraleRix
{
    /// <summary>
    /// Starts the program: creates the main window and runs the application on it.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            new App().Run(new MainWindow());
        }
    }
}
