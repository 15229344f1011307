/*
 * Carries one file's progress to event subscribers: the file name, how many resizes have succeeded
 * so far, how many are configured, and the percentage just finished.
 */
using System;

namespace SelvoTo.ImagePrep
{
public class ImageProcessedEventArgs : EventArgs
{
    public string FileName{get; private set;}
    /// <summary>
    /// Counts only successful resizes, so it can stay below TotalToProcess when some resizes fail
    /// or are skipped.
    /// </summary>
    public int NumberProcessed{get; private set;}
    public float ResizeLastProcessed{get; private set;}
    public int TotalToProcess{get; private set;}

    public ImageProcessedEventArgs(string fileName, int numberProcessed, int totalToProcess, float resizeLastProcessed)
    {
         this.FileName = fileName;
         this.NumberProcessed = numberProcessed;
         this.TotalToProcess = totalToProcess;
         this.ResizeLastProcessed = resizeLastProcessed;
    }
}
}
