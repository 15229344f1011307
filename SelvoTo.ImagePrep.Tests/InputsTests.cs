/*
 * These tests cover the inputs panel of the main window view model. Each test starts with a fresh
 * temporary folder holding two 20x10 JPEGs and one PNG, and with a fresh FilesModel. A test
 * changes a setting through the Inputs view models, then checks two things: the FilesModel that
 * the view model writes into, and the names listed under Outputs. Reading the model directly shows
 * that a change made in the view reached the shared state, not only the view's own rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelvoTo.ImagePrep.Gui.Models;
using SelvoTo.ImagePrep.Gui.ViewModels;
using Xunit;

namespace SelvoTo.ImagePrep.Tests
{
    public class InputsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder and model,
        /// and Dispose deletes the folder afterwards.
        /// </summary>
        private readonly TestFolder Folder = new TestFolder();
        private readonly FilesModel Model = new FilesModel();

        public InputsTests()
        {
            Folder.AddImage("a.jpg", 20, 10);
            Folder.AddImage("b.jpg", 20, 10);
            Folder.AddImage("c.png", 20, 10);
        }

        public void Dispose()
        {
            Folder.Dispose();
        }

        /// <summary>
        /// The names are sorted, so each assertion is independent of the order the view model lists
        /// files in.
        /// </summary>
        private static IEnumerable<string> Listed(MainWindowViewModel viewModel)
        {
            return viewModel.Outputs.Files.Select(x => x.DisplayName).OrderBy(x => x);
        }

        [Fact]
        public void SourceFolderListsItsFiles()
        {
            // The subfolder's d.jpg must not show up in the first listing, and neither should
            // c.png under the default "*.jpg" filter.
            var other = Path.Combine(Folder.FullName, "other");
            Directory.CreateDirectory(other);
            File.Copy(Path.Combine(Folder.FullName, "a.jpg"), Path.Combine(other, "d.jpg"));
            // The directory is set on the model before the view model is built, so the first
            // listing comes from it.
            Model.Directory = Folder.FullName;
            var viewModel = new MainWindowViewModel(Model);

            Assert.Equal(new[] { "a.jpg", "b.jpg" }, Listed(viewModel));
            Assert.True(viewModel.Outputs.ProcessFiles.CanExecute(null));

            // Setting SourceDirectory has to write through to the model and also replace the
            // listed files.
            viewModel.Inputs.SourceDirectory = other;

            Assert.Equal(other, Model.Directory);
            Assert.Equal(new[] { "d.jpg" }, Listed(viewModel));
        }

        [Fact]
        public void FiltersChooseTheListedFiles()
        {
            var viewModel = new MainWindowViewModel(Model);
            viewModel.Inputs.SourceDirectory = Folder.FullName;
            var inclusion = viewModel.Inputs.InclusionFilters;
            var exclusion = viewModel.Inputs.ExclusionFilters;

            // Inclusion patterns add up: "*.png" joins the default "*.jpg", so all three files are
            // listed.
            inclusion.AddItemCommand.Execute("*.png");
            Assert.Equal(new[] { "a.jpg", "b.jpg", "c.png" }, Listed(viewModel));
            exclusion.AddItemCommand.Execute("b*");
            Assert.Equal(new[] { "a.jpg", "c.png" }, Listed(viewModel));
            // An empty pattern is refused, and so is "*.jpg", which is already in the list.
            Assert.False(inclusion.AddItemCommand.CanExecute(string.Empty));
            Assert.False(inclusion.AddItemCommand.CanExecute("*.jpg"));

            // Single() also asserts that exactly one exclusion row exists.
            exclusion.Items.Single().RemoveItem.Execute(null);

            Assert.Empty(Model.ExclusionFilters);
            Assert.Empty(exclusion.Items);
            Assert.Equal(new[] { "a.jpg", "b.jpg", "c.png" }, Listed(viewModel));
            // "[" stands for itself and "?" for any one character, as in the inclusion filters.
            exclusion.AddItemCommand.Execute("[ab].jpg");
            // No file is literally named "[ab].jpg", so only "?.png" removes anything here, which
            // is c.png.
            exclusion.AddItemCommand.Execute("?.png");
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, Listed(viewModel));
        }

        [Fact]
        public void ResizeSizesAreAddedEditedAndRemoved()
        {
            // The list starts with the four default sizes that StartTests checks.
            var sizes = new MainWindowViewModel(Model).Inputs.ResizePercentages;

            sizes.NewItemName = "half";
            sizes.NewItemPercentage = "50";
            sizes.AddItemCommand.Execute(null);

            var half = Model.ResizePercentages.Last();
            Assert.Equal("half", half.DirectoryName);
            Assert.Equal(50, half.Percentage);
            var row = sizes.Items.Last();
            Assert.Equal("half", row.DirectoryName);
            // Five inputs are refused: an empty name, the taken name "half", zero, a negative
            // number and text that is not a number.
            foreach (var candidate in new[] { new[] { "", "20" }, new[] { "half", "20" }, new[] { "x", "0" }, new[] { "x", "-5" }, new[] { "x", "abc" } })
            {
                sizes.NewItemName = candidate[0];
                sizes.NewItemPercentage = candidate[1];
                Assert.False(sizes.AddItemCommand.CanExecute(null));
            }

            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            // The row takes the percentage as text and stores it in the model as the number 60,
            // raising only "Percentage".
            row.Percentage = "60";
            Assert.Equal(60, half.Percentage);
            Assert.Equal(new[] { "Percentage" }, changed);

            // The row can still be removed after being renamed to the name of a default row, which
            // leaves the four defaults.
            row.DirectoryName = "5Percent";
            row.RemoveItem.Execute(null);
            Assert.DoesNotContain(half, Model.ResizePercentages);
            Assert.Equal(4, sizes.Items.Count);
        }
    }
}
