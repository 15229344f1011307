/*
 * Keeps a list of FilterViewModel rows in step with a shared collection of filter names. Changes
 * always go to the model collection, and Model_FiltersChanged reflects them in Items. A row's
 * remove request deletes its name from the model, which in turn removes the row.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class FiltersViewModel : ViewModelBase
    {
        private string _NewItemName;
        private ObservableCollection<string> ModelFilters;

        public FiltersViewModel(string displayName, ObservableCollection<string> filters)
        {
            DisplayName = displayName;
            
            Items = new ObservableCollection<FilterViewModel>();

            ModelFilters = filters;
            // Subscribing first and then seeding with AddFilters covers both the names already
            // present, which raise no Add event, and every later change.
            filters.CollectionChanged += Model_FiltersChanged;
            AddFilters(filters);

            // The command parameter is the text to add. A null parameter casts without error and
            // is then refused by CanAddItem.
            AddItemCommand = new RelayCommand(x => AddItem((string)x), x => CanAddItem((string)x));

            NewItemName = string.Empty;
        }

        public RelayCommand AddItemCommand { get; private set; }

        private void AddFilters(System.Collections.Generic.IEnumerable<string> filters)
        {
            foreach (string displayName in filters)
            {
                var filter = new FilterViewModel(displayName);
                Items.Add(filter);
                // Removal goes by name through the model, and ObservableCollection.Remove deletes
                // only the first equal string.
                filter.RequestRemoveItem += (f,e)=> ModelFilters.Remove(((FilterViewModel)f).DisplayName);
            }
        }

        /// <summary>
        /// Adds an item to the Model.
        /// Doesn't add it to the view, since the Model's CollectionChanged handler
        /// will do that.
        /// </summary>
        /// <param name="itemName"></param>
        public void AddItem(string itemName)
        {
            if(!CanAddItem(itemName))
                return;

            // The model check also stops a duplicate when a name is in ModelFilters but not yet in
            // Items.
            if(!ModelFilters.Contains(itemName))
                ModelFilters.Add(itemName);
        }

        public bool CanAddItem(string candidateItem)
        {
            // Names compare with exact, case-sensitive string equality, so "jpg" and "JPG" both
            // pass.
            return !string.IsNullOrEmpty(candidateItem)
                && !Items.Any(x => x.DisplayName == candidateItem);
        }

        /// <summary>
        /// Determines what to do with collection changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Model_FiltersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                IEnumerable<string> filters = e.NewItems.Cast<string>();
                AddFilters(filters);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                IEnumerable<string> filters = e.OldItems.Cast<string>();
                RemoveFilters(filters);
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                this.Items.Clear();
                // The sender is the model collection itself. Rebuilding from it after a Reset
                // restores every row, or none when the model was cleared.
                IEnumerable<string> filters = (IEnumerable<string>)sender;
                AddFilters(filters);
            }
        }

        public ObservableCollection<FilterViewModel> Items { get; private set; }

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
     
        private void RemoveFilters(System.Collections.Generic.IEnumerable<string> filters)
        {
            // The join picks every row whose name matches a removed name, so removing "png" drops
            // all "png" rows. ToList materializes the matches before Items is changed, because
            // changing a collection while enumerating it throws.
            var removeListing = (from item in Items
                                 join filter in filters on item.DisplayName equals filter
                                 select item).ToList();
            foreach (var item in removeListing)
                 Items.Remove(item);

        }
    }
}
