/*
 * Exposes the batch inputs for editing: the source folder, both filter lists and the resize
 * targets, each wrapped around the shared FilesModel. SourceDirectory and the model's Directory
 * are kept in step both ways.
 */
using System.ComponentModel;
using SelvoTo.ImagePrep.Gui.Models;

namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class InputsViewModel : ViewModelBase
    {
        #region Fields
        string _SourceDirectory = string.Empty;
        #endregion Fields

        #region Constructor
        public InputsViewModel(FilesModel filesModel)
        {
            filesModel.PropertyChanged += new PropertyChangedEventHandler(FilesModel_PropertyChanged);

            // This is copied before the self-subscription below is made, so the first assignment
            // is not written back to the model.
            this.SourceDirectory = filesModel.Directory;
            // A new path set here goes to the model, which rescans and raises Directory, which
            // sets this property back to the same value; the equality check then ends the round
            // trip.
            this.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "SourceDirectory")
                    filesModel.Directory = this.SourceDirectory;
            };
            this.ExclusionFilters = new FiltersViewModel("Exclusion Filters", filesModel.ExclusionFilters);
            this.InclusionFilters = new FiltersViewModel("Inclusion Filters", filesModel.InclusionFilters);
            this.ResizePercentages = new ResizePercentagesViewModel("Resize Percentages", filesModel.ResizePercentages);
        }
        #endregion Constructor

        #region Properties
        public FiltersViewModel ExclusionFilters { get; private set; }
        public FiltersViewModel InclusionFilters { get; private set; }
        public ResizePercentagesViewModel ResizePercentages { get; private set; }
        public string SourceDirectory
        {
            get { return _SourceDirectory; }
            set
            {
                if (_SourceDirectory == value) return;

                _SourceDirectory = value;
                OnPropertyChanged("SourceDirectory");
            }
        }
        #endregion Properties

        #region Private Methods
        /// <summary>
        /// This reacts to any property the model raises, not only Directory.
        /// </summary>
        private void FilesModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = (FilesModel)sender;
            this.SourceDirectory = model.Directory;
        }

        /// <summary>
        /// Accepts text that parses as a number above 0 and at most 100, so "100" passes while "0"
        /// and "abc" do not.
        /// </summary>
        private static bool ValidateIsPercentage(string value)
        {
            var result = false;
            var n = 0.0d;
            result = double.TryParse(value, out n);
            if (result)
                result = n > 0 && n <= 100;
            return result;
        }
        #endregion Private Methods
    }
}
