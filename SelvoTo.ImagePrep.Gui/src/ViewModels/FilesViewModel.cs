/*
 * Presents the model's file list to the UI and drives the batch commands. It keeps one
 * FileViewModel per FileModel in step with the model's Files through add, remove and reset
 * changes, and listens to each file to recompute OverallProgress. The commands call straight into
 * FilesModel, and they are enabled according to whether any file is processing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using SelvoTo.ImagePrep.Gui.Models;

namespace SelvoTo.ImagePrep.Gui.ViewModels
{
    public class FilesViewModel : ViewModelBase
    {
        #region Fields
        double _OverallProgress = 0;
        #endregion Fields

        #region Constructors
        public FilesViewModel(FilesModel filesModel)
        {
            // Files already in the model when this is built are taken at once; later changes
            // arrive through change events.
            filesModel.Files.CollectionChanged += new NotifyCollectionChangedEventHandler(FilesModel_FilesChanged);

            Files = new ObservableCollection<FileViewModel>();
            foreach (var file in filesModel.Files)
                AddFile(file);
            ProcessFiles = new RelayCommand(x => filesModel.ProcessFiles(), x => CanProcessFiles());
            CancelProcessFiles = new RelayCommand(x => filesModel.CancelProcessing(), x => CanCancelProcessingFiles());
        }
        #endregion Constructors

        #region Properties
        public RelayCommand CancelProcessFiles { get; private set; }
        public ObservableCollection<FileViewModel> Files { get; private set; }
        public bool IsProcessing
        {
            get
            {
                return Files.Any(x => x.IsProcessing);
            }
        }
        public double OverallProgress
        {
            get { return _OverallProgress; }
            private set
            {
                if (_OverallProgress == value) return;

                _OverallProgress = value;
                OnPropertyChanged("OverallProgress");
            }
        }
        public RelayCommand ProcessFiles { get; private set; }
        #endregion Properties

        #region Private Methods
        /// <summary>
        /// The FileViewModel is built before this handler is attached, so on each file event its
        /// Progress updates first and the count below already sees the new value.
        /// </summary>
        private void AddFile(FileModel file)
        {
            var fileViewModel = new FileViewModel(file);
            file.PropertyChanged += new PropertyChangedEventHandler(FileModel_PropertyChanged);
            Files.Add(fileViewModel);
        }

        private bool CanCancelProcessingFiles()
        {
            // Cancel is offered only while a file is processing, and Process below only when files
            // exist and none is processing, so at most one of the two is enabled.
            if (!(Files.Count > 0)) return false;

            var somethingProcessing = Files.Any(x => x.IsProcessing);
            if (somethingProcessing) return true;
            
            return false;
        }

        private bool CanProcessFiles()
        {
            if (!(Files.Count > 0)) return false;

            var somethingProcessing = Files.Any(x => x.IsProcessing);
            if (somethingProcessing) return false;

            return true;
        }

        private void FilesModel_FilesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (FileModel file in e.NewItems)
                {
                    AddFile(file);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                var files = e.OldItems.Cast<FileModel>();
                foreach (var file in files)
                {
                    RemoveFile(file);
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // On Reset the list is rebuilt from the sender's current contents; FilesModel
                // clears before refilling, so this is empty and the files follow as Add changes.
                Files.Clear();
                var files = (IEnumerable<FileModel>)sender;
                foreach (var file in files)
                {
                    AddFile(file);
                }
            }

            // Any change to the list, such as a folder or filter edit, starts overall progress
            // again from zero.
            OverallProgress = 0;
        }

        private void FileModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Progress is recounted only when a file's processing flag changes, and it is a
            // fraction: with 4 files of which 1 has Progress 100, OverallProgress is 1 / 4 = 0.25.
            if (e.PropertyName == "IsProcessing")
            {
                var filesComplete = Files.Count(x => x.Progress >= 100);
                OverallProgress = (double)filesComplete / Files.Count;
            }
        }

        private void RemoveFile(FileModel file)
        {
            // View models are matched by display name, so when two files share a name the first
            // one is removed, and First throws when none matches. Unsubscribing with a new
            // delegate works because delegates compare by target and method.
            var fileViewModel = Files.First(x => x.DisplayName == file.FileName);
            file.PropertyChanged -= new PropertyChangedEventHandler(FileModel_PropertyChanged);
            Files.Remove(fileViewModel);
        }
        #endregion Private Methods
    }
}
