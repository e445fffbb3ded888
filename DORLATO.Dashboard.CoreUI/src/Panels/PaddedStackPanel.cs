/*
 * Lays out children in a single row or column with a gap between them. Measure adds each visible
 * child's size plus the gap along the stacking axis and shrinks the space offered to later
 * children; the child picked by ElementToStretch is measured last with what is left. Arrange uses
 * either the fixed Separator or, when it is null, spreads the spare space evenly so the children
 * fill the final size, and gives the stretched child whatever the others do not use. Children that
 * are Collapsed or have a zero desired height are skipped in both passes.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.CoreUI.Panels
{
	public class PaddedStackPanel : Panel
	{
		/// <summary>
		/// When true, the gap after the last visible child is dropped, so the last child ends at
		/// the far edge.
		/// </summary>
		public static readonly DependencyProperty LastChildOnBottomProperty =
			DependencyProperty.Register(
				"LastChildOnBottom",
				typeof(bool),
				typeof(PaddedStackPanel),
				new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Sets a fixed gap; null switches to uniform spacing computed at arrange time from the
		/// spare space.
		/// </summary>
		public static readonly DependencyProperty SeparatorProperty =
			DependencyProperty.Register(
				"Separator",
				typeof(double?),
				typeof(PaddedStackPanel),
				new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// This gap is used while measuring when Separator is null, and as the uniform gap when
		/// children already fill the final size. Changing it does not by itself trigger a new
		/// measure.
		/// </summary>
		public static readonly DependencyProperty MinimalSeparatorProperty =
			DependencyProperty.Register(
				"MinimalSeparator",
				typeof(double),
				typeof(PaddedStackPanel),
				new PropertyMetadata(0d));

		public static readonly DependencyProperty OrientationProperty =
			DependencyProperty.Register(
				"Orientation",
				typeof(Orientation),
				typeof(PaddedStackPanel),
				new FrameworkPropertyMetadata(Orientation.Vertical,
					FrameworkPropertyMetadataOptions.AffectsMeasure));

		/// <summary>
		/// Index of the child that takes the leftover space; negative values count from the end, so
		/// -1 is the last child. The default Int32.MaxValue is never in range, so by default no
		/// child stretches.
		/// </summary>
		public static readonly DependencyProperty ElementToStretchProperty =
			DependencyProperty.Register(
				"ElementToStretch",
				typeof(int),
				typeof(PaddedStackPanel),
				new UIPropertyMetadata(Int32.MaxValue));

		public bool LastChildOnBottom
		{
			get { return (bool)GetValue(LastChildOnBottomProperty); }
			set { SetValue(LastChildOnBottomProperty, value); }
		}

		public Orientation Orientation
		{
			get { return (Orientation)GetValue(OrientationProperty); }
			set { SetValue(OrientationProperty, value); }
		}

		public double? Separator
		{
			get { return (double?)GetValue(SeparatorProperty); }
			set { SetValue(SeparatorProperty, value); }
		}

		public double MinimalSeparator
		{
			get { return (double)GetValue(MinimalSeparatorProperty); }
			set { SetValue(MinimalSeparatorProperty, value); }
		}

		public int ElementToStretch
		{
			get { return (int)GetValue(ElementToStretchProperty); }
			set { SetValue(ElementToStretchProperty, value); }
		}


		protected override Size MeasureOverride(Size constraint)
		{
			int visibleChildrenCount = 0;
			Size panelSize = new Size();
			double separator = Separator.HasValue ? (double)Separator : MinimalSeparator;
			// Keeps the original constraint, because constraint itself is reduced by
			// IncrementPanelSize as each child is added.
			Size childConstraint = constraint;
			UIElement childToStretch = GetChildToStretch();

			foreach (UIElement child in InternalChildren)
			{
				if (child == childToStretch || child.Visibility == Visibility.Collapsed)
				{
					// we'll proceed with stretched element below in the code
					continue;
				}

				child.Measure(constraint);
				if (IsCollapsed(child))
				{
					continue;
				}

				visibleChildrenCount++;
				IncrementPanelSize(ref constraint, ref panelSize, separator, child);
			}

			if (childToStretch != null)
			{
				// Measured after the others so it is offered only the space they left; no
				// separator is added after it.
				childToStretch.Measure(constraint);
				if (!IsCollapsed(childToStretch))
				{
					IncrementPanelSize(ref constraint, ref panelSize, 0, childToStretch);
				}
			}

			if (Separator.HasValue)
			{
				// A separator was added after every non-stretched child, so one is removed for the
				// last. Example, vertical, Separator 5, heights 10, 20 and 30: 15 + 25 + 35 = 75,
				// then 70.
				if (LastChildOnBottom && visibleChildrenCount > 1)
				{
					if (Orientation == Orientation.Vertical)
					{
						panelSize.Height -= separator;
					}
					else
					{
						panelSize.Width -= separator;
					}
				}
			}
			else
			{
				// With uniform spacing the panel asks for the whole of a finite available length,
				// so arrange has spare space to distribute.
				if (Orientation == Orientation.Vertical)
				{
					if (!Double.IsPositiveInfinity(childConstraint.Height))
					{
						panelSize.Height = Math.Max(panelSize.Height, childConstraint.Height);
					}
				}
				else
				{
					if (!Double.IsPositiveInfinity(childConstraint.Width))
					{
						panelSize.Width = Math.Max(panelSize.Width, childConstraint.Width);
					}
				}
			}

			return panelSize;
		}

		private UIElement GetChildToStretch()
		{
			int childToStretch;
			if (ElementToStretch < 0)
			{
				childToStretch = ElementToStretch + InternalChildren.Count;
			}
			else
			{
				childToStretch = ElementToStretch;
			}

			return (childToStretch >= 0 && childToStretch < InternalChildren.Count) ? InternalChildren[childToStretch] : null;
		}

		/// <summary>
		/// Adds the child's size plus separator along the stacking axis and keeps the largest
		/// cross-axis size. It lowers the remaining constraint, clamping it at zero rather than
		/// letting it go negative.
		/// </summary>
		private void IncrementPanelSize(ref Size constraint, ref Size panelSize, double separator, UIElement child)
		{
			Size ds = child.DesiredSize;

			if (Orientation == Orientation.Vertical)
			{
				double hAdd = ds.Height + separator;
				panelSize.Height = panelSize.Height + hAdd;
				if (hAdd < constraint.Height)
				{
					constraint.Height = constraint.Height - hAdd;
				}
				else
				{
					constraint.Height = 0;
				}

				panelSize.Width = Math.Max(panelSize.Width, ds.Width);
			}
			else
			{
				double wAdd = ds.Width + separator;
				panelSize.Width = panelSize.Width + wAdd;
				if (wAdd < constraint.Width)
				{
					constraint.Width = constraint.Width - wAdd;
				}
				else
				{
					constraint.Width = 0;
				}

				panelSize.Height = Math.Max(panelSize.Height, ds.Height);
			}
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			UIElement childToStretch = GetChildToStretch();
			double separtor = GetSepartor(finalSize);
			double stretchSize = GetStretchSize(finalSize, separtor, childToStretch);
			Rect arrangeSize = new Rect();

			foreach (UIElement child in InternalChildren)
			{
				if (child.Visibility == Visibility.Collapsed || IsCollapsed(child))
				{
					continue;
				}

				if (Orientation == Orientation.Vertical)
				{
					arrangeSize.Width = finalSize.Width;
					arrangeSize.Height = child == childToStretch ? stretchSize : child.DesiredSize.Height;
				}
				else
				{
					arrangeSize.Height = finalSize.Height;
					arrangeSize.Width = child == childToStretch ? stretchSize : child.DesiredSize.Width;
				}

				child.Arrange(arrangeSize);

				if (Orientation == Orientation.Vertical)
				{
					// The next child starts after this one plus one gap; the cross-axis offset
					// stays zero.
					arrangeSize.Y = arrangeSize.Y + arrangeSize.Height + separtor;
				}
				else
				{
					arrangeSize.X = arrangeSize.X + arrangeSize.Width + separtor;
				}
			}

			return finalSize;
		}

		/// <summary>
		/// Returns the final length minus each other visible child's desired size and one separator
		/// each, or 0 when no child stretches. Example: height 100, two other children of 20 and
		/// 30, separator 5: 100 - 25 - 35 = 40.
		/// </summary>
		private double GetStretchSize(Size finalSize, double separtor, UIElement childToStretch)
		{
			double result = 0;

			if (childToStretch != null)
			{
				if (Orientation == Orientation.Vertical)
				{
					result = finalSize.Height;
				}
				else
				{
					result = finalSize.Width;
				}

				foreach (UIElement child in InternalChildren)
				{
					if (child != childToStretch && child.Visibility != Visibility.Collapsed && !IsCollapsed(child))
					{
						if (Orientation == Orientation.Vertical)
						{
							result -= child.DesiredSize.Height + separtor;
						}
						else
						{
							result -= child.DesiredSize.Width + separtor;
						}
					}
				}
			}

			return result;
		}

		private bool IsCollapsed(UIElement child)
		{
			if (Orientation == Orientation.Vertical)
			{
				if (child.DesiredSize.Height == 0)
				{
					return true;
				}
			}
			else if (Orientation == Orientation.Horizontal)
			{
				if (child.DesiredSize.Height == 0)
				{
					return true;
				}
			}

			return false;
		}

		private double GetSepartor(Size finalSize)
		{
			if (Separator != null)
			{
				return Separator.Value;
			}

			return GetUniformSpaceSeparator(finalSize);
		}

		/// <summary>
		/// Divides the spare length by the number of gaps. Example, vertical, height 100, children
		/// 20 and 30: spare 50, so two gaps give 25 each and leave 25 after the last child, while
		/// LastChildOnBottom gives one gap of 50 and places the second child at 70–100. Returns 0
		/// when there are no gaps, and MinimalSeparator when there is no spare space.
		/// </summary>
		private double GetUniformSpaceSeparator(Size finalSize)
		{
			int visibleItemsCount = 0;
			double childrenSize = 0;
			foreach (UIElement child in InternalChildren)
			{
				if (child.Visibility == Visibility.Collapsed || IsCollapsed(child))
				{
					continue;
				}

				visibleItemsCount++;
				if (Orientation == Orientation.Vertical)
				{
					childrenSize += child.DesiredSize.Height;
				}
				else
				{
					childrenSize += child.DesiredSize.Width;
				}
			}

			if (LastChildOnBottom)
			{
				visibleItemsCount--;
			}

			if (visibleItemsCount <= 0)
			{
				return 0;
			}

			if (Orientation == Orientation.Vertical)
			{
				return (finalSize.Height > childrenSize)
					? (finalSize.Height - childrenSize) / visibleItemsCount
					: MinimalSeparator;
			}

			return (finalSize.Width > childrenSize) ? (finalSize.Width - childrenSize) / visibleItemsCount : MinimalSeparator;
		}
	}
}
