using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using DORLATO.Dashboard.Core;
using Factory = DORLATO.DashBoard.Core.Factory;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.CoreUI.Converters;
using DORLATO.Dashboard.Core.Common;
using System;
using DORLATO.Dashboard.Core.BusinessEntities;

namespace DORLATO.Dashboard.CoreUI.Controls
{
    /// <summary>
    /// Shows a asynchronous image.
    /// </summary>
    public class AsyncImage : Image
    {
        /// <summary>
        /// Cached image for fast loading these images again.
        /// </summary>
        public static IDictionary<object, ImageSource> Cache { get; set; }

        /// <summary>
        /// Gets or sets an indicator if this should be done asynchronously.
        /// </summary>
        /// <value><c>true</c> if [load asynchronously]; otherwise, <c>false</c>.</value>
        public bool LoadAsynchronously { get; set; }

        /// <summary>
        /// Dependency property reads and writes on this image go through this helper, as GetValue
        /// and SetValue below show.
        /// </summary>
        public TSDependencyPropertiesHelper TSDependencyPropsHelper { get; set; }

        public static readonly DependencyProperty AsyncSourceProperty = DependencyProperty.Register("AsyncSource", typeof(object), typeof(AsyncImage), 
            new UIPropertyMetadata(null, AsyncSourceChanged));
        /// <summary>
        /// The value to be turned into an image. It can be any key the images converter
        /// understands, and it is also used as the cache key.
        /// </summary>
        public object AsyncSource
        {
            get { return this.GetValue(AsyncSourceProperty); }
            set { this.SetValue(AsyncSourceProperty, value); }
        }

        /// <summary>
        /// Declared as object, so it can hold whatever SetImageSource produces. It is set through
        /// the helper.
        /// </summary>
        public new object Source
        {
            get { return this.GetValue(Image.SourceProperty); }
            set { this.SetValue(Image.SourceProperty, value); }
        }

        private static ImagesConverter ImagesConverter { get; set; }

        static AsyncImage()
        {
            // The cache is created only when the factory provides its list services. Otherwise
            // Cache stays null until someone assigns it, and a cache lookup fails.
            if ((Factory.Instance.Lists != null))
               AsyncImage.Cache = Factory.Instance.Lists.CreateThreadSafeDictionary<object, ImageSource>(false, false);

            // A single converter is shared by all AsyncImage instances, so every queued load goes
            // through the same converter.
            AsyncImage.ImagesConverter = new ImagesConverter();
        }

        public AsyncImage()
        {
            //we  load by default asynchronously.
            this.LoadAsynchronously = true;
            this.TSDependencyPropsHelper = new TSDependencyPropertiesHelper(this);
        }

        /// <summary>
        /// Because this hides the base GetValue, calls made through an AsyncImage reference go
        /// through the helper, while calls made through a base type reference do not.
        /// </summary>
        public new object GetValue(DependencyProperty dp)
        {
            return this.TSDependencyPropsHelper.GetValue(dp);
        }

        public void SetValue(DependencyProperty dp, object value)
        {
            this.TSDependencyPropsHelper.SetValue(dp, value);
        }

        private static void AsyncSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var asyncImage = d as AsyncImage;
            if (asyncImage != null)
            {
                asyncImage.SetImage(e.NewValue);
            }
        }

        /// <summary>
        /// Clears the image for null, shows a cached picture immediately, and otherwise loads it
        /// either queued or inline.
        /// </summary>
        private void SetImage(object value)
        {
            ImageSource imageSource;

            try
            {
                if (value == null)
                {
                    //to show empty images as well.
                    this.Source = null;
                    return;
                }

                //check cache first.
                if (AsyncImage.Cache.TryGetValue(value, out imageSource))
                {
                    this.Source = imageSource;
                }
                else
                {
                    if (this.LoadAsynchronously)
                    {
                        // The lambda captures this image. If AsyncSource changes before the queued
                        // load runs, the load still stores its result in the cache but assigns it
                        // to Source only while AsyncSource still holds the same value.
                        AsyncImage.ImagesConverter.Enqueue(() => this.SetImageSource(value));
                    }
                    else
                    {
                       SetImageSource(value);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing cache, is logged and leaves the image empty
                // instead of being passed on to the binding.
                TraceWriter.WriteException(TraceWriterLevel.Error, DiagnosticSwitches.Images, ex);
                this.Source = null;
            }
        }

        private void SetImageSource(object value)
        {
            var imageSource = AsyncImage.ImagesConverter.GetImageSource(value, true);
            // The loaded result is stored in the shared cache under the source value before it is
            // shown, so later images with the same value skip loading.
            AsyncImage.Cache[value] = imageSource;
            if (object.Equals(value, this.AsyncSource))
                this.Source = imageSource;
        }
    }
}
