using System.Windows;
using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for FilterView.xaml
    /// </summary>
    public partial class FilterView : UserControl
    {
        public FilterView()
        {
            InitializeComponent();
        }
    }
}
