using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for FileView.xaml
    /// </summary>
    public partial class FileView : UserControl
    {
        /// <summary>
        /// View for one file; its logic lives in the bound view model.
        /// </summary>
        public FileView()
        {
            InitializeComponent();
        }
    }
}
