using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DORLATO.Dashboard.CoreUI.Panels
{
    #region Definitions

    /// <summary>
    /// Holds one spanned run of columns, from ColumnIndexStart to ColumnIndexEnd, with the width it
    /// needs.
    /// </summary>
    internal class SimpleGridSpanDefinition
    {
        #region Public Properties

        public int ColumnIndexStart { get; private set; }

        public int ColumnIndexEnd { get; private set; }

        public double Width { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        public SimpleGridSpanDefinition(int columnIndexStart, int columnIndexEnd, double width)
        {
            ColumnIndexStart = columnIndexStart;
            ColumnIndexEnd = columnIndexEnd;
            Width = width;
        }

        #endregion Public Constructors
    }

    #endregion Definitions

    /// <summary>
    /// A simple <see cref="Grid"/> that doesnt define row and cell.
    /// not like a ListView you need define your column and row. Just put them one after another, respecting 
    /// the columns count defined.
    /// </summary>
    public class SimpleGrid : Panel
    {
        #region DependencyProperty Columns

        /// <summary>
        /// Provides the dependency property control that gets or sets the Columns property.
        /// </summary>
        public static readonly DependencyProperty ColumnsProperty =
            DependencyProperty.Register("Columns", typeof(int), typeof(SimpleGrid),
                new FrameworkPropertyMetadata(2, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Gets or sets the amount of columns per row will have.
        /// </summary>
        public int Columns
        {
            get { return (int)GetValue(ColumnsProperty); }
            set { SetValue(ColumnsProperty, value); }
        }

        #endregion DependencyProperty Columns

        #region DependencyProperty Rows Separator

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="RowSeparator"/> property.
        /// </summary>
        public static readonly DependencyProperty RowSeparatorProperty =
            DependencyProperty.Register("RowSeparator", typeof(int), typeof(SimpleGrid),
                new FrameworkPropertyMetadata(8, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Gets or sets the rows height separator.
        /// </summary>
        public int RowSeparator
        {
            get { return (int)GetValue(RowSeparatorProperty); }
            set { SetValue(RowSeparatorProperty, value); }
        }

        #endregion DependencyProperty Rows Separator

        #region DependencyProperty Columns Separator

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="ColumnSeparator"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnSeparatorProperty =
            DependencyProperty.Register("ColumnSeparator", typeof(int), typeof(SimpleGrid),
                new FrameworkPropertyMetadata(8, FrameworkPropertyMetadataOptions.AffectsMeasure));

        /// <summary>
        /// Gets or sets the columns width separator.
        /// </summary>
        public int ColumnSeparator
        {
            get { return (int)GetValue(ColumnSeparatorProperty); }
            set { SetValue(ColumnSeparatorProperty, value); }
        }

        #endregion DependencyProperty Columns Separator

        #region DependencyProperty ColumnIndexToStretch

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="ColumnIndexToStretch"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnIndexToStretchProperty =
            DependencyProperty.Register("ColumnIndexToStretch", typeof(int), typeof(SimpleGrid),
                new UIPropertyMetadata(-1));

        /// <summary>
        /// Gets or sets the column index that will be stretched to fill available width.
        /// </summary>
        public int ColumnIndexToStretch
        {
            get { return (int)GetValue(ColumnIndexToStretchProperty); }
            set { SetValue(ColumnIndexToStretchProperty, value); }
        }

        #endregion DependencyProperty ColumnIndexToStretch

        #region DependencyProperty ColumnSpan

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="ColumnSpan"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnSpanProperty =
            DependencyProperty.RegisterAttached("ColumnSpan", typeof(int), typeof(SimpleGrid),
                new UIPropertyMetadata(1));

        /// <summary>
        /// Gets the number of columns the element relativeSource to span.
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <returns>The number of columns to span</returns>
        public static int GetColumnSpan(DependencyObject obj)
        {
            return (int)obj.GetValue(ColumnSpanProperty);
        }

        /// <summary>
        /// Sets the number of columns the element relativeSource to span.
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <param name="value">The number of columns to span</param>
        public static void SetColumnSpan(DependencyObject obj, int value)
        {
            obj.SetValue(ColumnSpanProperty, value);
        }

        #endregion DependencyProperty ColumnSpan

        #region DependencyProperty Column

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="Column"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnProperty =
            DependencyProperty.RegisterAttached("Column", typeof(int?), typeof(SimpleGrid), new UIPropertyMetadata(null));

        /// <summary>
        /// Gets the column index the element relativeSource.
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <returns>The column index for the target element</returns>
        public static int? GetColumn(DependencyObject obj)
        {
            return (int?)obj.GetValue(ColumnProperty);
        }

        /// <summary>
        /// Sets the column index the element relativeSource.
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <param name="value">The column index for the target element</param>
        public static void SetColumn(DependencyObject obj, int? value)
        {
            obj.SetValue(ColumnProperty, value);
        }

        #endregion DependencyProperty Column

        #region DependencyProperty BreakRowAfter

        /// <summary>
        /// Provides the dependency property control that gets or sets the <see cref="BreakRowAfterProperty"/> property.
        /// </summary>
        public static readonly DependencyProperty BreakRowAfterProperty =
            DependencyProperty.RegisterAttached("BreakRowAfter", typeof(bool), typeof(SimpleGrid), new UIPropertyMetadata(false));

        /// <summary>
        /// Gets whether the target element will break the row after
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <returns>True if the element will be the last element of the row, otherwise false</returns>
        public static bool GetBreakRowAfter(DependencyObject obj)
        {
            return (bool)obj.GetValue(BreakRowAfterProperty);
        }

        /// <summary>
        /// Sets whether the target element will break the row after
        /// </summary>
        /// <param name="obj">The target element</param>
        /// <param name="value">True if the element will be the last element of the row, otherwise false</param>
        public static void SetBreakRowAfter(DependencyObject obj, bool value)
        {
            obj.SetValue(BreakRowAfterProperty, value);
        }

        #endregion DependencyProperty BreakRowAfter

        #region Public Methods

        /// <summary>
        /// Measures non-stretch columns first so the stretch column is measured against what width
        /// they leave; a width that does not fit only enlarges the panel and never drives the
        /// constraint below zero.
        /// </summary>
        protected override Size MeasureOverride(Size constraint)
        {
            SimpleGridCellsDefinitions definitions = new SimpleGridCellsDefinitions(InternalChildren, Columns, ColumnIndexToStretch);

            Size panelSize = new Size();

            // measure every element that's not stretch
            bool isFirst = true;

            // Columns are visited left to right and each one after the first visible column costs
            // one ColumnSeparator before it is measured.
            for (int i = 0; i < definitions.ColumnsCount; i++)
            {
                if (definitions.ColumnIndexToStretch == null || definitions.ColumnIndexToStretch.Value != i)
                {
                    MeasureColumnWithSeparator(i, ref isFirst, definitions, ref constraint, ref panelSize);
                }
            }

            // The stretch column goes last, so it gets the constraint left after every other
            // column and separator, e.g. 500 wide, columns 120 and 80 with separator 8 leave
            // 500-120-8-80-8 = 284.
            if (definitions.ColumnIndexToStretch != null)
            {
                MeasureColumnWithSeparator(definitions.ColumnIndexToStretch.Value, ref isFirst, definitions, ref constraint, ref panelSize);
            }

            // Row heights come from the definitions only after every child has been measured
            // above.
            definitions.CalculateMeasures();

            double[] rowsHeight = definitions.RowsHeight;
            foreach (double rowHeight in rowsHeight)
            {
                // Empty rows (height 0) add neither height nor a RowSeparator, matching the Y
                // advance in ArrangeOverride.
                if (rowHeight > 0)
                    panelSize.Height += rowHeight + this.RowSeparator;
            }

            return panelSize;
        }

        /// <summary>
        /// Measure a column but always adding the column separator and discounting from the contraint and adding to the panelSize
        /// </summary>
        /// <param name="columnIndex">the column index</param>
        /// <param name="isFirst">is the first column being measured</param>
        /// <param name="definitions">the definitions</param>
        /// <param name="constraint">the constraint to apply to</param>
        /// <param name="panelSize">the panelSize to add the measures</param>
        private void MeasureColumnWithSeparator(int columnIndex, ref bool isFirst, SimpleGridCellsDefinitions definitions, ref Size constraint, ref Size panelSize)
        {
            // The separator is charged before measuring so the column sees the width left after
            // it.
            if (!isFirst)
            {
                ApplyDiff(ref constraint, ref panelSize, ColumnSeparator);
            }

            double measuredColumn = MeasureColumn(columnIndex, definitions, constraint);

            // A column with no measurable element refunds the separator charged for it, so empty
            // columns take no space; isFirst stays true so the next real column pays no separator
            // either.
            if (measuredColumn == 0)
            {
                if (!isFirst)
                {
                    // this is a unmeasurable column, so should discard the column separator
                    ApplyDiff(ref constraint, ref panelSize, -1 * ColumnSeparator);
                }
            }
            else
            {
                ApplyDiff(ref constraint, ref panelSize, measuredColumn);
                isFirst = false;
            }
        }

        /// <summary>
        /// measure a column taking the highest element width and returning it.
        /// if the element has the column span greater than 1, the the element will be ignored
        /// </summary>
        /// <param name="columnIndex">the column index to measure</param>
        /// <param name="definitions">the definitions to obtain the elements present on the column</param>
        /// <param name="constraint">the constraint to apply to</param>
        /// <returns>the maximum element width</returns>
        private double MeasureColumn(int columnIndex, SimpleGridCellsDefinitions definitions, Size constraint)
        {
            // Returns 0 when the column has no elements or only spanning ones.
            double width = 0;

            for (int i = 0; i < definitions.RowsCount; i++)
            {
                UIElement element = definitions.Elements[i, columnIndex];
                if (element != null)
                {
                    // Every element is measured, spanning ones included, so their DesiredSize is
                    // set for arrange, but only single-column elements set the column width.
                    element.Measure(constraint);
                    int spanedColumnsCount = GetColumnSpan(element);

                    if (spanedColumnsCount <= 1)
                    {
                        width = Math.Max(element.DesiredSize.Width, width);
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a <see cref="T:System.Windows.Size"/>
        /// for a <see cref="T:System.Windows.FrameworkElement"/> derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The definitions are rebuilt from the children; measure results reach here only
            // through each child's DesiredSize.
            SimpleGridCellsDefinitions definitions = new SimpleGridCellsDefinitions(InternalChildren, Columns, ColumnIndexToStretch);
            definitions.CalculateMeasures();
            double[] columnsWidth = definitions.ColumnsWidth;
            double[] rowsHeight = definitions.RowsHeight;

            if (definitions.ColumnIndexToStretch != null)
            {
                // Stretching happens before the loop so X offsets of later columns use the
                // stretched width.
                StretchColumn(definitions.ColumnIndexToStretch.Value, columnsWidth, finalSize.Width);
            }

            Rect rect = new Rect();

            for (int rowIndex = 0; rowIndex < definitions.RowsCount; rowIndex++)
            {
                rect.X = 0;

                // Column positions advance even for empty cells, keeping every row aligned to the
                // same column grid.
                for (int columnIndex = 0; columnIndex < definitions.ColumnsCount; columnIndex++)
                {
                    UIElement element = definitions.Elements[rowIndex, columnIndex];
                    double width = columnsWidth[columnIndex];

                    if (element != null && element.Visibility != Visibility.Collapsed)
                    {
                        // only arange the element if it has been measured, otherwise is not used
                        if (element.DesiredSize.Height != 0)
                        {
                            // Elements with zero desired height skip arrange; the cell still
                            // consumes its column width below.
                            rect.Height = rowsHeight[rowIndex];

                            // treat the spaning of the columns
                            int spanedColumnsCount = SimpleGrid.GetColumnSpan(element);
                            if (spanedColumnsCount > 1)
                            {
                                // A span of n covers this column plus n-1 more and their n-1
                                // separators, e.g. widths 100, 50 and separator 8 with span 2 give
                                // 158; columnIndex + i must stay below ColumnsCount.
                                for (int i = 1; i < spanedColumnsCount; i++)
                                {
                                    width += columnsWidth[columnIndex + i] + this.ColumnSeparator;
                                }
                                // Skips the covered columns so the X advance after this adds the
                                // whole spanned width once.
                                columnIndex += spanedColumnsCount - 1;
                            }
                            rect.Width = width;

                            element.Arrange(rect);
                        }
                    }

                    // the x position represents a column, so must travel throught the columns
                    rect.X += width + this.ColumnSeparator;
                }

                // the y position represents a row and must be updated after all columns measured
                if (rowsHeight[rowIndex] > 0)
                    rect.Y += rowsHeight[rowIndex] + this.RowSeparator;
            }

            return finalSize;
        }

        /// <summary>
        /// Stretch a column to fill the finalSize
        /// </summary>
        /// <param name="columnIndex">the column index to stretch</param>
        /// <param name="columnsWidth">the columns width to calculate the new column to stretch</param>
        /// <param name="totalWidth">the totalWidth that will be filled by the stretch</param>
        private void StretchColumn(int columnIndex, double[] columnsWidth, double totalWidth)
        {
            // An index outside 0..Columns-1 leaves the widths unchanged.
            if (columnIndex >= 0 && columnIndex < this.Columns)
            {
                double width = totalWidth;

                for (int i = 0; i < this.Columns; i++)
                {
                    if (i != columnIndex)
                    {
                        // Every other column is subtracted with a separator, e.g. total 500,
                        // widths 120 and 80, separator 8 give 500-128-88 = 284.
                        width -= columnsWidth[i] + this.ColumnSeparator;
                    }
                }

                // calculates the new width, assuring to be positive
                columnsWidth[columnIndex] = Math.Max(width, 0);
            }
        }

        #region Utility Methods

        /// <summary>
        /// Apply a constraint diff on the a panel, assuring that negative values will not persist
        /// </summary>
        /// <param name="constraint">constraint to be decreased</param>
        /// <param name="panelSize">panel size to be increased</param>
        /// <param name="columnWidth">the width to be applied</param>
        private static void ApplyDiff(ref Size constraint, ref Size panelSize, double columnWidth)
        {
            // When the width exceeds what is left, the constraint is clamped to 0 while panelSize
            // still grows by the full amount, e.g. 30 left and 50 applied give constraint 0 and
            // panelSize +50.
            if (constraint.Width >= columnWidth)
            {
                constraint.Width -= columnWidth;
                panelSize.Width += columnWidth;
            }
            else
            {
                // A negative width, used to refund a separator, always takes this first branch and
                // returns the width to the constraint.
                panelSize.Width += columnWidth - constraint.Width;
                constraint.Width = 0;
            }
        }

        #endregion Utility Methods

        #endregion Public Methods
    }
}
