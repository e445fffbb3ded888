/*
 * A WPF user control whose only state is an IDongleService kept in a dependency property, so the
 * service can be set directly or through data binding; the layout comes from the paired XAML.
 */
using System.Windows;
using System.Windows.Controls;

using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Plugins.Mobile.Generic;
using DORLATO.Dashboard.Settings;

namespace DORLATO.Dashboard.Plugins.Mobile.Galvorio.Controls
{
  /// <summary>
  /// The interface element for the settings of the WebTrotter plugin
  /// </summary>
  public partial class WebTrotterSettingsControl : UserControl
  {


    #region Constructor/Destructor

    public WebTrotterSettingsControl()
    {
      // Builds the elements declared in the XAML; named elements are unusable before this runs.
      InitializeComponent();
    }

    #endregion



    #region Dependency Properties

    /// <summary>
    /// Default is null, so DongleService reads null until assigned or bound.
    /// </summary>
    public static readonly DependencyProperty DongleServiceProperty = DependencyProperty.Register(
      "DongleService", typeof(IDongleService), typeof(WebTrotterSettingsControl), new PropertyMetadata(null)
    );

    public IDongleService DongleService
    {
      get
      {
        return (IDongleService)GetValue(DongleServiceProperty);
      }
      set
      {
        SetValue(DongleServiceProperty, value);
      }
    }

    #endregion
  }

}
