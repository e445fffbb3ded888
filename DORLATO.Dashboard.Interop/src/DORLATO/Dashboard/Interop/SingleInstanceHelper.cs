using DORLATO.Dashboard.Interop;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities;
using DORLATO.Dashboard.Core.Helpers;
using DORLATO.Dashboard.Core.Interfaces;
using Utils = DORLATO.DashBoard.Core.Utils;

namespace DORLATO.Dashboard.Interop
{
    /// <summary>
    /// Classe de gestion de l'instance unique de l'application
    /// </summary>
    public class SingleInstanceHelper : IFirstAppInstance, ISingleInstanceHelper
    {
        public SingleInstanceHelper()
        {
        }

        /// <summary>
        /// Raised by CloseApp. A handler sets Cancel to refuse the close.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler AskClose;

        /// <summary>
        /// Raised by ShowApp. A handler sets Cancel to refuse the show.
        /// </summary>
        public event System.ComponentModel.CancelEventHandler AskShow;


        /// <summary>
        /// Méthode retournant le nom de la session en cours sous la forme "COMPUTERNAME\USERNAME"
        /// </summary>
        /// <returns>Nom de la session</returns>
        public string GetSessionUserName()
        {
            return Utils.FullUserName();
        }

        /// <summary>
        /// Méthode permettant d'effectuer les actions nécessaires à la fermeture de l'application
        /// avant sa fermeture réelle
        /// </summary>
        public bool CloseApp()
        {
            // With no subscriber the request is refused: the method returns false rather than
            // true.
            if (AskClose != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
                // Every handler receives the same CancelEventArgs, so the Cancel value left by the
                // last handler decides the result.
                AskClose(this, e);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, TraceSwitches.Switch, "CloseApp={0}", !e.Cancel);
                return !e.Cancel;
            }
            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.Switch, "CloseApp: NO ASKCLOSE EVENT REGISTERED");
            return false;
        }

        /// <summary>
        /// Méthode permettant d'effectuer les actions nécessaires à l'affichage de l'application
        /// </summary>
        public bool ShowApp()
        {
            // Same rule as CloseApp: false when nobody has subscribed, otherwise the negated
            // Cancel.
            if (AskShow != null)
            {
                System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs();
                AskShow(this, e);
                TraceWriter.WriteFormattedLine(TraceWriterLevel.Information, TraceSwitches.Switch, "Start={0}", !e.Cancel);
                return !e.Cancel;
            }
            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.Switch, "Start: NO ASKSHOW EVENT REGISTERED");
            return false;
        }

        /// <summary>
        /// On indique que le service est arrêté
        /// </summary>
        public virtual void Stop()
        {
            // Only traces here. It is virtual so a subclass can add the actual stop work.
            TraceWriter.WriteLine(TraceWriterLevel.Information, TraceSwitches.Switch, "Stop");
        }
    }
}
