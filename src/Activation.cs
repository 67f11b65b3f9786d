/*
 * Holds the shared page instances of the activation wizard and the code behind its home, license
 * entry and loading pages. Pages are switched by assigning a static Global field to
 * Global.mainwindow.MainFrame.Content, creating each page on first use and reusing it after that.
 * The license page sends the entered key as JSON to a web service. The reply's NOD and VSK values
 * decide the outcome: either the local SQLite CACINF row is rewritten as activated and the success
 * page shown, or the row is reset and the failure page shown. In both cases a 64-bit helper is
 * launched with a "+1+" or "+0+" argument carrying App.szOPID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

using ActKey;
using Newtonsoft.Json;
using System.Data.SQLite;
using System.Threading;
using System.Windows.Threading;
using Microsoft.Win32;

namespace Activation
{
    /// <summary>
    /// Static holder for the main window and one instance of each page. Page fields start null and
    /// are filled lazily by whichever handler first navigates to that page.
    /// </summary>
    class Global
    {
        public static MainWindow mainwindow;
        public static HomePage homepage;
        public static LicensePage licensepage;
        public static LoadingPage loadingpage;
        public static ActFailPage actfailpage;
        public static SuccessPage1 successpage;
        public static SuccessPrime successprime;
        /// <summary>
        /// Maps opid to a window name through the list from CNameandWNameofapp, builds a registry
        /// path under HKLM from that name, and returns the BUYURL value stored there. Any missing
        /// key, missing value or exception yields the fixed store address.
        /// </summary>
        public static string GetBuyUrl(string opid)
        {
            CNameandWNameofapp appinfo = new CNameandWNameofapp();
            List<_OPID_CName_WName_Data> list = appinfo.GetDetails();

            string WindowsName = "";
            foreach (_OPID_CName_WName_Data l in list)
            {
                // The first matching entry wins. If opid matches nothing, the name stays empty and
                // the registry path gets an empty name segment.
                if (l._OPID == opid)
                {
                    WindowsName = l.Window_Name;
                    break;
                }
            }
            // For opid "101" or "103" the registry name carries a suffix; for example, a window
            // name X becomes "X [Windows]".
            if (opid == "101" || opid == "103")
            {
                WindowsName += " [Windows]";
            }
            string szKey = "SOFTWARE\\CAT Business Solutions\\" + WindowsName + "\\0";
            string szWow6432Key = "SOFTWARE\\WOW6432Node\\CAT Business Solutions\\" + WindowsName + "\\0";
            try
            {
                RegistryView rview;
                // Picks the view matching the OS bitness, so a 32-bit process on 64-bit Windows
                // reads the 64-bit hive instead of being redirected.
                if (Environment.Is64BitOperatingSystem)
                {
                    rview = RegistryView.Registry64;
                }
                else
                {
                    rview = RegistryView.Registry32;
                }
                using (RegistryKey Parameters = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, rview).OpenSubKey(szKey))
                {
                    if (Parameters != null)
                    {
                        object BUYURL = Parameters.GetValue("BUYURL");
                        if (BUYURL!=null)
                            return BUYURL as string;
                        return "https://www.nordenex.com/store";
                    }
                    else
                    {
                        // When the key is absent from the chosen view, the explicit WOW6432Node
                        // path is tried under the same view. That is where 32-bit installers write
                        // on 64-bit Windows.
                        using (RegistryKey Wow6432Parameters = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, rview).OpenSubKey(szWow6432Key))
                        {
                            if (Wow6432Parameters != null)
                            {
                                object BUYURL = Wow6432Parameters.GetValue("BUYURL");
                                if (BUYURL != null)
                                    return BUYURL as string;
                                return "https://www.nordenex.com/store";
                            }
                            else
                                return "https://www.nordenex.com/store";
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Registry failures, such as denied access, end in the store address instead of
                // reaching the click handler.
                return "https://www.nordenex.com/store";
            }
        }
    }
    /// <summary>
    /// Interaction logic for HomePage.xaml
    /// </summary>
    public partial class HomePage
    {
        public HomePage()
        {
            InitializeComponent();
        }


        private void BuyNow_Home_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(Global.GetBuyUrl(App.szOPID));
        }


        /// <summary>
        /// Same reuse rule as ActFailPage: an existing license page is cleared rather than rebuilt.
        /// </summary>
        private void EnterLic_Home_Click(object sender, RoutedEventArgs e)
        {
            if (Global.licensepage == null)
                Global.licensepage = new LicensePage();
            else
            {
                Global.licensepage.License_TextBox.Text = "";
                Global.licensepage.RedText_License.Visibility = Visibility.Hidden;
            }
            Global.mainwindow.MainFrame.Content = Global.licensepage;
        }

        /// <summary>
        /// The hover handlers swap the button image between hover and normal resources packed in
        /// the application assembly.
        /// </summary>
        private void BuyNow_Home_MouseEnter(object sender, MouseEventArgs e)
        {
            string szImg = "pack://application:,,,/Image/button-hover.png";
            BuyNow_HomeImg.Source = new ImageSourceConverter().ConvertFromString(szImg) as ImageSource;
        }

        private void BuyNow_Home_MouseLeave(object sender, MouseEventArgs e)
        {
            string szImg = "pack://application:,,,/Image/button-normal.png";
            BuyNow_HomeImg.Source = new ImageSourceConverter().ConvertFromString(szImg) as ImageSource;
        }

        private void EnterLic_Home_MouseEnter(object sender, MouseEventArgs e)
        {
            string szImg = "pack://application:,,,/Image/button-hover.png";
            EnterLic_HomeImg.Source = new ImageSourceConverter().ConvertFromString(szImg) as ImageSource;
        }

        private void EnterLic_Home_MouseLeave(object sender, MouseEventArgs e)
        {
            string szImg = "pack://application:,,,/Image/button-normal.png";
            EnterLic_HomeImg.Source = new ImageSourceConverter().ConvertFromString(szImg) as ImageSource;
        }
        private void CustomerSupportHome_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com/support");
        }
    }
    /// <summary>
    /// Interaction logic for LicensePage.xaml
    /// </summary>
    public partial class LicensePage
    {
        /// <summary>
        /// Web-service client for this page. It supplies the activation URL, performs the call and
        /// launches the 64-bit helper.
        /// </summary>
        Request_Response_Webservice req_res = new Request_Response_Webservice();
        public LicensePage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQLite string literal; for
        /// example, ab'c becomes ab''c. A null value stays null.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void Back_License_Click(object sender, RoutedEventArgs e)
        {
            if (Global.homepage == null)
                Global.homepage = new HomePage();
            Global.mainwindow.MainFrame.Content = Global.homepage;
        }

        /// <summary>
        /// Checks run in order: connectivity first, then a non-empty key. Each failure shows its
        /// localized message from application resources in the red label, and only when both pass
        /// does activation proceed.
        /// </summary>
        private async void Activate_License_Click(object sender, RoutedEventArgs e)
        {
            string szSK2 = License_TextBox.Text;
            RedText_License.Visibility = Visibility.Hidden;
            NOD0.Visibility= Visibility.Collapsed;

            if (!GlobalClass.CheckConnection())
            {
                RedText_License.Content = Convert.ToString(Application.Current.Resources["NoInternet"]);
                RedText_License.Visibility = Visibility.Visible;
            }

            else if (szSK2.Length == 0)
            {
                RedText_License.Content = Convert.ToString(Application.Current.Resources["Enter_License_Error"]);
                RedText_License.Visibility = Visibility.Visible;
            }

            else
            {
                // Shows the loading page and yields for one second so it renders before the
                // web-service call, which then runs on the UI thread.
                if (Global.loadingpage == null)
                    Global.loadingpage = new LoadingPage();
                Global.mainwindow.MainFrame.Content = Global.loadingpage;
                await Task.Delay(1000);
                SqlLiteDataBase db = new SqlLiteDataBase();
                string szCACINFSK2 = db.ExecuteScalar("SELECT  CAST(CSK2 AS VARCHAR(255)) AS CSK2 FROM CACINF where  COPID = '" + SqlText(App.szOPID) + "'");
                string szSoftSK2 = db.ExecuteScalar("SELECT  CAST(CSK2 AS VARCHAR(255)) AS CSK2 FROM SWS where  COPID = '" + SqlText(App.szOPID) + "'");
                db.GetDataTable("select * from SWS where COPID = '" + SqlText(App.szOPID) + "'");

                string cpath = db.ExecuteScalar("SELECT  CAST(CPATH AS VARCHAR(255)) AS CPATH FROM CACINF where  COPID = '" + SqlText(App.szOPID) + "'");

                // Request body: EML fixed to "0", the product id from App.szPID, and the key as it
                // is in the text box.
                DYZO data = new DYZO()
                {
                    EML = "0",
                    PID = App.szPID,
                    SK2 = License_TextBox.Text
                };

                var ser = JsonConvert.SerializeObject(new GetDetailsJson_CATAPPINFO<DYZO>(data));
                string url = req_res.CATAPPUrl();
                string szres = req_res.CallWebService(ser, url);
                JsonStructures Details = JsonConvert.DeserializeObject<JsonStructures>(szres);
                // The key counts as accepted only when NOD and VSK are both non-empty and not "0".
                // Anything else resets the local record, reports "+0+" and shows the failure page.
                if (Details.DYZO.NOD != "" && Details.DYZO.NOD != "0" && Details.DYZO.VSK != "" && Details.DYZO.VSK != "0")
                {
                    // A negative day count such as "-1" passes the text checks but fails here, so
                    // it also takes the failure path.
                    if (Convert.ToInt32(Details.DYZO.NOD) > 0)
                    {
                        // The CACINF row for this OPID is reset first, then updated by COPID with
                        // the server's key, day count, CTAST set to "1" and VSK.
                        GlobalClass.CACINFDbReset(App.szOPID);

                        Dictionary<string, string> values = new Dictionary<string, string>();
                        values.Add("CSK2", Details.DYZO.SK2);
                        values.Add("CNOD", Details.DYZO.NOD);
                        values.Add("CTAST", "1");
                        values.Add("CVSK", Details.DYZO.VSK);

                        db.Update("CACINF", values, "COPID='" + SqlText(App.szOPID) + "'");

                        // The success page is shown before the confirmation link opens and before
                        // the other executable is notified.
                        CallActSuccess();
                        Account_Activat obj = new Account_Activat();
                        System.Diagnostics.Process.Start(obj.sendSuccessLink(App.szOPID, Details.DYZO.SK2));
                        SendMessageToexe obj_send = new SendMessageToexe();
                        // The message goes out on a background thread, so the UI isn't held up and
                        // the thread doesn't keep the process alive when the application shuts
                        // down.
                        Thread th = new Thread(() =>
                        {
                            obj_send.SendMessagemio("", App.szOPID, "SOLO");
                        });
                        // Setting the child thread as BackGround
                        th.IsBackground = true;
                        th.Start();

                        // The helper argument is "+1+" followed by the OPID on success (for
                        // example "+1+101") and "+0+" plus the OPID on both failure paths.
                        req_res.Launch64bitAppKey("+1+" + App.szOPID, App.szOPID);

                    }
                    else
                    {
                        GlobalClass.CACINFDbReset(App.szOPID);

                        req_res.Launch64bitAppKey("+0+" + App.szOPID, App.szOPID);

                        CallActFail();
                    }
                }
                else
                {
                    GlobalClass.CACINFDbReset(App.szOPID);

                    req_res.Launch64bitAppKey("+0+" + App.szOPID, App.szOPID);

                    CallActFail();
                }
            }
        }

        /// <summary>
        /// Clears the cached license and loading pages so the next visit builds them fresh, then
        /// shows the failure page, which is created once and reused.
        /// </summary>
        private void CallActFail()
        {
            Global.licensepage = null;
            Global.loadingpage = null;
            if (Global.actfailpage == null)
                Global.actfailpage = new ActFailPage(false);
            Global.mainwindow.MainFrame.Content = Global.actfailpage;
        }
        /// <summary>
        /// Mirrors CallActFail but shows the success page, also created once and reused.
        /// </summary>
        private void CallActSuccess()
        {
            Global.licensepage = null;
            Global.loadingpage = null;
            if (Global.successpage == null)
                Global.successpage = new SuccessPage1();

            Global.mainwindow.MainFrame.Content = Global.successpage;
        }

        private void CustomerSupportLicense_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com/support");
        }

        private void NOD0_Renew_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com");
        }
    }

    /// <summary>
    /// Interaction logic for LoadingPage.xaml
    /// </summary>
    public partial class LoadingPage
    {
        public LoadingPage()
        {
            InitializeComponent();
        }
        private void BtnNeedHelp_Click(object sender, RoutedEventArgs e)
        {
        }

        private void NeedHelp_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com/support");
        }

        /// <summary>
        /// Closes the main window first, then shuts the application down.
        /// </summary>
        private void Close_Prime_Click(object sender, RoutedEventArgs e)
        {
            Global.mainwindow.Close();
            Application.Current.Shutdown();
        }
    }
}
