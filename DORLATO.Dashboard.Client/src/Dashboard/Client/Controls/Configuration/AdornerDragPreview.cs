/*
 * Draws a translucent copy of a dragged element in the adorner layer of another element and moves
 * it by two offsets. The caller adds it to an AdornerLayer and sets LeftOffset and TopOffset as
 * the pointer moves. Each set asks the layer to update, which calls GetDesiredTransform again and
 * shifts the copy.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DORLATO.Dashboard.Client.Controls.Configuration
{
    /// <summary>
    /// The picture of the dragged services-bar item that follows the pointer over the list
    /// (ServicesBarEditor's drag and drop).
    /// </summary>
    internal class AdornerDragPreview : Adorner
    {
        private readonly Rectangle _preview;
        private double _leftOffset;
        private double _topOffset;

        public AdornerDragPreview(UIElement adornedElement, UIElement dragged)
            : base(adornedElement)
        {
            // The brush paints the dragged element's live look into a rectangle sized from its
            // rendered size at construction, so later resizing of the element does not resize the
            // copy.
            _preview = new Rectangle
                           {
                               Width = dragged.RenderSize.Width,
                               Height = dragged.RenderSize.Height,
                               Fill = new VisualBrush(dragged) { Opacity = 0.7 }
                           };
            // Lets hit tests pass through the copy to the elements under the pointer.
            IsHitTestVisible = false;
            AddVisualChild(_preview);
        }

        public double LeftOffset
        {
            get { return _leftOffset; }
            set { _leftOffset = value; UpdatePosition(); }
        }

        public double TopOffset
        {
            get { return _topOffset; }
            set { _topOffset = value; UpdatePosition(); }
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        /// <summary>
        /// The index is not checked because VisualChildrenCount reports a single child.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            return _preview;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _preview.Measure(constraint);
            return _preview.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _preview.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// Appends the offsets after the layer's own transform, so LeftOffset 40 and TopOffset 10
        /// show the copy 40 right of and 10 below the adorned element's origin.
        /// </summary>
        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            var result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            result.Children.Add(new TranslateTransform(_leftOffset, _topOffset));
            return result;
        }

        private void UpdatePosition()
        {
            // Parent is an AdornerLayer only after the adorner has been added to one; before that
            // the offsets are only stored.
            var layer = Parent as AdornerLayer;
            if (layer != null)
            {
                layer.Update(AdornedElement);
            }
        }
    }
}
