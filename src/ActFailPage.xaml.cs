/*
 * Page shown after a failed activation. From here the user can go back to license entry, open the
 * support or purchase page in the default browser, or close the main window and shut the
 * application down.
 */
using System.Windows;
using System.Windows.Controls;

namespace Activation
{
    /// <summary>
    /// Interaction logic for ActFailPage.xaml
    /// </summary>
    public partial class ActFailPage : Page
    {
        public ActFailPage(bool bWipe)
        {
            InitializeComponent();
        }
        private void Contact_Support_Click(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// The shared license page is reused if it exists, with its text box cleared and its error
        /// label hidden so an old key and message don't reappear. CallActFail sets
        /// Global.licensepage to null, so after a failure a fresh page is usually built here.
        /// </summary>
        private void NeedHelp_Click(object sender, RoutedEventArgs e)
        {
            if(Global.licensepage== null)
                Global.licensepage = new LicensePage();
            else
            {
                Global.licensepage.License_TextBox.Text = "";
                Global.licensepage.RedText_License.Visibility = Visibility.Hidden;
            }
            Global.mainwindow.MainFrame.Content = Global.licensepage;
        }

        private void CustomerSupportLicense_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com/support");
        }

        private void Close_Prime_Click(object sender, RoutedEventArgs e)
        {
            Global.mainwindow.Close();
            Application.Current.Shutdown();
        }

        private void BuyMore_Click(object sender, RoutedEventArgs e)
        {
            // The purchase address comes from GetBuyUrl for the current App.szOPID, which falls
            // back to a fixed store address.
            System.Diagnostics.Process.Start(Global.GetBuyUrl(App.szOPID));
        }
    }
}
