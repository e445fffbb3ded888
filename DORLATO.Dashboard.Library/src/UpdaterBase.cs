using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.BusinessEntities.Report;
using DORLATO.Dashboard.Core.BusinessEntities.Updates;
using DORLATO.Dashboard.Core.EventArguments;
using DORLATO.Dashboard.Core.Exceptions;
using DORLATO.Dashboard.Core.Helpers.Xml;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.Library.Properties;
using MainConnectionType = DORLATO.DashBoard.Core.BusinessEntities.MainConnectionType;

namespace DORLATO.Dashboard.Library
{
    /// <summary>
    /// Base for an updater that posts a request, reads the reply as T and maps it to an
    /// UpdateState. Each check runs under SyncObject, and UpdateEnded is raised whatever the
    /// outcome.
    /// </summary>
    internal abstract partial class UpdaterBase<T> : RefreshServiceBase, IUpdaterService<T> where T : UpdateInfo
    {
        private bool isUpdating;
        private IWebClient webClient;
        private XmlSerializer xmlSerializer;
        private NumberMasker numberMasker;
        private IWebHelper webHelper;
        private WebRequestOptions webRequestOptions;
        private CacheService<CompositeKey, string> responseCache;

        #region Constructors
        protected UpdaterBase()
        {
            // Background checks log failures and return null instead of throwing; user-initiated
            // checks throw UpdateException regardless of this flag.
            SwallowErrors = true;
            AvoidQuickRefreshWaitTime = UpdaterSettings.Default.UpdateQuickRefreshTimeWait;
            SetXmlSerializer(XmlSerializerHelper.GetXmlSerializer<T>());
            SetWebClient(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateWebClient());

            // On ne veut pas de refresh automatique au démarrage
            ExecuteAtStart = false;
            SetNumberMasker(new NumberMasker());
            SetWebHelper(DORLATO.DashBoard.Core.Factory.Instance.Helpers.CreateWebHelper());
            SetWebRequestOptions(new WebRequestOptions
                                    {
                                        FollowRedirections = true,
                                        ContentType = WebRequestTypes.Update,
                                        CompressData = true
                                    });
            // Replies are cached per URL and request payload, so repeated checks within the
            // lifetime send nothing to the server.
            SetResponseCache(new CacheService<CompositeKey, string>
                        {
                            Lifetime = UpdaterSettings.Default.DefaultUpdaterCacheLifetime
                        });
        }
        #endregion

        #region Properties
        /// <summary>
        /// Est appelé pour comparer une dernière version avec la version en cours
        /// </summary>
        public event EventHandler<VersionEventArgs<T>> NewVersionFound;

        /// <summary>
        /// Est appelé dès le succès du téléchargement de la mise à jour
        /// </summary>
        public event EventHandler<UpdateEventArgs<T>> UpdateSucceeded;

        /// <summary>
        /// Est appelé dès que le téléchargement de la mise à jour est terminé, que ça soit un échec ou une réussite
        /// </summary>
        public event EventHandler<UpdateEventArgs<T>> UpdateEnded;

        /// <summary>
        /// Permet d'obtenir le composant d'appel Web
        /// </summary>
        protected internal IWebClient GetWebClient()
        {
            return webClient;
        }

        /// <summary>
        /// Permet de spécifier le composant d'appel Web
        /// </summary>
        protected internal void SetWebClient(IWebClient value)
        {
            webClient = value;
        }

        /// <summary>
        /// Permet d'obtenir la classe de sérialiseur Xml permettant de lire les données téléchargées
        /// </summary>
        protected internal XmlSerializer GetXmlSerializer()
        {
            return xmlSerializer;
        }

        /// <summary>
        /// Permet de spécifier la classe de sérialiseur Xml permettant de lire les données téléchargées
        /// </summary>
        protected internal void SetXmlSerializer(XmlSerializer value)
        {
            xmlSerializer = value;
        }

        protected string GetApplicationId()
        {
            return DORLATO.DashBoard.Core.Factory.Instance.Library.ApplicationId;
        }

        /// <summary>
        /// Version courante du module updater
        /// </summary>
        public static Version GetCurrentVersion()
        {
            return DORLATO.DashBoard.Core.Factory.Instance.Library.EntryAssemblyVersionInfo.CurrentVersion;
        }

        /// <summary>
        /// Services nécessaires au fonctionnement du module
        /// </summary>
        public IServices Services { get; set; }

        /// <summary>
        /// Service de dongle
        /// </summary>
        public IDongleService GetDongleService()
        {
            return Services.DongleService;
        }

        public ISimService GetSimService()
        {
            return GetDongleService().SimService;
        }

        public NumberMasker GetNumberMasker()
        {
            return numberMasker;
        }

        public void SetNumberMasker(NumberMasker value)
        {
            numberMasker = value;
        }

        /// <summary>
        /// Accesseur web permettant d'atteindre le serveur avec la méthode post
        /// </summary>
        protected internal IWebHelper GetWebHelper()
        {
            return webHelper;
        }

        private void SetWebHelper(IWebHelper value)
        {
            webHelper = value;
        }

        /// <summary>
        /// Configuration pour les requêtes web
        /// </summary>
        protected internal WebRequestOptions GetWebRequestOptions()
        {
            return webRequestOptions;
        }

        protected internal void SetWebRequestOptions(WebRequestOptions value)
        {
            webRequestOptions = value;
        }

        public bool IsUpdating
        {
            get { return isUpdating; }
        }

        public void SetIsUpdating(bool value)
        {
            this.SetProperty(StringResolver.GetString(-940361875), ref isUpdating, value);
        }

        /// <summary>
        /// Cache pour les requêtes web
        /// </summary>
        public CacheService<CompositeKey, string> GetResponseCache()
        {
            return responseCache;
        }

        public void SetResponseCache(CacheService<CompositeKey, string> value)
        {
            responseCache = value;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Message de l'exception levée lors d'un échec de la mise à jour
        /// </summary>
        /// <returns>Message</returns>
        protected virtual string GetDownloadErrorMessage() { return SwallowedErrorsMessage; }

        /// <summary>
        /// Méthode à redéfinir pour cibler une adresse web
        /// </summary>
        /// <returns>Uri</returns>
        protected abstract string GetUpdateUrl();

        /// <summary>
        /// Détermine si la mise à jour reçue doit être traitée
        /// </summary>
        /// <param name="eventArgs">Informations de la MAJ</param>
        /// <returns>Vrai si la mise à jour doit être traitée</returns>
        protected abstract bool ShouldCheckUpdate(UpdateEventArgs<T> eventArgs);

        /// <summary>
        /// Traite la mise à jour et retourne son état
        /// </summary>
        /// <param name="info">Informations de la MAJ</param>
        /// <param name="isUserInitiated">Définit si le lancement a été initié par l'utilisateur ou non</param>
        /// <returns>Etat de la MAJ</returns>
        protected abstract UpdateState ResolveUpdateState(T info, bool isUserInitiated);

        /// <summary>
        /// Initialise le composant
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Checks are held back only while abroad and connected, so no roaming data is spent; a
        /// disconnected modem abroad still refreshes.
        /// </summary>
        protected override RefreshConstraint GetRefreshConstraint()
        {
            if (GetDongleService().SimService.SimHelper.CurrentInfo.NetworkInfo.IsAbroad
                && GetDongleService().GetConnectionState() == ConnectionState.Connected)
                return RefreshConstraint.Roaming;
            else
                return RefreshConstraint.None;
        }

        protected override void OnRefreshEnded()
        {
            base.OnRefreshEnded();
            // A check that ends the refresh is always reported as not user-initiated.
            RunUpdateCheck(false, null);
        }

        protected override void OnRefreshStarted(bool isUserInitiated)
        {
            base.OnRefreshStarted(isUserInitiated);
            RunUpdateCheck(isUserInitiated, null);
        }

        /// <summary>
        /// Lance le rafraîchissement
        /// </summary>
        /// <param name="isUserInitiated">Définit si le lancement a été initié par l'utilisateur ou non</param>
        /// <param name="parameter">Paramètre de rafraîchissement</param>
        /// <returns>Informations de la MAJ</returns>
        protected UpdateEventArgs<T> RunUpdateCheck(bool isUserInitiated, object parameter)
        {
            UpdateEventArgs<T> eventArgs = null;

            try
            {
                // ExecuteOnce on SyncObject keeps refreshes from overlapping; eventArgs stays null
                // when no check ran or when a swallowed error occurred.
                TaskManager.ExecuteOnce(SyncObject, delegate { eventArgs = RefreshUpdaterCore(isUserInitiated, parameter); });
            }
            catch (ThreadAbortException)
            {
                // A thread abort is rethrown as is so it is never wrapped or swallowed.
                throw;
            }
            catch (Exception ex)
            {
                if (isUserInitiated || !SwallowErrors)
                    throw new UpdateException(GetDownloadErrorMessage(), ex);
                else
                    TraceWriter.WriteException(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch10, ex);
            }
            finally
            {
                // The timer is rearmed on every path, including failure, so periodic checks keep
                // running after an error.
                RearmTimer();
            }

            return eventArgs;
        }

        /// <summary>
        /// Lance le rafraîchissement
        /// </summary>
        /// <param name="isUserInitiated">Définit si le lancement a été initié par l'utilisateur ou non</param>
        /// <param name="parameter">Paramètre de rafraîchissement</param>
        /// <returns>Informations de la MAJ</returns>
        private UpdateEventArgs<T> RefreshUpdaterCore(bool isUserInitiated, object parameter)
        {
            // The state starts as NoUpdate, so a service that is not ready returns NoUpdate
            // without raising UpdateEnded.
            var eventArgs = new UpdateEventArgs<T> { State = UpdateState.NoUpdate, IsUserInitiated = isUserInitiated };

            if (!IsReady())
                return eventArgs;

            try
            {
                SetIsUpdating(true);
                eventArgs.Info = GetDownloadInfo(parameter);

                // A null reply (no URL) and an empty document are both reported as
                // InfoNotAvailable before subclasses see them.
                if (eventArgs.Info == null || eventArgs.Info.IsEmpty)
                {
                    eventArgs.State = UpdateState.InfoNotAvailable;
                    return eventArgs;
                }

                if (!ShouldCheckUpdate(eventArgs))
                {
                    // The IsEmpty test is repeated because ShouldCheckUpdate receives eventArgs
                    // and may replace or change Info.
                    if (eventArgs.Info.IsEmpty)
                        eventArgs.State = UpdateState.InfoNotAvailable;
                    else
                        eventArgs.State = UpdateState.NewVersionNotAvailable;

                    return eventArgs;
                }

                // With no listener the update counts as accepted and goes straight to
                // ResolveUpdateState.
                if (NewVersionFound != null)
                {
                    var versionEventArg = new VersionEventArgs<T> { Info = eventArgs.Info, IsUserInitiated = isUserInitiated };
                    NewVersionFound(this, versionEventArg);

                    // IsOldVersion is tested first, so an old version gives NoUpdate even if a
                    // listener also set IsAccepted.
                    if (versionEventArg.IsOldVersion)
                    {
                        eventArgs.State = UpdateState.NoUpdate;
                        return eventArgs;
                    }

                    if (!versionEventArg.IsAccepted)
                    {
                        eventArgs.State = UpdateState.Refused;
                        return eventArgs;
                    }
                }

                eventArgs.State = ResolveUpdateState(eventArgs.Info, isUserInitiated);
                if (eventArgs.State == UpdateState.Updated)
                    OnUpdateSucceeded(eventArgs);

                return eventArgs;
            }
            catch
            {
                // The state is set to Error before rethrowing so that UpdateEnded, raised in
                // finally, reports the failure.
                eventArgs.State = UpdateState.Error;
                throw;
            }
            finally
            {
                SetIsUpdating(false);
                // IsUpdating is cleared before UpdateEnded so handlers see the updater as idle.
                OnUpdateEnded(eventArgs);
            }
        }

        /// <summary>
        /// Retourne les informations pour la MAJ
        /// </summary>
        /// <param name="parameter">Paramètre de rafraîchissement</param>
        /// <returns>Informations sur la MAJ</returns>
        private T GetDownloadInfo(object parameter)
        {
            try
            {
                var data = FetchUpdateInfoXml(parameter);
                if (data == null)
                    return default(T);

                using (var reader = new StringReader(data))
                    return DeserializeUpdateInfo(reader);
            }
            catch
            {
                // Any fetch or parse failure clears the cache, so a bad reply is not served again
                // and the next check hits the server.
                PurgeCache();
                throw;
            }
        }

        /// <summary>
        /// Retourne les données renvoyées par le serveur
        /// </summary>
        /// <param name="parameter">Paramètre de rafraîchissement</param>
        /// <returns>data</returns>
        protected virtual string FetchUpdateInfoXml(object parameter)
        {
            var uri = GetUpdateUrl();
            // With no URL the cache is emptied and null is returned, which the caller reports as
            // InfoNotAvailable, not as an error.
            if (string.IsNullOrEmpty(uri))
            {
                PurgeCache();
                return null;
            }

            var response = GetPostData(uri, parameter);

            return response;
        }

        private string GetPostData(string uri, object parameter)
        {
            // A null parameter is replaced by the default request built from the current device,
            // SIM and connection state.
            if (parameter == null)
                parameter = CreateUpdateRequest();

            var data = Serialize(parameter);

            CompositeKey request;
            string cachedResponse;
            var requestInfo = new CompositeKey();
            requestInfo.SetLabel(uri);
            // The key holds the request object, not the serialized bytes, so cache hits depend on
            // how CompositeKey compares payloads.
            requestInfo.SetPayload(parameter);
            request = requestInfo;

            if (GetResponseCache().TryGetValue(request, out cachedResponse))
            {
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch10, StringResolver.GetString(-940361572), request.GetLabel());
                TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch10, Encoding.UTF8.GetString(data));
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch10, StringResolver.GetString(-940361557), cachedResponse);
                return cachedResponse;
            }

            var response = GetPostData(request, data);
            // Only successful posts reach this line, so failures are never cached.
            GetResponseCache().Set(request, response);
            return response;
        }

        private string GetPostData(CompositeKey request, byte[] data)
        {
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch10, StringResolver.GetString(-940361505), request.GetLabel());
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch10, Encoding.UTF8.GetString(data));
            var responseData = GetWebHelper().PostData(request.GetLabel(), data, GetRequestOptions());
            TraceWriter.WriteFormattedLine(TraceWriterLevel.Info, DiagnosticSwitches.DiagnosticSwitch10, StringResolver.GetString(-940361480), request.GetLabel());
            TraceWriter.WriteLine(TraceWriterLevel.Verbose, DiagnosticSwitches.DiagnosticSwitch10, responseData);
            return responseData;
        }

        /// <summary>
        /// Sérialise les données d'une requête
        /// </summary>
        /// <param name="parameter">Valeur à sérialiser</param>
        /// <returns>Données en binaire, prêts à l'envoi</returns>
        private byte[] Serialize(object parameter)
        {
            return XmlSerializerHelper.Serialize(parameter);
        }

        /// <summary>
        /// Déssérialise les données téléchargées
        /// </summary>
        /// <param name="reader">Lecteur des données</param>
        /// <returns>Données décodées</returns>
        protected virtual T DeserializeUpdateInfo(TextReader reader)
        {
            var value = GetXmlSerializer().Deserialize(reader);
            return (T)value;
        }

        private void OnUpdateSucceeded(UpdateEventArgs<T> eventArgs)
        {
            var e = UpdateSucceeded;
            if (e != null)
                e(this, eventArgs);
        }

        /// <summary>
        /// Fonction appelée lorsque la mise à jour est achevée
        /// </summary>
        /// <param name="eventArgs">Informations de mise à jour</param>
        private void OnUpdateEnded(UpdateEventArgs<T> eventArgs)
        {
            if (UpdateEnded != null)
                UpdateEnded(this, eventArgs);
        }

        /// <summary>
        /// Création du corps de la requête en POST
        /// </summary>
        /// <returns>Informations de la requête</returns>
        protected virtual object CreateUpdateRequest()
        {
            var info = new UpdateRequestInfo();
            FillUpdateRequest(info);
            return info;
        }

        protected void FillUpdateRequest(UpdateRequestInfo info)
        {
            info.User = new UpdateRequestUserInfo();
            info.User.UpdaterId = GetApplicationId();
            // GetSubTypeInfo never throws; it returns a fallback string on failure, so the request
            // can still be built.
            info.CurrentConnection = new UpdateRequestConnectionInfo { Type = Services.MainConnectionService.MainConnectionType, SubType = Convert.ToString(GetSubTypeInfo()) };
            info.Environment = new ReportEnvironmentInfo { ClientVersion = GetCurrentVersion().ToString(), OSFamily = Environment.OSVersion.Platform, OSVersion = Environment.OSVersion.Version.ToString(), DataDevice = this.GetDeviceInfoHelper().CurrentInfo.Manufacturer, DataDeviceModel = this.GetDeviceInfoHelper().CurrentInfo.Model, CultureInfoName = CultureInfo.CurrentCulture.Name, ReportsActivated = ((IService)Services.ReportsService).IsActive };

            // Registration details are sent only when a dongle is present; otherwise
            // MobileRegistrationInfo stays null.
            if (GetDongleService().CurrentDongle != null)
            {
                var networkInformation = GetDongleService().CurrentDongle.NetworkInformation;
                info.MobileRegistrationInfo = new MobileRegistrationInfo { CopsAccesTechnology = networkInformation.AccessTechnology, CRegCellInfo = networkInformation.CellInfo, CRegLac = networkInformation.Lac, CRegState = networkInformation.RegistrationState, OperatorCode = networkInformation.OperatorCode, OwnerOperatorCode = GetDongleService().SimService.SimHelper.CurrentInfo.OwnerOperator };
            }

            if (!string.IsNullOrEmpty(this.GetDeviceInfoHelper().CurrentInfo.Identity))
                info.User.UserId = this.GetDeviceInfoHelper().CurrentInfo.Identity;

            var msisdn = GetSimService().MsisdnService.CurrentNumber;
            // The raw MSISDN is never sent; only its MD5 token and masked form are, and both are
            // left unset when no number is known.
            if (!string.IsNullOrEmpty(msisdn))
            {
                info.User.HashedNumber = GetNumberMasker().CreateMd5Token(msisdn, LocalizedResources.GetFirstLongResource());
                info.User.MaskedNumber = GetNumberMasker().CreateMaskedCode(this.GetDeviceInfoHelper().CurrentInfo.OwnerOperator, msisdn, LocalizedResources.GetSecondLongResource());
            }
        }

        private object GetSubTypeInfo()
        {
            try
            {
                switch (Services.MainConnectionService.MainConnectionType)
                {
                    case MainConnectionType.Wifi:
                        // This cast throws when MainConnection is not a WifiProfile; the catch
                        // below turns that into the fallback string.
                        return ((DORLATO.Dashboard.Core.BusinessEntities.WifiProfile)Services.WifiService.MainConnection).ProfileType;
                    case MainConnectionType.Mobile:
                        // Throws when no dongle is present; the catch returns the fallback string.
                        return GetDongleService().CurrentDongle.NetworkInformation.AccessTechnology;
                    default:
                        return StringResolver.GetString(-940361712);
                }
            }
            catch
            {
                return StringResolver.GetString(-940361726);
            }
        }

        #endregion
    }
}
