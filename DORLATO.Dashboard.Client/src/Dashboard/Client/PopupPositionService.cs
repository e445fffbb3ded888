using System.Collections.Generic;
using System.Windows;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Client.Properties;
using DORLATO.Dashboard.UI.Helpers;
using DORLATO.Dashboard.UI.Windows;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Columns grow leftwards from the right screen edge, each one filled from the bottom up; the
    /// stack top is always the column currently being filled.
    /// </summary>
    internal class PopupPositionService
    {
        // les colonnes sont placées vertical, sur l'axe des Y.
        // les colonnes sont places en partant du coté droit de l'écran. il faut leur
        // mettre un Left initial ( initialLeft)
        public Stack<PopupColumn> Columns { get; set; }

        // la taille de l'écran
        public Size PlacementSize { get; set; }

        public ILockHelper LockHelper { get; set; }



        public PopupPositionService()
        {
            Columns = new Stack<PopupColumn>();
            LockHelper = Factory.Instance.Helpers.CreateLockHelper();
            // With a zero default timeout, only the explicit PopupLockWait passed to each call
            // governs how long a caller waits for the lock.
            LockHelper.DefaultTimeout = System.TimeSpan.Zero;
        }

        // rend la prochaine position où la popup peut être mise
        public Point NextPosition(ExtendedPopup popup, Size popupSize)
        {
            var result = LockHelper.RunLockedFunction(Settings.Default.PopupLockWait,
                                                   () =>
                                                   {
                                                       // An empty stack also counts as full, so the first
                                                       // popup always creates the first column.
                                                       if (IsLastColumnFull(popupSize))
                                                       {
                                                           AddNewColumn();
                                                       }
                                                       var column = Columns.Peek();
                                                       // Position is the popup's top-left corner: right
                                                       // edge at InitialLeft, bottom at Top. Example:
                                                       // InitialLeft 1920, Top 1080, size 300x100 gives
                                                       // (1620, 980).
                                                       var position = new Point(column.InitialLeft - popupSize.Width, column.Top - popupSize.Height);
                                                       // Adding after computing the position lowers the
                                                       // column's Top, so the next popup stacks above this
                                                       // one.
                                                       column.Add(popup, popupSize);

                                                       return position;
                                                   });
            return result;
        }

        // remove the popup from the column it belongs to
        public void Remove(ExtendedPopup popup)
        {
            LockHelper.RunLockedProcedure(Settings.Default.PopupLockWait,
                                      () =>
                                      {
                                          // The popup's column is not recorded, so it is removed
                                          // from every column.
                                          foreach (var column in Columns)
                                          {
                                              column.Remove(popup);
                                          }
                                          // supprime toutes les colonnes vides en partant de la plus haute
                                          while (Columns.Count != 0)
                                          {
                                              var column = Columns.Peek();
                                              if (!column.IsEmpty) break;
                                              Columns.Pop();
                                          }
                                      });
        }

        // ajoute une nouvelle colonne
        void AddNewColumn()
        {
            double initialLeft;
            if (Columns.Count == 0)
            {
                initialLeft = this.PlacementSize.Width;
            }
            else
            {
                var lastColumn = Columns.Peek();
                // A new column starts just left of the previous one. Example: previous InitialLeft
                // 1920 and Width 300 give 1620.
                initialLeft = lastColumn.InitialLeft - lastColumn.Width;
            }
            var newColumn = new PopupColumn(PlacementSize.Height, initialLeft);
            Columns.Push(newColumn);
        }

        // indique si la dernière colonne peut recevoir une popup de la taille spécifiée
        private bool IsLastColumnFull(Size popupSize)
        {
            // Full when the popup would reach or pass the screen's top edge (Top minus height at
            // or below zero).
            return Columns.Count == 0 || Columns.Peek().Top - popupSize.Height <= 0;
        }

    }
}
