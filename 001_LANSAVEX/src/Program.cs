/*
 * Sets up per-run connection and configuration state and stores the joined start arguments. It
 * then loads the settings file and shows the arguments in a modal window. Finally it blocks in the
 * log-on window until the application exits.
 */
using System;

namespace LANSAVEX
{
    /// <summary>
    /// The program's start: per-run state, the settings file, the start options, then the log-on window.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            DataConnection dataConnection = new DataConnection();
            dataConnection.CreateInstance();
            // Arguments are joined with single spaces, so quoting is lost: "-a" and "b c" become
            // "-a b c".
            dataConnection.commandLine = string.Join(" ", args);
            ConfigurationEX configuration = new ConfigurationEX();
            configuration.CreateInstance();

            XML_Interface xmlInterface = new XML_Interface();
            xmlInterface.loadXML();

            Form_Arguments formArguments = new Form_Arguments();
            formArguments.TextBox_CommandLineArguments.Text = dataConnection.commandLine;
            // ShowDialog blocks, so log-on starts only after this window closes.
            formArguments.ShowDialog();

            RunLogOn();
        }

        private static void RunLogOn()
        {
            new System.Windows.Application().Run(new LoginWindow(new Lantedor.Sdk.Engine()));
        }
    }
}
