/*
 * Adds a notifying DisplayName, empty by default, to every view model.
 */
namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public abstract class ViewModelBase : NotifyPropertyChangedBase
    {
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (_DisplayName == value) return;

                _DisplayName = value;
                // The hook runs after the value is stored and before listeners are told of it.
                ValidateDisplayName();
                OnPropertyChanged("DisplayName");
            }
        }
        protected virtual void ValidateDisplayName() { }

        string _DisplayName = string.Empty;
    }

}
