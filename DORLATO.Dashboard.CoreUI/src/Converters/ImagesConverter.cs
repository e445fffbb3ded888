using System;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.CoreUI.Converters
{
    /// <summary>
    /// Turns an image key into an ImageSource, and runs image loads one after the other on a
    /// background queue. A key is an ImageSource (given back as is), a Uri, the text of a uri
    /// (absolute, pack or a file path), the bytes of an encoded image or a stream holding one.
    /// </summary>
    public class ImagesConverter
    {
        /// <summary>
        /// Null when the factory has no helpers; loads then run inline in Enqueue.
        /// </summary>
        private IQueueHandlerHelper<Procedure> LoadsQueue { get; set; }

        public ImagesConverter()
        {
            if (Factory.Instance.Helpers != null)
            {
                this.LoadsQueue = Factory.Instance.Helpers.CreateAsynchronousHelper<Procedure>();
                this.LoadsQueue.Action = load => load();
                // A load that fails must not stop the loads queued after it.
                this.LoadsQueue.SwallowErrors = true;
            }
        }

        /// <summary>
        /// Queues a load. Loads run in the order they were queued.
        /// </summary>
        public void Enqueue(Procedure load)
        {
            if (this.LoadsQueue != null)
            {
                this.LoadsQueue.Enqueue(load);
            }
            else
            {
                load();
            }
        }

        /// <summary>
        /// Decodes the image now. With freeze set, the result is frozen so that an image decoded
        /// on a background thread can be shown on the UI thread. Returns null for a null key.
        /// </summary>
        /// <exception cref="NotSupportedException">The key is of no supported kind.</exception>
        public ImageSource GetImageSource(object value, bool freeze)
        {
            ImageSource imageSource = CreateImageSource(value);

            if (freeze && imageSource != null && imageSource.CanFreeze && !imageSource.IsFrozen)
            {
                imageSource.Freeze();
            }

            return imageSource;
        }

        private static ImageSource CreateImageSource(object value)
        {
            if (value == null)
            {
                return null;
            }

            var imageSource = value as ImageSource;
            if (imageSource != null)
            {
                return imageSource;
            }

            var uri = value as Uri;
            if (uri == null && value is string)
            {
                uri = new Uri((string)value, UriKind.RelativeOrAbsolute);
            }

            if (uri != null)
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.UriSource = uri;
                // OnLoad decodes the whole image now and releases the file or stream afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.EndInit();
                return bitmap;
            }

            var bytes = value as byte[];
            if (bytes != null)
            {
                using (var stream = new MemoryStream(bytes))
                {
                    return FromStream(stream);
                }
            }

            var source = value as Stream;
            if (source != null)
            {
                return FromStream(source);
            }

            throw new NotSupportedException(value.GetType().FullName);
        }

        private static ImageSource FromStream(Stream stream)
        {
            var bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.StreamSource = stream;
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.EndInit();
            return bitmap;
        }
    }
}
