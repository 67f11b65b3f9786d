using System.Windows;

namespace Activation
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml: the window every page is shown in.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
