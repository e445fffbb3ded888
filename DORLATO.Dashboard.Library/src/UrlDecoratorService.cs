using System;
using System.Collections.Generic;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Collections;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces.OperatorConfiguration;
using DORLATO.DashBoard.Core.EventArguments;
using Factory = DORLATO.DashBoard.Core.Factory;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// Url decorator service implementation.
 /// </summary>
 internal sealed class UrlDecoratorService : MinimalService, IUrlDecoratorService
 {
  private IFileLauncher fileLauncher;
  private IOperatorConfigurationService operatorConfiguration;
  private IUrlDecoratorUpdater urlDecoratorUpdater;
  private IThreadSafeList<Pair<Uri, UriComponents>> decoratedUrls;

  /// <summary>
  /// Gets the file launcher.
  /// </summary>
  /// <returns>The file launcher object.</returns>
  public IFileLauncher GetFileLauncher()
  {
   return fileLauncher;
  }

  /// <summary>
  /// Sets the file launcher.
  /// </summary>
  /// <param name="value">The file launcher object.</param>
  public void SetFileLauncher(IFileLauncher value)
  {
   fileLauncher = value;
  }

  /// <summary>
  /// Gets the configuration service operator.
  /// </summary>
  /// <returns>The service.</returns>
  public IOperatorConfigurationService GetOperatorConfiguration()
  {
   return operatorConfiguration;
  }

  /// <summary>
  /// Sets the configuration service operator.
  /// </summary>
  /// <param name="value">The service.</param>
  public void SetOperatorConfiguration(IOperatorConfigurationService value)
  {
   operatorConfiguration = value;
  }

  /// <summary>
  /// Gets the updater.
  /// </summary>
  /// <returns>The updater.</returns>
  public IUrlDecoratorUpdater GetUrlDecoratorUpdater()
  {
   return urlDecoratorUpdater;
  }

  /// <summary>
  /// Sets the updater.
  /// </summary>
  /// <param name="value">The updater.</param>
  public void SetUrlDecoratorUpdater(IUrlDecoratorUpdater value)
  {
   urlDecoratorUpdater = value;
  }

  /// <summary>
  /// Gets the component friendly name.
  /// </summary>
  public override string FriendlyName
  {
   get
   {
    return "Url decorator service";
   }
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="UrlDecoratorService"/> class.
  /// </summary>
  public UrlDecoratorService()
  {
   // The list is created once and then cleared and refilled on each operator change, so the
   // reference other code holds stays valid.
   SetDecoratedUrls(Factory.Instance.Lists.CreateThreadSafeList<Pair<Uri, UriComponents>>(false, false));
  }
  #region members

  /// <summary>
  /// Gets the uris that should be decorated, with the components to compare.
  /// </summary>
  /// <returns>The pairs.</returns>
  protected IThreadSafeList<Pair<Uri, UriComponents>> GetDecoratedUrls()
  {
   return decoratedUrls;
  }

  /// <summary>
  /// Sets the uris that should be decorated, with the components to compare.
  /// </summary>
  /// <param name="value">The pairs.</param>
  protected void SetDecoratedUrls(IThreadSafeList<Pair<Uri, UriComponents>> value)
  {
   decoratedUrls = value;
  }

  /// <summary>
  /// Perform initialization.
  /// </summary>
  public void Initialize()
  {
   // The updater is initialised before any handler is attached, so no launch can reach Decorate
   // before it is ready.
   GetUrlDecoratorUpdater().Initialize();
   SetUriComponents();
   // Handlers are attached here and never detached in the shown code, so Initialize must be called
   // only once per instance.
   GetFileLauncher().LaunchingUrl += new EventHandler<ElementEventArgs<string>>(OnFileLauncherLaunchingUrl);
   GetOperatorConfiguration().CurrentChanged += new EventHandler<ElementEventArgs<IOperatorConfiguration>>(OnCurrentOperatorChanged);
  }

  /// <summary>
  /// Handle FileLauncherLaunchingUri event.
  /// </summary>
  /// <param name="sender">Sender object</param>
  /// <param name="e">Event argument.</param>
  private void OnFileLauncherLaunchingUrl(object sender, ElementEventArgs<string> e)
  {
   // The URL is changed only while the service is active; otherwise it is launched exactly as
   // given.
   if (IsActive)
   {
    if (IsAutoDecoredUrl(e.Element))
    {
     // The rewrite goes through e.Element, so the launcher opens the returned URL; on any failure
     // Decorate returns the original.
     e.Element = Decorate(e.Element, false);
    }
   }
  }

  /// <summary>
  /// Called when current oeprator changed.
  /// </summary>
  /// <param name="sender">Sender.</param>
  /// <param name="e">Event arguments.</param>
  private void OnCurrentOperatorChanged(object sender, EventArgs e)
  {
   SetUriComponents();
  }

  /// <summary>
  /// Sets the uri components it those Uris that should be decorated.
  /// </summary>
  private void SetUriComponents()
  {
   // Clear then refill is not atomic, so a launch during an operator change may briefly match
   // nothing and stay undecorated.
   GetDecoratedUrls().Clear();
   IList<Pair<Uri,UriComponents>> sources = GetAutoDecoratedUrls();
   ListsHelper.Update(
    GetDecoratedUrls(), 
    sources, 
    null, 
    null, 
    null);
  }

  /// <summary>
  /// Gets the auto decored urls pairs.
  /// </summary>
  /// <returns>Pairs.</returns>
  private IList<Pair<Uri, UriComponents>> GetAutoDecoratedUrls()
  {
   List<Pair<Uri, UriComponents>> result = new List<Pair<Uri, UriComponents>>();
   if (GetOperatorConfiguration().Current != null && GetOperatorConfiguration().Current.Urls.AutoDecoratedUrls != null)
   {
    foreach (string decoratedUrl in GetOperatorConfiguration().Current.Urls.AutoDecoratedUrls)
    {
     Uri uri;
     // Entries that cannot be parsed are skipped silently rather than failing the whole list.
     if (Uri.TryCreate(decoratedUrl, UriKind.RelativeOrAbsolute, out uri))
     {
      Pair<Uri, UriComponents> p = new Pair<Uri,UriComponents>();
      p.First = uri;
      // Only host, path and the port, including the default port, are compared, so query string,
      // fragment and scheme do not affect the match; for example, two URLs that differ only in
      // their query both match.
      p.Second = UriComponents.Host | UriComponents.Path | UriComponents.StrongPort;
      result.Add(p);
     }
    }
   }
   return result;
  }

  /// <summary>
  /// Defines if uri component should be auto decorated.
  /// </summary>
  /// <param name="uri">Uri instance.</param>
  /// <returns><value>True</value> if uri should be auto decorated.</returns>
  private bool IsAutoDecoredUrl(string uri)
  {
   Uri compared;
   return 
    Uri.TryCreate(uri, UriKind.RelativeOrAbsolute, out compared) 
    && 
    GetDecoratedUrls().LoopUntil(
    delegate(Pair<Uri, UriComponents> p, Uri u)
    {
     // Path comparison uses unescaped text and ignores case, so a path with %20 equals one with a
     // space, and an upper-case path equals its lower-case form.
     return Uri.Compare(u, p.First, p.Second, UriFormat.Unescaped, StringComparison.CurrentCultureIgnoreCase) == 0;
    }, compared, true);
  }

  /// <summary>
  /// Decorate.
  /// </summary>
  /// <param name="url">A string.</param>
  /// <returns>Decorated url, or the given url when decoration failed.</returns>
  public string Decorate(string url)
  {
   // Public callers always force decoration; automatic decoration on launch passes false.
   return Decorate(url, true);
  }

  /// <summary>
  /// Decorate with forcing.
  /// </summary>
  /// <param name="url">A string.</param>
  /// <param name="force">True for forcing decoration.</param>
  /// <returns>Decorated url.</returns>
  private string Decorate(string url, bool force)
  {
   if (GetOperatorConfiguration().Current != null)
   {
    // The service URL is refreshed from the current operator on every call, so an operator switch
    // takes effect without reinitialising; with no operator, the last URL is kept.
    GetUrlDecoratorUpdater().ServiceUrl = GetOperatorConfiguration().Current.Urls.UrlDecorator;
   }
   if (string.IsNullOrEmpty(GetUrlDecoratorUpdater().ServiceUrl))
   {
    // With no decorator service configured, the input is returned unchanged rather than null.
    return url;
   }
   string result = GetUrlDecoratorUpdater().Decorate(url, force);
   // A null result from the updater means decoration failed, and the caller then gets the original
   // URL.
   return result ?? url;
  }
  #endregion
 }
}
