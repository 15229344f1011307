/*
 * Mirrors one FileModel for display: it subscribes to the model's change events and copies its
 * progress, processing flag and message into its own notifying properties. The file name becomes
 * the display name once, at construction.
 */
using System;
using System.ComponentModel;
using SelvoTo.ImagePrep.Gui.Models;

namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class FileViewModel : ViewModelBase
    {
        #region Fields
        string _Message = string.Empty;
        bool _IsProcessing = false;
        double _Progress = 0;
        #endregion Fields

        #region Constructor
        public FileViewModel(FileModel fileModel)
        {
            if (fileModel == null) throw new ArgumentNullException("fileModel");
            
            fileModel.PropertyChanged += new PropertyChangedEventHandler(FileModel_PropertyChanged);
            // DisplayName is taken once, and a later FileName change on the model is not copied
            // here.
            this.DisplayName = fileModel.FileName;
        }
        #endregion Constructor

        #region Properties
        public string Message
        {
            get { return _Message; }
            private set
            {
                if (_Message == value) return;

                _Message = value;
                OnPropertyChanged("Message");
            }
        }
        public bool IsProcessing
        {
            get { return _IsProcessing; }
            set
            {
                if (_IsProcessing == value) return;

                _IsProcessing = value;
                OnPropertyChanged("IsProcessing");
            }
        }
        public double Progress
        {
            get { return _Progress; }
            set
            {
                if (_Progress == value) return;

                _Progress = value;
                OnPropertyChanged("Progress");
            }
        }
        #endregion Properties

        #region Private Methods
        /// <summary>
        /// Any property change on the model copies all three values, and each setter ignores an
        /// unchanged value, so only values that really differ raise a change. Message has a private
        /// setter, so its text can only come from the model.
        /// </summary>
        private void FileModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var fileModel = (FileModel)sender;
            this.Progress = fileModel.PercentProcessingComplete;
            this.IsProcessing = fileModel.IsProcessing;
            this.Message = fileModel.Message;
        }
        #endregion Private Methods
    }
}
