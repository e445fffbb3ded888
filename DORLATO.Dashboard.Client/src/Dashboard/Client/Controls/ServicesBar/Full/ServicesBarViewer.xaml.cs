/*
 * Code-behind for a user control whose only state is the Items dependency property, a list of
 * services bar items that a binding or caller can assign; the constructor loads the control's
 * markup.
 */
#region using

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using DORLATO.Dashboard.Core.BusinessEntities.ServicesBar;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.CoreUI.Helpers;
using DORLATO.Dashboard.Resources;

#endregion using

namespace DORLATO.Dashboard.Client.Controls.ServicesBar.Full
{
  public partial class ServicesBarViewer : UserControl
  {
    /// <summary>
    /// Registered with a null default, so Items stays null until something sets it.
    /// </summary>
    public static readonly DependencyProperty ItemsProperty =
      DependencyProperty.Register("Items", typeof (IList<ServicesBarItem>), typeof (ServicesBarViewer),
                                  new UIPropertyMetadata(null));

    #region Properties

    public IList<ServicesBarItem> Items
    {
      get { return (IList<ServicesBarItem>) GetValue(ItemsProperty); }
      set { SetValue(ItemsProperty, value); }
    }

    #endregion

    #region Constructor

    public ServicesBarViewer()
    {
      InitializeComponent();
    }

    #endregion
  }
}
