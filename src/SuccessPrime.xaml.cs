/*
 * Confirmation page that shows the user name and expiry text passed in by its creator, with a
 * support link opened in the default browser and a close button that shuts the application down.
 */
using System.Windows;
using System.Windows.Controls;

namespace Activation
{
    /// <summary>
    /// Interaction logic for SuccessPrime.xaml
    /// </summary>
    public partial class SuccessPrime : Page
    {
        /// <summary>
        /// Both strings go into their labels as given, with no formatting.
        /// </summary>
        public SuccessPrime(string user, string exp)
        {
            InitializeComponent();
            User_Licensed.Content = user;
            User_Licensed_Expiry.Content = exp;
        }

        private void Close_Prime_Click(object sender, RoutedEventArgs e)
        {
            Global.mainwindow.Close();
            Application.Current.Shutdown();
        }

        private void CustomerSupportLicense_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("https://www.nordenex.com/support");
        }
    }
}
