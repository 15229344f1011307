/*
 * Presents one folder-and-percentage entry for binding. Reads and writes go straight through to
 * the ResizePercentageModel, and model change notifications are re-raised under the same property
 * names. A remove click becomes a RequestRemoveItem event for the owning list.
 */
using System;
using System.ComponentModel;
using SelvoTo.ImagePrep.Gui.Models;
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class ResizePercentageViewModel : ViewModelBase
    {
        private ResizePercentageModel ResizePercentageModel;

        public ResizePercentageViewModel(ResizePercentageModel resizePercentageModel)
        {
            ResizePercentageModel = resizePercentageModel;
            resizePercentageModel.PropertyChanged += Model_PropertyChange;
            RemoveItem = new RelayCommand(x => OnRemoveItem());
        }

        private void Model_PropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Forwarding the name unchanged works because the wrapper properties use the same
            // names as the model's properties.
            OnPropertyChanged(e.PropertyName);
        }

        public string DirectoryName
        {
            get { return ResizePercentageModel.DirectoryName; }
            set {ResizePercentageModel.DirectoryName = value;}
        }
        
        public string Percentage
        {
            get { return ResizePercentageModel.Percentage.ToString(); }
            // double.Parse uses the current culture and throws FormatException on text that is not
            // a number, such as "abc".
            set { ResizePercentageModel.Percentage = double.Parse(value); }
        }

        protected void OnRemoveItem()
        {
            if (this.RequestRemoveItem != null)
                this.RequestRemoveItem(this, EventArgs.Empty);
        }

        public RelayCommand RemoveItem { get; private set; }

        public event EventHandler RequestRemoveItem;
    }
}
