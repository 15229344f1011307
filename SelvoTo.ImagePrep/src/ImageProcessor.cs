/*
 * Produces scaled copies of one image file, one for each configured percentage, as a
 * BackgroundWorker DoWork handler. For each percentage, ResizeImageAsync computes a floored size,
 * draws the original into a new bitmap of that size, and hands the bitmap to
 * ResizedImageProperties.SaveImage. Each successful save raises ImageProcessed with a running
 * count. Failed or zero-sized resizes are collected into an error string. That string, or a
 * completion message, becomes the worker's Result. Cancellation is checked before the file is
 * opened and before each resize is drawn.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;


namespace SelvoTo.ImagePrep
{
public delegate void ImageProcessedEventHandler(object sender, ImageProcessedEventArgs e);

public class ImageProcessor
{
    private readonly FileInfo FileInfo;
    private readonly ImageChangeProperties ChangeProperties;
    public event ImageProcessedEventHandler ImageProcessed;

    public ImageProcessor(FileInfo fileInfo, ImageChangeProperties changeProperties)
    {
        this.FileInfo = fileInfo;
        this.ChangeProperties = changeProperties;
    }

    private Size CalculateNewSize(Size originalSize, float percentage)
    {
        // Percentages run from 0 to 100 and are scaled to a fraction; for example, 1001x750 at 50
        // gives 500.5 x 375, which floors to 500x375.
        float percent = percentage / 100;
        float newWidth = originalSize.Width * percent;
        float newHeight = originalSize.Height * percent;
        
        int flooredNewWidth = (int) Math.Floor(newWidth);
        int flooredNewHeight = (int) Math.Floor(newHeight);
        
        return new Size(flooredNewWidth, flooredNewHeight);
    }
    private void OnImageProcessed(int numberComplete, float resizeLastProcessed)
    {
        if(ImageProcessed != null)
        {
            // Re-enumerates the settings on each event to fill TotalToProcess.
            int resizesCount = ChangeProperties.ResizingProperties.Count();
            ImageProcessedEventArgs args = new ImageProcessedEventArgs(FileInfo.Name,
                                                                       numberComplete,
                                                                       resizesCount,
                                                                       resizeLastProcessed);
            ImageProcessed(this, args);
        }
    }

    /// <summary>
    /// Tries the draw and save at most twice. Success sets the counter to 2 to end the loop. A
    /// failure adds one, allowing one retry that redraws over the same bitmap. Returns false when
    /// both attempts throw.
    /// </summary>
    private bool ResizeAndSaveImage(Image originalImage, Image newImage,
                                    ResizedImageProperties resizePercentage)
    {
        bool success = false;
        int numAttemps = 0;
        do
        {
            try
            {
                ResizeImage(originalImage, newImage);
                resizePercentage.SaveImage(ChangeProperties.BaseDirectory, FileInfo.Name, newImage, originalImage.RawFormat);
                success = true;
                numAttemps = 2; //stop if no issues
            }
            catch(Exception e)
            {
                //If we hit an issue, just  retry
                Trace.WriteLine(String.Format("Issue processing {0} percentage {1}",
                                           FileInfo.Name, resizePercentage.ResizedPercentage));
                Trace.Indent();
                Trace.WriteLine(e.Message);
                Trace.WriteLine(e.StackTrace);
                Trace.Unindent();

            numAttemps++;
            }
        }while(numAttemps < 2);

        return success;
    }

    /// <summary>
    /// Scales the whole original onto the full bounds of newImage, so the output's proportions come
    /// only from the size chosen by CalculateNewSize.
    /// </summary>
    private static void ResizeImage(Image originalImage, Image newImage)
    {
        int newWidth = newImage.Width, newHeight = newImage.Height;
        using (var graphics = Graphics.FromImage(newImage))
        {
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.SmoothingMode = SmoothingMode.HighQuality;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.CompositingQuality = CompositingQuality.HighQuality;

            graphics.DrawImage(originalImage, 0, 0, newWidth, newHeight);
        }
    }

    /// <summary>
    /// Runs on the worker thread. A cancellation found before the file is opened or before any
    /// resize leaves Result unset.
    /// </summary>
    public void ResizeImageAsync(object sender, DoWorkEventArgs e)
    {
        BackgroundWorker worker = (BackgroundWorker) sender;
        if (worker.CancellationPending)
        {
            e.Cancel = true;
        } 
        else
        {
            int numberComplete = 0;
            // Percentages that fail or floor to zero pixels are appended to this prefix.
            string errors = "Error processing resizes: ";
            // The stream stays open for as long as the decoded image is used, because an Image
            // read from a stream needs its source stream open.
            using (FileStream fileStream = FileInfo.OpenRead())
            using (Image originalImage = Image.FromStream(fileStream))
            {
                foreach (var resize in ChangeProperties.ResizingProperties)
                {
                    Size newSize = CalculateNewSize(originalImage.Size, resize.ResizedPercentage);
                    // A size that floors to no pixels can't be made; it is listed with the errors.
                    if (newSize.Width == 0 || newSize.Height == 0)
                    {
                        errors += resize.ResizedPercentage + " ";
                        continue;
                    }
                    // A fresh bitmap is created and disposed for each percentage.
                    using (Bitmap newImage = new Bitmap(newSize.Width, newSize.Height))
                    {
                        //Stop resizing if cancellation is requested
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                            // Returning inside the using blocks still disposes the bitmap, image
                            // and stream.
                            return;
                        }
                        else {
                            bool success = ResizeAndSaveImage(originalImage, newImage, resize);
                            if(success) {
                                numberComplete++;
                                OnImageProcessed(numberComplete, resize.ResizedPercentage);
                            }
                            else
                                errors += resize.ResizedPercentage + " ";
                        }
                    }
                }
            }

            int resizesCount = ChangeProperties.ResizingProperties.Count();
            // With three resizes where 25 fails, Result is "Error processing resizes: 25 ". With
            // no resizes configured, 0 equals 0, so Result is "Resizing Completed".
            e.Result = resizesCount == numberComplete ? "Resizing Completed" : errors;
        }
    }
}
}
