/*
 * Maintains a list of ResizePercentageViewModel rows that mirrors a shared collection of
 * ResizePercentageModel. New entries are checked by CanAddItem and added only to the model, and
 * Model_CollectionChanged creates, removes or rebuilds the rows. A row's remove request finds its
 * model by folder and percentage and deletes it, and the resulting Remove event removes the row.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using SelvoTo.ImagePrep.Gui.Models;
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class ResizePercentagesViewModel : ViewModelBase
    {
        private string _NewItemName;
        private string _NewItemPercentage;
        private ObservableCollection<ResizePercentageModel> ResizePercentageModels;

        public ResizePercentagesViewModel(string displayName, ObservableCollection<ResizePercentageModel> resizePercentageModels)
        {
            DisplayName = displayName;
            ResizePercentageModels = resizePercentageModels;
            
            // Existing models raise no Add event, so the loop below seeds the rows after Items
            // exists.
            resizePercentageModels.CollectionChanged += Model_CollectionChanged;
            AddItemCommand = new RelayCommand(x => AddItem(), x => CanAddItem());

            Items = new ObservableCollection<ResizePercentageViewModel>();

            NewItemName = string.Empty;
            NewItemPercentage = string.Empty;
            foreach (var rpm in resizePercentageModels)
                AddItem(rpm);
        }

        public RelayCommand AddItemCommand { get; private set; }

        /// <summary>
        /// Adds an item to the Model.
        /// Doesn't add it to the view, since the Model's CollectionChanged handler
        /// will do that.
        /// </summary>
        public void AddItem()
        {
            if(!CanAddItem())
                return;

            // Parse is safe here because CanAddItem has already accepted the text through TryParse
            // with the same culture, for example "50" becomes 50.
            var itemModel = new ResizePercentageModel(NewItemName, double.Parse(NewItemPercentage)); 
            ResizePercentageModels.Add(itemModel);
        }

        private void AddItem(ResizePercentageModel rpm)
        {
            var item = new ResizePercentageViewModel(rpm);
            Items.Add(item);
            // The handler receives the row as its sender and maps it back to its model.
            item.RequestRemoveItem += (f,e)=>RemoveItem((ResizePercentageViewModel)f);
        }
        public bool CanAddItem()
        {
            bool result=false;
            // Short-circuiting skips the percentage check when the name is empty or already used
            // by a row.
            result = !string.IsNullOrEmpty(NewItemName)
                && !Items.Any(x=>x.DirectoryName== NewItemName);

            if (result)
            {
                double percent;
                // The value must parse and be positive: "12.5" passes, while "0", "-5" and "NaN"
                // fail.
                result = double.TryParse(NewItemPercentage, out percent);
                if (result)
                    result = percent > 0;
            }

            return result;
        }

        public ObservableCollection<ResizePercentageViewModel> Items { get; private set; }

        /// <summary>
        /// Determines what to do with collection changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Each added model gets its own row, appended in the same order as the models.
                foreach (ResizePercentageModel model in e.NewItems)
                    AddItem(model);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Rows keep the models' order, so the removed rows stand at the models' index, even
                // where two rows share a folder name.
                var removeListing = Items.Skip(e.OldStartingIndex).Take(e.OldItems.Count).ToList();
                foreach (var item in removeListing)
                {
                    Items.Remove(item);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                Items.Clear();
                // The sender is the model collection, so the rows are rebuilt from whatever it
                // holds after the reset.
                var resizePercentageModels = (System.Collections.Generic.IEnumerable<ResizePercentageModel>)sender;
                foreach (ResizePercentageModel model in resizePercentageModels)
                    AddItem(model);
            }
        }

        public string NewItemName
        {
            get { return this._NewItemName; }
            set
            {
                if (this._NewItemName == value)
                    return;

                this._NewItemName = value;
                OnPropertyChanged("NewItemName");
            }
        }

        public string NewItemPercentage
        {
            get { return _NewItemPercentage; }
            set 
            {
                if (_NewItemPercentage == value)
                    return;

                _NewItemPercentage = value;
                OnPropertyChanged("NewItemPercentage");
            }
        }

        private void RemoveItem(ResizePercentageViewModel item)
        {
            // First throws InvalidOperationException when no model matches. When two models match
            // on both values, removing either one leaves the same data.
            var modelToRemove = ResizePercentageModels.First(x => x.Percentage == double.Parse(item.Percentage) && x.DirectoryName == item.DirectoryName);

            ResizePercentageModels.Remove(modelToRemove);
        }
    }
}
