/*
 * Holds the state of one image batch: a source folder, wildcard inclusion and exclusion filters,
 * the resize targets, and the files that currently pass the filters. Setting Directory or editing
 * either filter collection rebuilds Files through UpdateFiles, so the list follows every change.
 * ProcessFiles passes one shared set of properties, built from the folder and the resize targets,
 * to each listed file. CancelProcessing asks each file to stop.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace SelvoTo.ImagePrep.Gui.Models
{
    public class FilesModel : NotifyPropertyChangedBase
    {
        #region Fields
        string _Directory;
        #endregion Fields

        #region Constructor
        public FilesModel()
        {
            ExclusionFilters = new ObservableCollection<string>();
            ExclusionFilters.CollectionChanged += (s, e) => UpdateFiles();
            InclusionFilters = new ObservableCollection<string>();
            // The default "*.jpg" is added before the change handler is attached, so filling the
            // filters does not run UpdateFiles while Directory is still null.
            InclusionFilters.Add("*.jpg");
            InclusionFilters.CollectionChanged += (s, e) => UpdateFiles();

            // Files must exist before Directory is set below, because that setter runs
            // UpdateFiles, which clears and refills this list.
            Files = new ObservableCollection<FileModel>();
            ResizePercentages = new ObservableCollection<ResizePercentageModel>();
            // Each entry pairs a name with a percentage, for example "10Percent" with 10, and
            // ProcessFiles turns each entry into resize properties.
            ResizePercentages.Add(new ResizePercentageModel("5Percent", 5));
            ResizePercentages.Add(new ResizePercentageModel("10Percent", 10));
            ResizePercentages.Add(new ResizePercentageModel("15Percent", 15));
            ResizePercentages.Add(new ResizePercentageModel("30Percent", 30));

            Directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
        }
        #endregion Constructor

        #region Properties
        public string Directory
        {
            get { return _Directory; }
            set
            {
                // A repeat of the same path returns here, so it neither raises a change nor
                // rescans the folder.
                if (_Directory == value) return;

                _Directory = value;
                OnPropertyChanged("Directory");
                UpdateFiles();
            }
        }
        public ObservableCollection<string> ExclusionFilters { get; private set; }
        public ObservableCollection<FileModel> Files { get; private set; }
        public ObservableCollection<string> InclusionFilters { get; private set; }
        public ObservableCollection<ResizePercentageModel> ResizePercentages { get; private set; }
        #endregion Properties

        #region Methods
        public void CancelProcessing()
        {
            foreach (var file in Files)
                file.Cancel();
        }
        
        public void ProcessFiles()
        {
            var dirInfo = new DirectoryInfo(Directory);
            // The resize list is built once per call and one properties object goes to every file,
            // so later edits to ResizePercentages affect only the next call.
            var resizedProperties = ResizePercentages.Select(x => new ResizedImageProperties(x.DirectoryName, (float)x.Percentage)).ToList();
            var properties = new ImageChangeProperties(dirInfo, resizedProperties);

            foreach (var file in Files)
                file.ProcessFile(properties);
        }
        #endregion Methods

        #region Private Methods
        private void UpdateFiles()
        {
            // DirectoryInfo throws on a null or empty path, and GetFiles throws when the folder
            // does not exist, so Directory must name an existing folder.
            var dirInfo = new DirectoryInfo(Directory);
            // A file matched by two inclusion patterns is listed once.
            var includedFiles = InclusionFilters.SelectMany(x => dirInfo.GetFiles(x)).GroupBy(x => x.FullName).Select(x => x.First());
            // Wildcards become anchored regexes: "*.tmp" becomes ^.*\.tmp$ and "?" any one
            // character. Everything else is escaped, and matching is case-sensitive.
            var ignoredFileRgxs = ExclusionFilters
                .Select(x => "^" + Regex.Escape(x).Replace("\\*", ".*").Replace("\\?", ".") + "$")
                .Select(x => new Regex(x))
                .ToList();

            // Clearing raises a Reset change and each Add raises its own Add change, so listeners
            // see the rebuild step by step; exclusions are tested against the file name only.
            Files.Clear();
            foreach (var file in includedFiles)
            {
                if (ignoredFileRgxs.Any(x => x.IsMatch(file.Name))) continue;
                Files.Add(new FileModel(file));
            }
        }
        #endregion Private Methods
    }
}
