/*
 * Places a panel's children into a row-by-column cell table and computes each column's width and
 * each row's height from the children's desired sizes. Placement walks the children in order,
 * filling columns left to right and starting a new row when a child requests a break or the
 * columns run out; SimpleGrid's attached column, span and break values steer that walk. The
 * constructor fixes the table size and contents. CalculateMeasures then fills ColumnsWidth and
 * RowsHeight, which start at zero, so the children must be measured first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DORLATO.Dashboard.CoreUI.Panels
{
	internal class SimpleGridCellsDefinitions
	{
		public double[] ColumnsWidth { get; private set; }

		public double[] RowsHeight { get; private set; }

		public int ColumnsCount
		{
			get { return ColumnsWidth.Length; }
		}

		public int RowsCount
		{
			get { return RowsHeight.Length; }
		}

		public int? ColumnIndexToStretch { get; private set; }

		public UIElement[,] Elements { get; private set; }

		protected UIElementCollection InternalChildren { get; private set; }


		/// <summary>
		/// Order matters: ColumnsWidth is allocated first because GetRowsCounts and
		/// CalculateColumnIdToStretch read the column count, and GetElements needs both counts.
		/// </summary>
		public SimpleGridCellsDefinitions(UIElementCollection children, int columnsCount, int columnIndexToStretch)
		{
			InternalChildren = children;
			ColumnsWidth = new double[columnsCount];
			RowsHeight = new double[GetRowsCounts()];
			ColumnIndexToStretch = CalculateColumnIdToStretch(columnIndexToStretch);
			Elements = GetElements();
		}

		public void CalculateMeasures()
		{
			List<SimpleGridSpanDefinition> spansList = new List<SimpleGridSpanDefinition>();
			// Columns form the outer loop, so by the time column j is done, every column that a
			// span ending at j covers already has its single-cell width.
			for (int j = 0; j < ColumnsCount; j++)
			{
				for (int i = 0; i < RowsCount; i++)
				{
					UIElement element = Elements[i, j];
					if (element == null)
					{
						continue;
					}

					RowsHeight[i] = Math.Max(RowsHeight[i], element.DesiredSize.Height);

					int columnSpan = SimpleGrid.GetColumnSpan(element);
					if (columnSpan > 1)
					{
						spansList.Add(new SimpleGridSpanDefinition(j, j + columnSpan - 1, element.DesiredSize.Width));
					}
					else
					{
						ColumnsWidth[j] = Math.Max(ColumnsWidth[j], element.DesiredSize.Width);
					}
				}

				// Width a span needs beyond its columns' current total goes to the stretch column
				// if the span covers it, otherwise to the span's first column. Example: a span
				// over columns 0–1 needing 100, with widths 30 and 40, adds 30.
				UpdateSpansWidth(spansList, j);
			}
		}

		private void UpdateSpansWidth(IEnumerable<SimpleGridSpanDefinition> spansList, int columnNumber)
		{
			foreach (SimpleGridSpanDefinition span in spansList)
			{
				if (span.ColumnIndexEnd != columnNumber)
				{
					continue;
				}

				double notStretchedWidth = span.Width;
				for (int i = span.ColumnIndexStart; i <= span.ColumnIndexEnd; i++)
				{
					notStretchedWidth = notStretchedWidth - ColumnsWidth[i];
				}

				if (notStretchedWidth <= 0)
				{
					continue;
				}

				int columnIndexToUpdate = GetColumnIndexToUpdate(span);
				ColumnsWidth[columnIndexToUpdate] = ColumnsWidth[columnIndexToUpdate] + notStretchedWidth;
			}
		}

		private int GetColumnIndexToUpdate(SimpleGridSpanDefinition span)
		{
			if (ColumnIndexToStretch.HasValue &&
				ColumnIndexToStretch.Value >= span.ColumnIndexStart &&
				ColumnIndexToStretch.Value <= span.ColumnIndexEnd)
			{
				return ColumnIndexToStretch.Value;
			}

			return span.ColumnIndexStart;
		}

		/// <summary>
		/// Starts at one row and counts each wrap, so a child that fills the last column adds a row
		/// even if no child follows. Two columns and four children of span 1 with no break give
		/// three rows, the last one empty with height 0.
		/// </summary>
		private int GetRowsCounts()
		{
			int columnCount = ColumnsWidth.Length;
			int rowsCount = 1;
			int columnNumber = 0;

			foreach (UIElement element in InternalChildren)
			{
				int? column = SimpleGrid.GetColumn(element);
				if (column.HasValue)
				{
					columnNumber = column.Value;
				}

				bool isBreakRowAfter = SimpleGrid.GetBreakRowAfter(element);
				if (!isBreakRowAfter)
				{
					// the next row is also placed within the current grid row
					int columnsSpan = SimpleGrid.GetColumnSpan(element);
					columnNumber = columnNumber + columnsSpan;
				}

				if (isBreakRowAfter || columnNumber >= columnCount)
				{
					// change row 
					columnNumber = 0;
					rowsCount++;
				}
			}

			return rowsCount;
		}

		/// <summary>
		/// Repeats the GetRowsCounts walk so each child lands in a row that was counted; cells
		/// covered by the rest of a span stay null.
		/// </summary>
		private UIElement[,] GetElements()
		{
			UIElement[,] result = new UIElement[RowsCount, ColumnsCount];
			int row = 0;
			int column = 0;

			foreach (UIElement element in InternalChildren)
			{
				int? columnToSet = SimpleGrid.GetColumn(element);
				if (columnToSet.HasValue)
				{
					column = columnToSet.Value;
				}

				result[row, column] = element;

				bool isBreakRowAfter = SimpleGrid.GetBreakRowAfter(element);

				if (!isBreakRowAfter)
				{
					// the next row is also placed within the current grid row
					int columnsSpan = SimpleGrid.GetColumnSpan(element);
					column = column + columnsSpan;
				}

				if (isBreakRowAfter || column >= ColumnsCount)
				{
					// change row 
					column = 0;
					row++;
				}
			}

			return result;
		}

		private int? CalculateColumnIdToStretch(int columnIndexToStretch)
		{
			int columnToStretch;
			// Negative indexes count from the end, so -1 in a three-column grid is column 2.
			if (columnIndexToStretch < 0)
			{
				columnToStretch = ColumnsCount + columnIndexToStretch;
			}
			else
			{
				columnToStretch = columnIndexToStretch;
			}

			if (columnToStretch < 0 || columnToStretch > ColumnsCount)
			{
				return null;
			}

			return columnToStretch;
		}
	}
}
