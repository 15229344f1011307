/*
 * These tests cover a processing run. Each test opens the temporary folder in a new view model and
 * installs OrderedContext as the thread's synchronization context. It then starts ProcessFiles and
 * uses RunUntil to pump the posted callbacks on the test thread until IsProcessing turns false.
 * Afterwards it checks the resized copies in each size folder, plus the message and progress
 * recorded for each file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using SelvoTo.ImagePrep.Gui.Models;
using SelvoTo.ImagePrep.Gui.ViewModels;
using Xunit;

namespace SelvoTo.ImagePrep.Tests
{
    public class ProcessFilesTests : IDisposable
    {
        private readonly TestFolder Folder = new TestFolder();
        private readonly OrderedContext Context = new OrderedContext();

        public void Dispose()
        {
            Folder.Dispose();
        }

        private MainWindowViewModel OpenFolder()
        {
            var viewModel = new MainWindowViewModel(new FilesModel());
            viewModel.Inputs.SourceDirectory = Folder.FullName;
            // The context is installed after construction and before any run starts, so the run's
            // posts queue up until a test calls RunUntil.
            SynchronizationContext.SetSynchronizationContext(Context);
            return viewModel;
        }

        [Fact]
        public void ProcessWritesEachSizeIntoItsFolder()
        {
            // Odd sizes check that dimensions are truncated. At 5%, 201x101 becomes 1005/100 by
            // 505/100, which is 10x5.
            Folder.AddImage("a.jpg", 201, 101);
            Folder.AddImage("b.jpg", 400, 300);
            var viewModel = OpenFolder();
            var progress = new List<double>();
            var fileA = viewModel.Outputs.Files.Single(x => x.DisplayName == "a.jpg");
            // With four sizes, progress is recorded once per size as 25, 50, 75 and then 100.
            fileA.PropertyChanged += (s, e) => { if (e.PropertyName == "Progress") progress.Add(fileA.Progress); };
            var closeRequested = false;
            viewModel.RequestClose += (s, e) => closeRequested = true;

            viewModel.Outputs.ProcessFiles.Execute(null);
            // During a run the workspace can't be closed, and the window's Closing handler cancels
            // the close.
            Assert.False(viewModel.CloseWorkspace.CanExecute(null));
            var closing = new CancelEventArgs();
            viewModel.Closing(null, closing);
            Assert.True(closing.Cancel);
            Context.RunUntil(() => !viewModel.Outputs.IsProcessing);

            foreach (var percent in new[] { 5, 10, 15, 30 })
            {
                var sizeFolder = Path.Combine(Folder.FullName, percent + "Percent");
                using (var copy = Image.FromFile(Path.Combine(sizeFolder, "a.jpg")))
                    Assert.Equal(new Size(201 * percent / 100, 101 * percent / 100), copy.Size);
                using (var copy = Image.FromFile(Path.Combine(sizeFolder, "b.jpg")))
                    Assert.Equal(new Size(400 * percent / 100, 300 * percent / 100), copy.Size);
            }
            Assert.All(viewModel.Outputs.Files, x => Assert.Equal("Resizing Completed", x.Message));
            Assert.All(viewModel.Outputs.Files, x => Assert.Equal(100, x.Progress));
            Assert.Equal(new double[] { 25, 50, 75, 100 }, progress);
            // Overall progress is a fraction, so 1 means every file is done.
            Assert.Equal(1, viewModel.Outputs.OverallProgress);
            viewModel.CloseWorkspace.Execute(null);
            Assert.True(closeRequested);
        }

        [Fact]
        public void CancelEndsTheFileWithNoCopies()
        {
            // a.jpg is a named pipe: the run can't read the image until the test writes it, after
            // the cancel, so no size is resized first.
            var path = Path.Combine(Folder.FullName, "a.jpg");
            // mkfifo is needed, so this test only runs where that command exists.
            Process.Start("mkfifo", path).WaitForExit();
            var viewModel = OpenFolder();

            using (var pipe = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
            {
                viewModel.Outputs.ProcessFiles.Execute(null);
                Assert.True(viewModel.Outputs.CancelProcessFiles.CanExecute(null));
                // The cancel comes before any image data has been written to the pipe.
                viewModel.Outputs.CancelProcessFiles.Execute(null);
                var image = new MemoryStream();
                using (var bitmap = new Bitmap(201, 101))
                    bitmap.Save(image, ImageFormat.Jpeg);
                // Writing a full JPEG and then closing the pipe lets the blocked read finish, so
                // the run can end.
                image.WriteTo(pipe);
            }
            Context.RunUntil(() => !viewModel.Outputs.IsProcessing);

            Assert.Equal("Cancelled", viewModel.Outputs.Files.Single().Message);
            // Only the pipe is left: no size folder or copy was created.
            Assert.Equal(new[] { path }, Directory.GetFiles(Folder.FullName, "*", SearchOption.AllDirectories));
        }

        [Fact]
        public void SizeThatCannotBeSavedIsReportedAndTheOthersAreSaved()
        {
            Folder.AddImage("a.jpg", 201, 101);
            // A file where the 10Percent folder should go.
            File.WriteAllText(Path.Combine(Folder.FullName, "10Percent"), string.Empty);
            var viewModel = OpenFolder();

            viewModel.Outputs.ProcessFiles.Execute(null);
            Context.RunUntil(() => !viewModel.Outputs.IsProcessing);

            // The message names the failing percentage, 10, followed by a space.
            Assert.Equal("Error processing resizes: 10 ", viewModel.Outputs.Files.Single().Message);
            // The failure at 10% doesn't stop the other sizes from being saved.
            foreach (var percent in new[] { 5, 15, 30 })
                Assert.True(File.Exists(Path.Combine(Folder.FullName, percent + "Percent", "a.jpg")));
        }
    }
}
