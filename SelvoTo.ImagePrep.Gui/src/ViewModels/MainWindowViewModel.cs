/*
 * Root view model of the main window. It builds the inputs and outputs view models over one shared
 * FilesModel and exposes a close command. Both the command and the window's Closing event use
 * CanClose, so the window stays open while any output is processing.
 */
using System;
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class MainWindowViewModel : ViewModelBase
    {
        private InputsViewModel _Inputs;

        public MainWindowViewModel(SelvoTo.ImagePrep.Gui.Models.FilesModel filesModel)
        {
            DisplayName = "Image Prep";

            this.Inputs = new InputsViewModel(filesModel);
            this.Outputs = new FilesViewModel( filesModel);
            
            // Running the command only raises RequestClose. The window's own Closing event then
            // checks CanClose again.
            this.CloseWorkspace = new RelayCommand(x=>OnRequestClose(),x=>CanClose());
        }

        public bool CanClose()
        {
            return !Outputs.IsProcessing;
        }
        public void Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling here also blocks closes that do not come from the command, such as the
            // title bar button.
            e.Cancel = !CanClose();
        }

        public RelayCommand CloseWorkspace { get; private set; }

        public InputsViewModel Inputs
        {
            get
            {
                return this._Inputs;
            }
            private set { this._Inputs = value; }
        }
        #region Request close [event]

        /// <summary>
        /// Raised when this workspace should be removed from the UI.
        /// </summary>
        public event EventHandler RequestClose;

        public FilesViewModel Outputs { get;private set; }

        #endregion // Request close [event]

        protected void OnRequestClose()
        {
            if (this.RequestClose != null)
                this.RequestClose(this, EventArgs.Empty);
        }
    }
}
