/*
 * Reads the first command-line argument, splits it on backslashes into an operator id, a second id
 * and an optional command, and picks a startup path from the command. With no command, a SQLite
 * lookup of CNOD in CACINF chooses between the home page and the success page in the main window's
 * frame. The "PTS" command reads CAST values from SWS and CACINF, exits if both are zero, and
 * otherwise runs a database update and shuts down without showing a window. Any other command
 * holds a named mutex so only one instance shows the home page, and any exception also falls back
 * to the home page.
 */
using System;
using System.Threading;
using System.Windows;
using ActKey;
using System.Windows.Threading;

namespace Activation
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Kept in a static field so the owned mutex stays referenced while the process runs; it is
        /// assigned only on the other-command path.
        /// </summary>
        static Mutex mutex = null;
        public static string szOPID = "";
        public static string szPID = "";
        public static string szcmd = string.Empty;
        private App()
        {
        }
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                // For "A\B", szOPID is "A", szPID is "B" and szcmd stays empty; "A\B\PTS" sets
                // szcmd to "PTS". With four or more parts szcmd also stays empty. No argument, or
                // no backslash, throws here and the catch shows the home page.
                string[] szParts = e.Args[0].Split('\\');
                szOPID = szParts[0];
                szPID = szParts[1];
                if (szParts.Length == 3)
                    szcmd = szParts[2];
                Global.mainwindow = new MainWindow();
                if (szcmd == "")
                {
                    SqlLiteDataBase objsql = new SqlLiteDataBase();
                    // Single quotes in the id are doubled before being spliced into the SQL text.
                    // An empty or "0" CNOD leads to the home page, and any other value leads to
                    // the success page.
                    string szCNOD = objsql.ExecuteScalar("SELECT CNOD FROM CACINF where COPID ='" + szOPID.Replace("'", "''") + "' and CVSK='1'");
                    if (szCNOD == "" || szCNOD == "0")
                    {
                        Global.mainwindow = new MainWindow();
                        Global.mainwindow.Show();
                        Global.homepage = new HomePage();
                        Global.mainwindow.MainFrame.Content = Global.homepage;
                    }
                    else
                    {
                        Global.mainwindow = new MainWindow();
                        Global.mainwindow.Show();
                        Global.successpage = new SuccessPage1();
                        Global.mainwindow.MainFrame.Content = Global.successpage;

                    }
                }
                else if (szcmd == "PTS")
                {
                    Account_Activat objacc = new Account_Activat();
                    SqlLiteDataBase objsql = new SqlLiteDataBase();
                    // Both results must convert to integers; a value that cannot be converted
                    // throws and the catch shows the home page.
                    int SWScount = Convert.ToInt32(objsql.ExecuteScalar("SELECT [CAST] FROM SWS where COPID ='" + szOPID.Replace("'", "''") + "'"));
                    int CAcount = Convert.ToInt32(objsql.ExecuteScalar("SELECT [CAST] FROM CACINF where COPID ='" + szOPID.Replace("'", "''") + "'"));
                    if (SWScount == 0 && CAcount == 0)
                    {
                        // Exits the process at once, so the update below is skipped when both
                        // counts are zero.
                        Environment.Exit(0);
                    }
                    objacc.PTSUpdateDb(szOPID, szPID, szcmd);
                    Application.Current.Shutdown();

                }
                else
                {
                    bool createdNew;
                    // Requests initial ownership. createdNew is false when another process already
                    // created a mutex with this name, and this process then kills itself.
                    App.mutex = new Mutex(true, "CAT Suite", out createdNew);
                    if (!createdNew)
                    {
                        MessageBox.Show("CAT Suite is already running! Exiting the application.", "CAT Suite");
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                        return;
                    }
                    Global.mainwindow = new MainWindow();
                    Global.mainwindow.Show();
                    Global.homepage = new HomePage();
                    Global.mainwindow.MainFrame.Content = Global.homepage;
                }
            }
            catch (Exception)
            {
                Global.mainwindow = new MainWindow();
                Global.mainwindow.Show();
                Global.homepage = new HomePage();
                Global.mainwindow.MainFrame.Content = Global.homepage;
            }
        }

        /// <summary>
        /// Performs the same home-page steps as the fallback paths in OnStartup.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Global.mainwindow = new MainWindow();
            Global.mainwindow.Show();
            Global.homepage = new HomePage();
            Global.mainwindow.MainFrame.Content = Global.homepage;
        }
    }
}
