/*
 * A modal window that lists the mobile network operators reported by the SIM service and lets the
 * user pick one manually or return to automatic registration. All instances share one static
 * OperatorsActionContext, which holds the last operator list and the action in progress, so the
 * list survives between openings. The search and selection work runs on background tasks. The
 * command handlers are enabled only while that shared action is Nothing. A successful selection
 * refreshes the network info and closes the window on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.DashBoard.Client.Helpers;
using DORLATO.DashBoard.Core;
using DORLATO.DashBoard.Core.BusinessEntities;
using DORLATO.DashBoard.Core.Interfaces;
using DORLATO.DashBoard.Core.Utils;
using DORLATO.DashBoard.Interop;

namespace DORLATO.DashBoard.Client
{
    /// <summary>
    /// Logique d'interaction pour SearchOperatorWindow.xaml
    /// </summary>
    public partial class SearchOperatorWindow : SimWindow
    {
        public static readonly DependencyProperty SelectedOperatorProperty =
            DependencyProperty.Register(
        "SelectedOperator",
        typeof (NetworkOperator),
        typeof (SearchOperatorWindow),
        new UIPropertyMetadata(null));

        public static ISimService SimService
        {
            get { return Root.Services.Connection3GService.SimService; }
        }

        /// <summary>
        /// Shared across every window instance; created once in the static constructor.
        /// </summary>
        public static OperatorsActionContext Context { get; set; }

        public NetworkOperator SelectedOperator
        {
            get { return (NetworkOperator)GetValue(SelectedOperatorProperty); }
            set { SetValue(SelectedOperatorProperty, value); }
        }

        public SearchOperatorWindow()
        {
            InitializeComponent();
        }

        static SearchOperatorWindow()
        {
            Context = new OperatorsActionContext();
        }

        public override bool ShowModal()
        {
            // A new search runs only when the context reports its list as stale, so reopening soon
            // after a search shows the stored operators without querying again.
            if (!Context.AreOperatorsFresh()) SearchOperators();

            return base.ShowModal();
        }


        #region Commands

        private void SearchOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // This blocks a second search while a search or a selection is still running.
            e.CanExecute = (Context.Action == OperatorsAction.Nothing);
            e.Handled = true;
        }

        private void SearchOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SearchOperators();
            e.Handled = true;
        }

        private void SelectOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // The parameter must be non-null, so the command stays disabled when nothing is
            // selected.
            e.CanExecute = Context.Action == OperatorsAction.Nothing && e.Parameter != null;
            e.Handled = true;
        }

        private void SelectOperator_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SelectOperator(e.Parameter);
            e.Handled = true;
        }

        private void SetAutomatic_Executed(object sender, RoutedEventArgs e)
        {
            GoAutomatic();
            e.Handled = true;
        }

        #endregion

        #region Search

        private static void SearchOperators()
        {
            // OnceToken.OperatorsSearch is passed with the task, which is meant to keep the same
            // search from being queued twice.
            BaseWindow.TaskManager.ExecuteBackground(
                OnceToken.OperatorsSearch,
                () => {
                          var operators = default(IList<NetworkOperator>);
                          // The list is cleared and the action set to Search before the query, so
                          // bound views show the search state and the commands disable themselves.
                          UpdateOperators(operators, OperatorsAction.Search);
                          try
                          {
                              operators = SimService.GetOperators();
                          }
                          finally
                          {
                              // Runs even if GetOperators throws; in that case operators is still
                              // null, so the list stays empty and the action goes back to Nothing.
                              UpdateOperators(operators, OperatorsAction.Nothing);
                          }
                      });
        }

        private static void UpdateOperators(IList<NetworkOperator> opers, OperatorsAction action)
        {
            Context.Operators = opers;
            Context.Action = action;
        }

        #endregion

        #region Selection

        /// <summary>
        /// Accepts either a single operator or a list; for example, a list of three operators
        /// selects the first one. An empty list, null or any other type does nothing.
        /// </summary>
        private void SelectOperator(object param)
        {
            var operatorParam = param as NetworkOperator;
            if (operatorParam == null)
            {
                var opais = param as IList<NetworkOperator>;
                if (opais != null && opais.Count > 0)
                    operatorParam = opais[0];
            }
            if (operatorParam != null)
                SelectOperator(operatorParam);

        }

        private void SelectOperator(NetworkOperator networkOperator)
        {
            BaseWindow.TaskManager.ExecuteBackground(
                () =>
                    {
                        try
                        {
                            Context.Action = OperatorsAction.Set;
                            SimService.SimHelper.SetManualOperator(networkOperator);
                            // Reached only if SetManualOperator returns normally, so a failed
                            // selection leaves the window open.
                            EndOperation();
                        }
                        finally
                        {
                            // This resets the action even after an exception, so the commands are
                            // enabled again.
                            Context.Action = OperatorsAction.Nothing;
                        }
                    });
        }

        private void GoAutomatic()
        {
            BaseWindow.TaskManager.ExecuteBackground(
                () =>
                    {
                        try
                        {
                            Context.Action = OperatorsAction.Set;
                            // Clearing the manual operator with null and then calling Register
                            // switches the SIM back to automatic operator selection.
                            SimService.SimHelper.SetManualOperator(null);
                            SimService.SimHelper.Register();
                            EndOperation();
                        }
                        finally
                        {
                            Context.Action = OperatorsAction.Nothing;
                        }
                    });
        }

        public void EndOperation()
        {
            SimService.RasNetworkInfoService.Refresh();
            // This method is called from background tasks, so Close is marshalled to the UI
            // thread.
            BaseWindow.TaskManager.InvokeInUI(Close);
        }

        #endregion

        private void operatorsTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A click inside a nested ListBox would otherwise select an item only in that inner
            // list. The enclosing ListBoxItem's content is selected in operatorsTree instead, so a
            // later double-click acts on the outer entry.
            ListBox lb = TSUserControl.FindAncestor<ListBox>(e.OriginalSource as DependencyObject);
            if (lb != null)
            {
                if (lb != this.operatorsTree)
                {
                    ListBoxItem lbi = TSUserControl.FindAncestor<ListBoxItem>(lb);
                    if (lbi != null)
                    {
                        this.operatorsTree.SelectedItem = lbi.Content;
                    }
                }
            }
        }

        private void operatorsTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // This goes through the object overload, so a selected item that is an operator list
            // selects its first operator.
            SelectOperator(operatorsTree.SelectedItem);
        }
    }
}
