/*
 * Records one vertical stack of popups: where the stack starts, how high it has grown and how wide
 * its widest member is. Add and Remove run under a lock helper that waits PopupLockWait. Add moves
 * Top up by the new popup's height plus the vertical separator. Remove recomputes the width or Top
 * when it takes out the widest or the top-most popup.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.BusinessEntities;
using DORLATO.Dashboard.UI.Properties;

namespace DORLATO.Dashboard.UI.Helpers
{
    public class PopupColumn
    {
        public List<IPopupWindow> Popups { get; set; }
        public ILockHelper LockHelper { get; set; }
        /// <summary>
        /// Top starts at InitialTop and decreases as popups are stacked upward, so a smaller value
        /// is higher on screen.
        /// </summary>
        public double InitialTop { get; private set; }
        public double Top { get; private set; }
        public double InitialLeft { get; private set; }
        /// <summary>
        /// Widest popup width plus PopupColumnHorizontalSeparator; PopupPositionService places the
        /// next column this far to the left.
        /// </summary>
        public double Width { get; private set; }
        public bool IsEmpty
        {
            get
            {
                return this.Popups.Count == 0;
            }
        }

        public int Count
        {
            get
            {
                return this.Popups.Count;
            }
        }

        public PopupColumn()
        {
            LockHelper = DashBoard.Core.Factory.Instance.Helpers.CreateLockHelper();
            LockHelper.DefaultTimeout = TimeSpan.Zero;
            Popups = new List<IPopupWindow>();
        }

        public PopupColumn(double initialTop, double initalLeft) : this()
        {
            InitialTop = initialTop;
            Top = initialTop;
            InitialLeft = initalLeft;
        }

        public void Add(IPopupWindow popup, Size size)
        {
            LockHelper.RunLockedProcedure(GlobalSettings.Default.PopupLockWait, () => AddPopup(popup, size));
        }

        public bool Remove(IPopupWindow popup)
        {
            return LockHelper.RunLockedFunction<bool>(GlobalSettings.Default.PopupLockWait, () => RemovePopup(popup));
        }

        void AddPopup(IPopupWindow popup, Size size)
        {
            this.Popups.Add(popup);
            // Width only grows here; it shrinks only in RecalculateWidth after a removal.
            this.Width = Math.Max(Width, PreviewWidth(size.Width));
            this.Top = PreviewTop(size.Height);

            // popup.Top receives the column's new Top, which RecalculateHeight later reads back.
            popup.Top = this.Top;
        }

        public double PreviewTop(double height)
        {
            // Example: with Top 1040, a popup 200 high and a separator of 10, the next Top is 830.
            return this.Top - height - GlobalSettings.Default.PopupColumnVerticalSeparator;
        }

        double PreviewWidth(double width)
        {
            return width + GlobalSettings.Default.PopupColumnHorizontalSeparator;
        }

        bool RemovePopup(IPopupWindow popup)
        {
            int index = this.Popups.IndexOf(popup);
            if(index == -1)
                return false;

            this.Popups.RemoveAt(index);

            //Recalculate if we removed the widest
            if (PreviewWidth(popup.ActualWidth) >= this.Width)
                RecalculateWidth();

            //Recalculate if we removed the top one
            if (index >= this.Popups.Count)
                RecalculateHeight();
            
            return true;
        }

        
        void RecalculateHeight()
        {
            // Top becomes the smallest Top among the remaining popups, or InitialTop when the
            // column is now empty.
            double maxHeight = this.InitialTop;

            foreach (IPopupWindow popup in Popups)
                maxHeight = Math.Min(maxHeight, popup.Top);

            this.Top = maxHeight;
        }

        void RecalculateWidth()
        {
            double maxWidth = 0;
            foreach (IPopupWindow popup in Popups)
                maxWidth = Math.Max(maxWidth, PreviewWidth(popup.Width));
            this.Width = maxWidth;
        }
    }
}
