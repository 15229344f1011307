/*
 * Tracks the resizing of one image file for display. ProcessFile starts an ImageProcessor on a new
 * BackgroundWorker and wires the worker's events back into this model. Each ImageProcessed event
 * becomes a ReportProgress call, which the ProgressChanged handler turns into
 * PercentProcessingComplete and Message. ProcessingCompleted then writes the final message, clears
 * IsProcessing and disposes the worker. Cancel has an effect only between ProcessFile and that
 * completion, while Worker is set.
 */
using System;
using System.ComponentModel;
using System.IO;

namespace SelvoTo.ImagePrep.Gui.Models
{
    public class FileModel : NotifyPropertyChangedBase
    {
        /// <summary>
        /// Source file handed to the ImageProcessor on each ProcessFile call.
        /// </summary>
        private FileInfo FileInfo;
        /// <summary>
        /// Holds the worker only while a run is active; it is null before the first run and again
        /// after ProcessingCompleted.
        /// </summary>
        private BackgroundWorker Worker;
        private string _FileName;
        private bool _IsProcessing = false;
        private string _Message = string.Empty;
        private double _PercentProcessingComplete = 0;

        public FileModel(FileInfo fileInfo)
        {
            FileInfo = fileInfo;
            FileName = fileInfo.Name;
            this.Worker = null;
        }

        public void Cancel()
        {
            // Skips the call when no run is active or when cancellation was already requested, so
            // repeated clicks do nothing.
            if (Worker != null && !Worker.CancellationPending)
            {
                Worker.CancelAsync();
            }
        }

        public bool IsProcessing
        {
            get { return _IsProcessing; }
            private set
            {
                // Returning on an equal value keeps bindings from receiving redundant change
                // notifications.
                if (this._IsProcessing == value)
                    return;

                this._IsProcessing = value;
                OnPropertyChanged("IsProcessing");
            }
        }

        public string FileName
        {
            get { return _FileName; }
            private set { _FileName = value; }
        }

        /// <summary>
        /// Handles ImageProcessed from the processor created in ProcessFile and reports through the
        /// field Worker, so it depends on Worker still being set when the event fires.
        /// </summary>
        private void ImageProcessed(object sender, ImageProcessedEventArgs e )
        {
            // The division is done in floating point before scaling, so 1 of 4 gives 25.
            var percentProcessed = (int)((double)e.NumberProcessed / e.TotalToProcess * 100d);
            // Example of the percentage: 3 of 4 gives 0.75 * 100 = 75. Only the last resize
            // (NumberProcessed equal to TotalToProcess) gets the completion text; earlier ones
            // report the percentage of the resize just done.
            var message = (e.NumberProcessed == e.TotalToProcess) ? e.FileName + " has completed all resizes" :
                String.Format("{0} was successfully resized by {1}%", e.FileName, e.ResizeLastProcessed);
            // ReportProgress needs WorkerReportsProgress, which ProcessFile sets, and it hands the
            // message to ProgressChanged as UserState.
            Worker.ReportProgress(percentProcessed, message );
        }

        public String Message
        {
            get { return _Message; }
            private set
            {
                if (this._Message == value)
                    return;

                this._Message = value;
                OnPropertyChanged("Message");
            }
        }

        public double PercentProcessingComplete
        {
            get { return _PercentProcessingComplete; }
            private set
            {
                if (this._PercentProcessingComplete == value)
                    return;

                this._PercentProcessingComplete = value;
                OnPropertyChanged("PercentProcessingComplete");
            }
        }

        private void ProcessingCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An error or a cancellation is checked first, because reading e.Result in either of
            // those states throws.
            if (e.Error != null)
                Message = "Error: " + e.Error.Message;
            if(e.Cancelled)
                Message = "Cancelled";
            if(e.Error == null && !e.Cancelled)
                Message = (String)e.Result;

            IsProcessing = false;
            var bw = (BackgroundWorker)sender;
            // Unsubscribing and clearing Worker return the model to its idle state, so a later
            // ProcessFile starts cleanly and Cancel does nothing in the meantime.
            bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(ProcessingCompleted);
            bw.Dispose();
            this.Worker = null;
        }

        public void ProcessFile(ImageChangeProperties imageChangeProperties)
        {
            // A fresh worker is built on every run because a disposed worker is never reused.
            Worker = new BackgroundWorker();
            Worker.WorkerSupportsCancellation = true;
            Worker.WorkerReportsProgress = true;

            var imageProcessor = new ImageProcessor(FileInfo, imageChangeProperties);
            imageProcessor.ImageProcessed += new ImageProcessedEventHandler(ImageProcessed);

            // The model shows "Queued" until the first progress report, since DoWork waits for a
            // thread pool thread.
            IsProcessing = true;
            PercentProcessingComplete = 0;
            Message = "Queued....";
            Worker.DoWork+=imageProcessor.ResizeImageAsync;
            Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ProcessingCompleted);
            Worker.ProgressChanged += (s,e) =>
            {
                PercentProcessingComplete = e.ProgressPercentage;
                Message = e.UserState.ToString();
            };
            // ProgressChanged and RunWorkerCompleted are raised through the synchronization
            // context captured here, so the property setters run on the calling thread.
            Worker.RunWorkerAsync();
        }

        private void Worker_ProgressChanged(object s, ProgressChangedEventArgs e)
        {
            PercentProcessingComplete = e.ProgressPercentage;
            Message = e.UserState.ToString();
        }
    }
}
