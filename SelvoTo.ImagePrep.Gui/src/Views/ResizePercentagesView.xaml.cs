/*
 * Code-behind for the resize percentages view. The constructor only loads the XAML layout.
 */
using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for ResizePercentagesView.xaml
    /// </summary>
    public partial class ResizePercentagesView : UserControl
    {
        public ResizePercentagesView()
        {
            InitializeComponent();
        }
    }
}
