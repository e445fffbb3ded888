using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Core.Library;
using DORLATO.Dashboard.Library.Properties;

namespace DORLATO.Dashboard.Library
{
 /// <summary>
 /// Updates url decorator element.
 /// </summary>
 internal sealed class UrlDecoratorUpdater : UpdaterBase<ExtendedUpdateInfo<string>>, IUrlDecoratorUpdater
 {
  private string decoratedElement;

  /// <summary>
  /// Service url.
  /// </summary>
  /// <value>Url to ping in order to have the decorated uri.</value>
  public string ServiceUrl { get; set; }

  /// <summary>
  /// Gets the service user agent
  /// </summary>
  /// <returns>Service user agent.</returns>
  public string GetDecoratedElement()
  {
   return decoratedElement;
  }

  /// <summary>
  /// Sets the service user agent
  /// </summary>
  /// <param name="value">Service user agent.</param>
  public void SetDecoratedElement(string value)
  {
   decoratedElement = value;
  }

  /// <summary>
  /// Gets the component friendly name.
  /// </summary>
  public override string FriendlyName
  {
   get
   {
    return "Persistent element updater for url decorator element.";
   }
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="UrlDecoratorUpdater"/> class.
  /// </summary>
  public UrlDecoratorUpdater()
  {
   // The update lifetime and the response cache lifetime come from separate settings; enabling the
   // cache lets repeated decorations of the same request be answered without contacting the
   // service again.
   Lifetime = UpdaterSettings.Default.UrlDecoratorUpdater;
   GetResponseCache().Lifetime = UpdaterSettings.Default.UrlDecoratorCacheLifetime;
   GetResponseCache().Enabled = true;
  }

  /// <summary>
  /// Gets the service user agent.
  /// </summary>
  /// <returns>Service user agent.</returns>
  protected override string GetUserAgent()
  {
   // The user agent sent to the service is whatever was set through SetDecoratedElement, and it is
   // null until that is called.
   return GetDecoratedElement();
  }

  /// <summary>
  /// Gets the refresh constraint.
  /// </summary>
  /// <returns>The refresh constraint.</returns>
  protected override RefreshConstraint GetRefreshConstraint()
  {
   // With no current SIM repository the check runs at once; otherwise the base class constraint
   // applies.
   return GetSimService().SimRepositoriesService.Current == null ? RefreshConstraint.Instant : base.GetRefreshConstraint();
  }

  /// <summary>
  /// Gets the element url.
  /// </summary>
  /// <returns>The service url.</returns>
  protected override string GetUpdateUrl()
  {
   return ServiceUrl;
  }

  /// <summary>
  /// Indicates whether an element is active and in environment.
  /// </summary>
  /// <param name="sender">Update event args.</param>
  /// <returns><value>True</value> if element is in environment, <value>false</value> otherwise.</returns>
  protected override bool ShouldCheckUpdate(UpdateEventArgs<ExtendedUpdateInfo<string>> sender)
  {
   // Every request is checked, and ResolveUpdateState below always reports Available, so success
   // depends only on RunUpdateCheck returning a result.
   return true;
  }

  /// <summary>
  /// Gets the update state based on an element and whether it is updated.
  /// </summary>
  /// <param name="element">Element to consider.</param>
  /// <param name="updated">Indicates whether element has been updated.</param>
  /// <returns>Update state.</returns>
  protected override UpdateState ResolveUpdateState(ExtendedUpdateInfo<string> element, bool updated)
  {
   return UpdateState.Available;
  }

  /// <summary>
  /// Decorate url.
  /// </summary>
  /// <param name="element">Element to decorate.</param>
  /// <param name="force">Whether the decoration is forced.</param>
  /// <returns>Decorated url or null when decoration is not possible.</returns>
  public string Decorate(string element, bool force)
  {
   ExtendedUpdateRequestInfo<string> updateRequestInfo = new ExtendedUpdateRequestInfo<string>();
   // The URL to decorate travels in the request element, and the decorated URL comes back in
   // Info.Element.
   updateRequestInfo.Element = element;
   FillUpdateRequest(updateRequestInfo);
   // This call waits for the result, so Decorate blocks the caller, including the URL launch path,
   // for as long as the check takes.
   UpdateEventArgs<ExtendedUpdateInfo<string>> updateEventArgs = RunUpdateCheck(force, updateRequestInfo);
   if (updateEventArgs != null && updateEventArgs.State == UpdateState.Available)
   {
    return updateEventArgs.Info.Element;
   }
   // Null tells UrlDecoratorService to fall back to the undecorated URL.
   return null;
  }
 }
}
