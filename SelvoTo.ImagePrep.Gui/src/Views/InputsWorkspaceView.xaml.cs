/*
 * Lets the user pick the source folder with a Windows Forms folder dialog and shows the chosen
 * path in the SourceDirectory element.
 */
using System.Windows;
using System.Windows.Controls;

namespace SelvoTo.ImagePrep.Gui.Views
{
    /// <summary>
    /// Interaction logic for InputsWorkspaceView
    /// </summary>
    public partial class InputsWorkspaceView : UserControl
    {
        #region Constructor
        public InputsWorkspaceView()
        {
            InitializeComponent();
        }
        #endregion Constructor

        #region Event Handlers
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new System.Windows.Forms.FolderBrowserDialog();
            // The element's Content must be a string or null, or the cast throws, and the dialog
            // opens on that path.
            dialog.SelectedPath = (string)(SourceDirectory.Content);
            dialog.Description = "Select the folder that contains the images to be prepped.";
            var result = dialog.ShowDialog();

            // On cancel the shown path stays as it was.
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                SourceDirectory.Content = dialog.SelectedPath;
            }
        }
        #endregion Event Handlers
    }
}
