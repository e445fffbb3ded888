/*
 * Places popups in columns that fill the work area from its bottom-right corner. Popups stack
 * upward, and a new column opens further left when the current one would reach the top edge.
 * Columns is a stack whose top is the column receiving new popups. NextPosition, Remove and
 * RefreshPopups each take the service's lock, waiting PopupLockWait, before touching it. The
 * work-area rectangle is read at construction and again on display-setting changes, which also
 * re-place the tracked popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Win32;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.UI.Windows.Native;
using DORLATO.Dashboard.UI.Properties;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;

namespace DORLATO.Dashboard.UI.Helpers
{
    public class PopupPositionService
    {
        /// <summary>
        /// SPI_GETWORKAREA, the SystemParametersInfo action that returns the screen area not
        /// covered by taskbars.
        /// </summary>
        const int SpiGetWorkArea = 48;

        public Size PixelsPlacementSize { get; private set; }

        /// <summary>
        /// Top-left corner of the work area in pixels, paired with PixelsPlacementSize.
        /// </summary>
        private Point pixelsPlacementOrigin;

        public Stack<PopupColumn> Columns { get; private set; }

        protected ILockHelper LockHelper { get; private set; }

        public PopupPositionService()
        {
            this.Columns = new Stack<PopupColumn>();
            LockHelper = DashBoard.Core.Factory.Instance.Helpers.CreateLockHelper();
            LockHelper.DefaultTimeout = TimeSpan.Zero;
            UpdateDevicePlacementRectangle();
            SystemEvents.DisplaySettingsChanged += SystemEvents_DisplaySettingsChanged;
        }

        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            UpdateDevicePlacementRectangle();
            RefreshPopups();
        }

        void UpdateDevicePlacementRectangle()
        {
            RECT r = new RECT();
            bool ok = Interop.SystemParametersInfo(SpiGetWorkArea, 0, ref r, 0);
            // On failure the previous rectangle is kept; before the first success, that is an
            // empty size at the origin.
            if (ok)
            {
                PixelsPlacementSize = new Size(r.Width, r.Height);
                pixelsPlacementOrigin = new Point(r.Left, r.Top);
            }

            TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, DiagnosticSwitches.Gui, "Popup pixels work area is {0}", PixelsPlacementSize);
        }

        public bool HasOneElement()
        {
            return (this.Columns.Count == 1 && this.Columns.Peek().Count == 1);
        }

        public Point NextPosition(IPopupWindow popup, Size popupSize)
        {
            Function<Point> lockedCallback = () => NextPositionUnlocked(popup, popupSize);
            Point point = LockHelper.RunLockedFunction(GlobalSettings.Default.PopupLockWait, lockedCallback);
            return point;
        }

        public void Remove(IPopupWindow popup)
        {
            Procedure lockedCallback = () => RemoveUnlocked(popup);
            LockHelper.RunLockedProcedure(GlobalSettings.Default.PopupLockWait, lockedCallback);
        }

        public void RefreshPopups()
        {
            LockHelper.RunLockedProcedure(GlobalSettings.Default.PopupLockWait, RefreshPopupsUnlocked);
        }

        private Point NextPositionUnlocked(IPopupWindow popup, Size popupSize)
        {
            //If the collection is empty or the top item is full
            if (IsLastColumnFull(popupSize))
                AddNewColumn();

            PopupColumn col = this.Columns.Peek();
            Point lp;

            // A WPF window with a presentation source gets the column's pixel position converted
            // to device-independent units for the returned point. The size is converted to pixels,
            // so the column keeps its record in pixels. Any other popup has both values used as
            // given.
            Window w = popup as Window;
            HwndSource source = w == null ? null : BaseWindow.GetWindowSource(w);
            if (source != null)
            {
                HwndTarget ct = source.CompositionTarget;
                
                Point temp = new Point(col.InitialLeft, col.Top);

                temp = ct.TransformFromDevice.Transform(temp);

                // The returned point is the popup's top-left corner: its right edge touches the
                // column's InitialLeft and its bottom edge the column's current Top, before Add
                // raises Top.
                lp = new Point(temp.X - popupSize.Width, temp.Y - popupSize.Height);

                popupSize = (Size)ct.TransformToDevice.Transform((Vector)popupSize);
            }
            else
            {
                lp = new Point(col.InitialLeft - popupSize.Width, col.Top - popupSize.Height);
            }

            // Example: InitialLeft 1920, Top 1040, a 300x200 popup and a vertical separator of 10
            // give a corner at (1620, 840) and leave Top at 830 for the next popup.
            col.Add(popup, popupSize);

            return lp;
        }

        private void RemoveUnlocked(IPopupWindow popup)
        {
            foreach (PopupColumn col in Columns)
            {
                // Looping until Remove returns false drops every occurrence of the popup,
                // duplicates included.
                while (col.Remove(popup)) { }
            }

            // Only empty columns at the top of the stack, the left-most ones, are popped; an empty
            // column beneath a non-empty one stays.
            while (this.Columns.Count != 0)
            {
                PopupColumn c = this.Columns.Peek();
                if (c.IsEmpty)
                    this.Columns.Pop();
                else
                    break;
            }
        }

        /// <summary>
        /// The first column starts at the work-area right edge; each later one sits to the left of the
        /// previous column by that column's widest popup plus the separator.
        /// </summary>
        void AddNewColumn()
        {
            double initialLeft;
            if (this.Columns.Count == 0)
                initialLeft = this.pixelsPlacementOrigin.X + this.PixelsPlacementSize.Width;
            else
            {
                // Example: a previous column at InitialLeft 1920 with Width 310 places the new one
                // at 1610.
                PopupColumn col = Columns.Peek();
                initialLeft = col.InitialLeft - col.Width;
            }
            PopupColumn pc = new PopupColumn(pixelsPlacementOrigin.Y + PixelsPlacementSize.Height, initialLeft);
            Columns.Push(pc);
        }

        /// <summary>
        /// Also true when there is no column yet, so the first popup always creates one.
        /// </summary>
        private bool IsLastColumnFull (Size popupSize)
        {
            // A column is full when the popup plus the separator would reach or cross the top edge
            // of the work area.
            return this.Columns.Count == 0 || Columns.Peek().PreviewTop(popupSize.Height) <= pixelsPlacementOrigin.Y;
        }

        void RefreshPopupsUnlocked()
        {
            List<IPopupWindow> pinned = new List<IPopupWindow>();
            List<IPopupWindow> unpinned = new List<IPopupWindow>();

            // Stack enumeration runs from the newest column to the oldest, and a popup found twice
            // is listed once.
            foreach (var column in Columns)
            {
                foreach (var popup in column.Popups)
                {
                    List<IPopupWindow> list = popup.IsPinned ? pinned : unpinned;
                    if (!list.Contains(popup))
                        list.Add(popup);
                }
            }

            // Columns are cleared before the popups are asked for new positions; pinned popups are
            // asked before unpinned ones.
            this.Columns.Clear();
            foreach (var popup in pinned)
                popup.GetNewPosition();

            foreach (var popup in unpinned)
                popup.GetNewPosition();
        }
    }
}
