/*
 * This test checks the defaults a new view model shows: its title, a single "*.jpg" inclusion
 * filter, no exclusions and four resize sizes.
 */
using System.Linq;
using SelvoTo.ImagePrep.Gui.Models;
using SelvoTo.ImagePrep.Gui.ViewModels;
using Xunit;

namespace SelvoTo.ImagePrep.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheDefaultSettings()
        {
            var viewModel = new MainWindowViewModel(new FilesModel());

            Assert.Equal("Image Prep", viewModel.DisplayName);
            Assert.Equal(new[] { "*.jpg" }, viewModel.Inputs.InclusionFilters.Items.Select(x => x.DisplayName));
            Assert.Empty(viewModel.Inputs.ExclusionFilters.Items);
            // Each row's folder name is the percentage followed by "Percent".
            Assert.Equal(new[] { "5Percent 5", "10Percent 10", "15Percent 15", "30Percent 30" },
                         viewModel.Inputs.ResizePercentages.Items.Select(x => x.DirectoryName + " " + x.Percentage));
        }
    }
}
