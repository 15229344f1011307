/*
 * Bundles the output base directory with the resize settings to apply. The settings are copied
 * into a queue that keeps their given order, and the queue is exposed read-only for enumeration.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;

namespace SelvoTo.ImagePrep
{
public class ImageChangeProperties
{
    public DirectoryInfo BaseDirectory {get; private set;}
    public IEnumerable<ResizedImageProperties> ResizingProperties{get { return ResizeProperties; }}

    private ConcurrentQueue<ResizedImageProperties> ResizeProperties;

    public ImageChangeProperties(DirectoryInfo baseDirectory,
                                 IEnumerable<ResizedImageProperties> resizingProperties)
    {
        BaseDirectory = baseDirectory;
        // The queue copies the settings when it is built, so later changes to the caller's
        // collection do not affect the resizes.
        ResizeProperties = new ConcurrentQueue<ResizedImageProperties>(resizingProperties);
    }
}
}
