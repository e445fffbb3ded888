using System.Windows.Input;
using DORLATO.Dashboard.CoreUI.Commands;
namespace DORLATO.Dashboard.ClientCommands
{
    /// <summary>
    /// All the commands for the SMS interface.
    /// </summary>
    public static class SmsCommands
    {


        /// <summary>
        /// Restore the selected SMS
        /// </summary>
        public static RoutedCommand Restore
        {
            // These members are typed as RoutedCommand rather than ICommand, which requires
            // ExRoutedCommand to derive from RoutedCommand for the constructor's assignments to
            // compile.
            get;
            private set;
        }
        /// <summary>
        /// Deletes the selected SMS
        /// </summary>
        public static RoutedCommand Delete
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Creates a SMS
        /// </summary>
        public static RoutedCommand New
        {
            get;
            private set;
        }

        /// <summary>
        /// Sends the selected SMS
        /// </summary>
        public static RoutedCommand Send 
        {
            get;
            private set;
        }

        /// <summary>
        /// Cancel the expiration date of the SMS
        /// </summary>
        public static RoutedCommand Draft
        {
            get;
            private set;
        }

        /// <summary>
        /// Replies to the selected SMS
        /// </summary>
        public static RoutedCommand Reply
        {
            get;
            private set;
        }

        /// <summary>
        /// Forwards the chekced SMS
        /// </summary>
        public static RoutedCommand Forward
        {
            get;
            private set;
        }

        /// <summary>
        ///  Reset the expiration date of the SMS
        /// </summary>
        public static RoutedCommand Resend
        {
            get;
            private set;
        }

        /// <summary>
        /// Sends the SMS being written
        /// </summary>
        public static RoutedCommand SendSms
        {
            get;
            private set;
        }

        /// <summary>
        /// Saves the SMS being written as a draft
        /// </summary>
        public static RoutedCommand SaveDraft
        {
            get;
            private set;
        }

        /// <summary>
        /// Adds the sender of an SMS to the contacts
        /// </summary>
        public static RoutedCommand AddContact
        {
            get;
            private set;
        }

        /// <summary>
        /// Edits the selected contact
        /// </summary>
        public static RoutedCommand UpdateContact
        {
            get;
            private set;
        }

        /// <summary>
        /// Removes the selected contacts
        /// </summary>
        public static RoutedCommand RemoveContact
        {
            get;
            private set;
        }

        /// <summary>
        /// Exports the selected contacts
        /// </summary>
        public static RoutedCommand Export
        {
            get;
            private set;
        }

        /// <summary>
        /// Switches the SMS being read between the message view and the chat view
        /// </summary>
        public static RoutedCommand Switch
        {
            get;
            private set;
        }


        /// <summary>
        /// Each SMS command is created once here, and handlers match it by instance when the
        /// command routes up from the focused element.
        /// </summary>
        static SmsCommands()
        {
           Restore = new ExRoutedCommand();
           Delete = new ExRoutedCommand();
           New = new ExRoutedCommand();
           Send = new ExRoutedCommand();
           // Draft, Send and Resend are distinct instances, so a CommandBinding for one never
           // handles the others.
           Draft = new ExRoutedCommand();
            Reply = new ExRoutedCommand();
            Forward = new ExRoutedCommand();
            Resend = new ExRoutedCommand();
            SendSms = new ExRoutedCommand();
            SaveDraft = new ExRoutedCommand();
            AddContact = new ExRoutedCommand();
            UpdateContact = new ExRoutedCommand();
            RemoveContact = new ExRoutedCommand();
            Export = new ExRoutedCommand();
            Switch = new ExRoutedCommand();
        }
    }
}
