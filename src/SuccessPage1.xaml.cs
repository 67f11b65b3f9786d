/*
 * Page shown after a successful activation. It offers only a support link, opened in the default
 * browser, and a close button that closes the main window and shuts the application down.
 */
using System.Windows;
using System.Windows.Controls;

namespace Activation
{
    /// <summary>
    /// Interaction logic for SuccessPage1.xaml
    /// </summary>
    public partial class SuccessPage1 : Page
    {
        public SuccessPage1()
        {
            InitializeComponent();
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
    }
}
