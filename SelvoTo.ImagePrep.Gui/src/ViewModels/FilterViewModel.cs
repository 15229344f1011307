/*
 * Wraps one filter name for display and turns its RemoveItem command into a RequestRemoveItem
 * event, so the owning list removes the name.
 */
using System;
using System.ComponentModel;
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class FilterViewModel : ViewModelBase
    {
        public FilterViewModel(string displayName)
        {
            DisplayName = displayName;
            RemoveItem = new RelayCommand(x=>OnRemoveItem());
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
