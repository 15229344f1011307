/*
 * Describes one output size: a percentage of the original and a subdirectory name under a base
 * directory. SaveImage builds the subdirectory path, creates the directory on first use by this
 * instance, and writes the image there under the given file name in the given format.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SelvoTo.ImagePrep
{
public class ResizedImageProperties
{
    public string TargetDirName{get; private set;}
    public float ResizedPercentage{get; private set;}

    /// <summary>
    /// Set on the first save, so the existence check and any creation run only once per instance.
    /// </summary>
    private bool CheckedDirectoryExistence = false;
    private static readonly string Separator = Path.DirectorySeparatorChar.ToString();

    public ResizedImageProperties(string targetDirName, float resizedPercentage)
    {
        // The range 0 to 100 is inclusive. A value of 0 is accepted here, but ImageProcessor skips
        // it as zero-sized.
        if(resizedPercentage < 0 || resizedPercentage > 100)
            throw new ArgumentOutOfRangeException("resizedPercentage");
        // Both null and empty names raise ArgumentNullException.
        if(string.IsNullOrEmpty(targetDirName)) 
            throw new ArgumentNullException("targetDirName");

        this.TargetDirName = targetDirName;
        this.ResizedPercentage = resizedPercentage;
    }

    /// <summary>
    /// Builds baseDirectory plus TargetDirName with a single directory separator between them, e.g.
    /// "C:\out" and "small" give "C:\out\small" on Windows.
    /// </summary>
    private string SetupAndGetPath(DirectoryInfo baseDirectory)
    {
        string baseDirectoryStr = baseDirectory.FullName;
        
        string appendSlash = baseDirectoryStr.EndsWith(Separator) ? string.Empty : Separator;
        string targetDir = String.Format("{0}{1}{2}",baseDirectoryStr, appendSlash, TargetDirName);

        if(!CheckedDirectoryExistence) {
            CheckedDirectoryExistence = true;
            if(!Directory.Exists(targetDir))
                Directory.CreateDirectory(targetDir);
        }

        return targetDir;
    }

    public void SaveImage(DirectoryInfo baseDirectory, string fileName, Image image, ImageFormat imageFormat)
    {
        string targetPath = SetupAndGetPath(baseDirectory);
        // The file is placed directly in the target directory; for example, "C:\out\small" and
        // "photo.jpg" give "C:\out\small\photo.jpg".
        string appendSlash = targetPath.EndsWith(Separator) ? string.Empty : Separator;
        string savePath = String.Format("{0}{1}{2}",targetPath, appendSlash, fileName);
        image.Save(savePath, imageFormat);
    }
}
}
