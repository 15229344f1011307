using System.Windows;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The main window; its content comes from the XAML.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
