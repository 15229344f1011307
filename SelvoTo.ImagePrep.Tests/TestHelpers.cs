using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Collections.Concurrent;

namespace SelvoTo.ImagePrep.Tests
{
    /// <summary>
    /// A temporary folder for the images a test makes; deleted with everything in it on Dispose.
    /// </summary>
    public sealed class TestFolder : IDisposable
    {
        public TestFolder()
        {
            FullName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            Directory.CreateDirectory(FullName);
        }

        public string FullName { get; private set; }

        /// <summary>
        /// Saves a blank image of the given size, as PNG for a ".png" name and as JPEG otherwise.
        /// </summary>
        public void AddImage(string name, int width, int height)
        {
            using (var image = new Bitmap(width, height))
                image.Save(System.IO.Path.Combine(FullName, name), name.EndsWith(".png") ? ImageFormat.Png : ImageFormat.Jpeg);
        }

        public void Dispose()
        {
            Directory.Delete(FullName, true);
        }
    }

    /// <summary>
    /// Runs what a BackgroundWorker posts in the order posted, on the test's own thread, as WPF's
    /// dispatcher does.
    /// </summary>
    public sealed class OrderedContext : SynchronizationContext
    {
        private readonly BlockingCollection<Action> Posts = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            Posts.Add(() => d(state));
        }

        /// <summary>
        /// Runs the posts until done holds; throws if nothing is posted for 30 seconds.
        /// </summary>
        public void RunUntil(Func<bool> done)
        {
            Action post;
            while (!done())
            {
                if (!Posts.TryTake(out post, TimeSpan.FromSeconds(30)))
                    throw new TimeoutException("Nothing was posted.");
                post();
            }
        }
    }
}
