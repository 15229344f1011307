using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for ResizePercentageView.xaml
    /// </summary>
    public partial class ResizePercentageView : UserControl
    {
        public ResizePercentageView()
        {
            // InitializeComponent loads the XAML-defined content and must run before any named
            // element of this control is touched.
            InitializeComponent();
        }
    }
}
