/*
 * A modal window for picking the mobile network operator. Showing it starts an operator scan
 * unless the shared context reports the list as fresh. The user can then pick an operator by hand
 * or switch back to automatic selection. SIM calls run through TaskManager background tasks and
 * report progress through a static OperatorsActionContext that every instance shares. That
 * context's Action value enables or disables the commands. After a successful set, network info is
 * refreshed and the window closes on its UI thread.
 */
#region using

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DORLATO.Dashboard.Client.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Common;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Windows;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Resources;
using DORLATO.Dashboard.Client.Common;

#endregion using

namespace DORLATO.Dashboard.Client.Windows
{
  public partial class SearchOperatorWindow : SimWindow
  {
    public static readonly DependencyProperty SelectedOperatorProperty =
      DependencyProperty.Register("SelectedOperator", typeof(NetworkOperator), typeof(SearchOperatorWindow), new UIPropertyMetadata(null));

    /// <summary>
    /// Static, so the operator list and the current action carry over between windows; the static
    /// constructor creates it before any instance reads it.
    /// </summary>
    public static OperatorsActionContext Context { get; set; }

    #region Property

    public ISimService SimService
    {
      get { return Services.DongleService.SimService; }
    }

    public NetworkOperator SelectedOperator
    {
      get { return (NetworkOperator)GetValue(SelectedOperatorProperty); }
      set { SetValue(SelectedOperatorProperty, value); }
    }

    #endregion Property

    #region Constructor

    static SearchOperatorWindow()
    {
      Context = new OperatorsActionContext();
    }

    public SearchOperatorWindow()
    {
      InitializeComponent();
    }

    public override bool ShowModal()
    {
      // The scan is started before the base call shows the window, and it is skipped when the
      // cached list is still fresh.
      if (!Context.AreOperatorsFresh())
      {
        SearchOperators();
      }

      return base.ShowModal();
    }

    #endregion Constructor

    #region Commands

    private void SearchOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // A new scan is allowed only while no scan or set is marked in progress.
      e.CanExecute = Context.Action == OperatorsAction.Nothing;
      e.Handled = true;
    }

    private void SearchOperator_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      SearchOperators();
      e.Handled = true;
    }

    private void SelectOperator_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      // The parameter must also be non-null; SelectOperator accepts either one operator or a list
      // of them.
      e.CanExecute = (Context.Action == OperatorsAction.Nothing) && (e.Parameter != null);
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

    #endregion Commands

    private void SearchOperators()
    {
      TaskManager.ExecuteBackground(OnceToken.OperatorsSearch, delegate
      {
        IList<NetworkOperator> opers = null;
        // Marks the search as running and clears the list first, so the commands disable while
        // GetOperators runs.
        UpdateOperators(opers, OperatorsAction.Search);
        try
        {
          opers = SimService.GetOperators();
        }
        finally
        {
          // Runs even if GetOperators throws; opers is then still null, so the context is left
          // with no list and Action back at Nothing.
          UpdateOperators(opers, OperatorsAction.Nothing);
        }
      });
    }

    /// <summary>
    /// Writes only the shared Context, so it needs no instance; the list is written before the
    /// action.
    /// </summary>
    private static void UpdateOperators(IList<NetworkOperator> opers, OperatorsAction action)
    {
      Context.Operators = opers;
      Context.Action = action;
    }

    private void SelectOperator(object param)
    {
      var op = param as NetworkOperator;
      if (op == null)
      {
        var opers = param as IList<NetworkOperator>;
        if (opers != null)
        {
          // For a list the first entry is taken, so the list must be non-empty.
          op = opers[0];
        }
      }

      // Any other parameter, including null, does nothing.
      if (op != null)
      {
        SelectOperator(op);
      }
    }

    private void SelectOperator(NetworkOperator networkOperator)
    {
      TaskManager.ExecuteBackground(delegate
      {
        try
        {
          // Set inside try so the finally resets it on failure too; EndOperation is reached only
          // on success, so a failed set leaves the window open.
          Context.Action = OperatorsAction.Set;
          SimService.SimHelper.SetManualOperator(networkOperator);
          EndOperation();
        }
        finally
        {
          Context.Action = OperatorsAction.Nothing;
        }
      });
    }

    private void GoAutomatic()
    {
      TaskManager.ExecuteBackground(delegate
      {
        try
        {
          Context.Action = OperatorsAction.Set;
          // Clears the manual choice with null before calling Register.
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
      SimService.MobileNetworkInfoService.Refresh();
      // EndOperation runs on a background thread, so Close is queued to the window's Dispatcher
      // instead of called directly.
      Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(Close));
    }

    private void operatorsTree_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // A click inside a nested ListBox other than operatorsTree selects, in operatorsTree, the
      // content of the item that holds that nested list.
      var ctrl = UIHelper.FindAncestor<ListBox>(e.OriginalSource as DependencyObject);
      if ((ctrl != null) && (ctrl != operatorsTree))
      {
        var item = UIHelper.FindAncestor<ListBoxItem>(ctrl);
        if (item != null)
        {
          operatorsTree.SelectedItem = item.Content;
        }
      }
    }

    private void operatorsTree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // The selection may be one operator or a list, and SelectOperator handles both.
      SelectOperator(operatorsTree.SelectedItem);
    }
  }
}
