using System;

namespace DORLATO.Dashboard.Core.BusinessEntities.RemoteConfiguration
{
    /// <summary>
    /// Configuration de l'affiche des options du Dashboard
    /// </summary>
    [Serializable]
    public class DashboardOptionsConfiguration : BaseConfiguration
    {
        /// <summary>
        /// Accès à "Mon Compte"
        /// </summary>
        public bool MyAccountEnabled { get; set; }

        /// <summary>
        /// Autoriser le crédit
        /// </summary>
        public bool CanCredit { get; set; }

        /// <summary>
        /// Utiliser les hotspots
        /// </summary>
        public bool CanUseHotspots { get; set; }

        /// <summary>
        /// Accès à la TV
        /// </summary>
        public bool CanUseTV { get; set; }

        /// <summary>
        /// Avertir lors d'un changement de code PIN
        /// </summary>
        public bool WarnOnPinChange { get; set; }

        /// <summary>
        /// Activer l'option permettant de demander l'adresse email à la création des Tickets
        /// </summary>
        public bool AskForContactEmail { get; set; }

        /// <summary>
        /// Everything is enabled by default except the contact email prompt. WarnOnPinChange keeps
        /// the bool default of false.
        /// </summary>
        public DashboardOptionsConfiguration()
        {
            MyAccountEnabled = true;
            CanCredit = true;
            CanUseHotspots = true;
            CanUseTV = true;
            AskForContactEmail = false;
        }
    }
}
