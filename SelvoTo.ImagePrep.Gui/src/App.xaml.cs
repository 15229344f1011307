using System.Threading;
using System.Windows;
using SelvoTo.ImagePrep.Gui.Models;

namespace SelvoTo.ImagePrep.Gui
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            int maxWorkerThreadsInPool, maxCompletionPostThreadsInPool;
            ThreadPool.GetMaxThreads(out maxWorkerThreadsInPool, out maxCompletionPostThreadsInPool);
            // Caps pool worker threads at the processor count, which limits how many files resize
            // at once; the completion-port limit is kept as it was.
            ThreadPool.SetMaxThreads(System.Environment.ProcessorCount, maxCompletionPostThreadsInPool);
            // Create the source data
            var filesModel = new FilesModel();
            var viewModel = new ViewModels.MainWindowViewModel(filesModel);

            // prepare view, cache and subscribe event to requestclose
            var view = new Views.MainWindow();
            // Closing through the command goes through the window's Closing event, so the
            // processing guard below still applies.
            viewModel.RequestClose += (s, f) => { view.Close(); };
            // Window close is cancelled while any output file is still processing.
            view.Closing += viewModel.Closing;
            // set as data context
            view.DataContext = viewModel;
            view.Show();
        }

    }

}
