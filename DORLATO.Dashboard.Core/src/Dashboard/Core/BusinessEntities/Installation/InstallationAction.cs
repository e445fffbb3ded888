/*
 * Describes installation steps as XML-serializable objects. The base action carries an optional
 * flag, a message text or message key, and a break flag. The XmlInclude list lets one "Action"
 * element hold any of the listed subclasses. A question action nests two further actions, one per
 * answer, so a tree of steps can branch on the user's reply. Yes and No are stored through the
 * inherited SetProperty, while the flags and messages are plain auto-properties that do not go
 * through it.
 */
using System;
using System.Xml.Serialization;

namespace DORLATO.Dashboard.Core.BusinessEntities.Installation
{
    /// <summary>
    /// Action that is done in the execution 
    /// of an installation step.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(InstallationGroup))]
    [XmlInclude(typeof(InstallationLaunch))]
    [XmlInclude(typeof(InstallationWait))]
    [XmlInclude(typeof(InstallationIsRebootPending))]
    [XmlType("Action")]
    [XmlInclude(typeof(InstallationATCmd))]
    [XmlInclude(typeof(InstallationAsk))]
    [XmlInclude(typeof(InstallationSleep))]
    [XmlInclude(typeof(InstallationInform))]
    [XmlInclude(typeof(InstallationExitWindows))]
    [XmlInclude(typeof(InstallationContinueOnReboot))]
    public class InstallationAction : NotifyObject
    {
        #region Public Properties
        /// <summary>
        /// Gets or sets a value indicating whether this step 
        /// can be skipped in case of error while installing.
        /// </summary>
        [XmlAttribute]
        public bool IsOptional { get; set; }

        /// <summary>
        /// Gets or sets the message of the message.
        /// </summary>
        /// <value>The message.</value>
        [XmlAttribute]
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the message key of the message.
        /// </summary>
        /// <value>The message.</value>
        [XmlAttribute]
        public String MessageKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [should break installation].
        /// </summary>
        /// <value><c>true</c> if [should break installation]; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool BreakInstall { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationAction"/> class.
        /// </summary>
        public InstallationAction()
        {
            // Message starts as an empty string rather than null, so readers can use it without a
            // null check until something assigns null. MessageKey gets no default and stays null.
            this.Message = string.Empty;
        }
        #endregion
    }

    /// <summary>
    /// Installation step that will ask to the user to install
    /// a software.
    /// </summary>
    [Serializable]
    public class InstallationQuestion : InstallationAction
    {
        #region Private fields
        private InstallationAction _yes;
        public InstallationAction _no;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the action to do if the user 
        /// answer &apos;yes&apos; to the question.
        /// </summary>
        public InstallationAction Yes
        {
            get
            {
                return this._yes;
            }

            set
            {
                // Stores through the inherited SetProperty under the name "Yes". The branch may be
                // any InstallationAction subclass, including another question, so answers can be
                // chained; a null value leaves the branch empty.
                this.SetProperty("Yes", ref this._yes, value);
            }
        }

        /// <summary>
        /// Gets or sets the action to do if the user 
        /// answer &apos;no&apos; to the question.
        /// </summary>
        public InstallationAction No
        {
            get
            {
                return this._no;
            }

            set
            {
                // Same pattern as Yes, reported under the name "No", so each answer path is set
                // and reported on its own.
                this.SetProperty("No", ref this._no, value);
            }
        }
        #endregion
    }
}
