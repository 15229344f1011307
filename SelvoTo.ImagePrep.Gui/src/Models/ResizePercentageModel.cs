/*
 * Holds one resize target, an output name and a percentage; each setter rejects bad values and
 * raises a change only when the value really changes.
 */
using System;

namespace SelvoTo.ImagePrep.Gui.Models
{
    public class ResizePercentageModel : NotifyPropertyChangedBase
    {
        #region Fields
        string _DirectoryName;
        double _Percentage;
        #endregion Fields

        #region Constructor
        public ResizePercentageModel(string directoryName, double percentage)
        {
            DirectoryName = directoryName;
            Percentage = percentage;
        }
        #endregion Constructor

        #region Properties
        public string DirectoryName
        {
            get { return _DirectoryName; }
            set
            {
                if (_DirectoryName == value) return;
                // An empty name also throws, as ArgumentNullException; the equality check above
                // runs first, so repeating the current value returns before validation.
                if (string.IsNullOrEmpty(value)) throw new ArgumentNullException();

                _DirectoryName = value;
                OnPropertyChanged("DirectoryName");
            }
        }
        public double Percentage
        {
            get { return _Percentage; }
            set
            {
                if (_Percentage == value) return;

                // Both ends are allowed, so 0 and 100 are accepted while 100.5 throws.
                if (value < 0 || value > 100) throw new ArgumentOutOfRangeException();

                _Percentage = value;
                OnPropertyChanged("Percentage");
            }
        }
        #endregion Properties
    }
}
