using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for FilesWorkspaceView.xaml
    /// </summary>
    public partial class FilesWorkspaceView : UserControl
    {
        public FilesWorkspaceView()
        {
            InitializeComponent();

        }
    }
}
