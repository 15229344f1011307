using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for FiltersView
    /// </summary>
    public partial class FiltersView : UserControl
    {
        /// <summary>
        /// View for an editable filter list; its logic lives in the bound view model.
        /// </summary>
        public FiltersView()
        {
            InitializeComponent();
        }
    }
}
