/*
 * Shows a styled message box from any caller. Ask, Inform and Warn choose the icon, buttons and
 * default button, and ShowTS runs Show through UIInvoker.InvokeInApp, copying the remember-answer
 * flag back out. Show builds a MsgBoxWindow, can play a matching system sound, and shows it
 * modally. If building or showing the window throws, the exception is traced and a plain
 * MessageBox with the same text, title and buttons appears instead. A button click arrives as a
 * command whose parameter is a MessageBoxResult, and OK or Yes counts as true while anything else
 * counts as false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.CoreUI.Helpers;
using DiagnosticSwitches = DORLATO.DashBoard.Core.DiagnosticSwitches;
using Titles = DORLATO.Dashboard.Resources.UI.Titles;

namespace DORLATO.Dashboard.UI.Windows
{
    public partial class MsgBoxWindow : BaseWindow
    {
        #region Properties
        /// <summary>
        /// Null by default. Show passes the caller's value in and reads it back after the window
        /// closes, so the dialog can change it.
        /// </summary>
        public static readonly DependencyProperty RememberAnswerProperty = DependencyProperty.Register("RememberAnswer", typeof(bool?), typeof(MsgBoxWindow), new UIPropertyMetadata(null));

        public object Message
        {
            get { return GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register("Message", typeof(object), typeof(MsgBoxWindow), new UIPropertyMetadata(null));

        public MessageBoxImage Image
        {
            get { return (MessageBoxImage)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        /// <summary>
        /// The default is a shared empty array, which Show replaces with a fresh array from
        /// GetButtons.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty = DependencyProperty.Register("Buttons", typeof(MessageBoxResult[]), typeof(MsgBoxWindow), new UIPropertyMetadata(new MessageBoxResult[0]));

        public MessageBoxResult[] Buttons
        {
            get { return (MessageBoxResult[])GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        public static readonly DependencyProperty DefaultButtonProperty = DependencyProperty.Register("DefaultButton", typeof(MessageBoxResult), typeof(MsgBoxWindow), new UIPropertyMetadata(MessageBoxResult.OK));

        public MessageBoxResult DefaultButton
        {
            get { return (MessageBoxResult)GetValue(DefaultButtonProperty); }
            set { SetValue(DefaultButtonProperty, value); }
        }

        /// <summary>
        /// Defaults to Asterisk, and Show uses the same value to choose the title and the sound.
        /// </summary>
        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(MessageBoxImage), typeof(MsgBoxWindow), new UIPropertyMetadata(MessageBoxImage.Asterisk));

        public bool? RememberAnswer
        {
            get { return (bool?)GetValue(RememberAnswerProperty); }
            set { SetValue(RememberAnswerProperty, value); }
        }

        #endregion Properties
        public MsgBoxWindow()
        {
            InitializeComponent();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Drops the reference to the message content, which can be any object, once the window
            // has closed.
            this.Message = null;
            base.OnClosed(e);
        }

        #region Show

        /// <summary>
        /// GetDialogResult turns the clicked button into a bool, so Yes gives true and No gives
        /// false. The rememberAnswer value is passed into the dialog and written back from it.
        /// </summary>
        public static bool Ask(object message, bool isYesDefaultButton, bool playSound, ref bool? rememberAnswer)
        {
            var defaultButton = isYesDefaultButton? MessageBoxResult.Yes: MessageBoxResult.No;
            return ShowTS(MessageBoxImage.Question, message, MessageBoxButton.YesNo, defaultButton, playSound, ref rememberAnswer);
        }

        public static void Inform(object message, bool playSound)
        {
            // Starts the remember option unset, and the value written back is ignored.
            bool? rememberAnswer = null;
            ShowTS(MessageBoxImage.Asterisk, message, MessageBoxButton.OK, MessageBoxResult.OK, playSound, ref rememberAnswer);
        }

        public static void Warn(object message, bool playSound)
        {
            bool? rememberAnswer = null;
            ShowTS(MessageBoxImage.Warning, message, MessageBoxButton.OK, MessageBoxResult.OK, playSound, ref rememberAnswer);
        }

        private delegate bool ShowTSDelegate(System.Windows.MessageBoxImage type, object message, System.Windows.MessageBoxButton buttons, System.Windows.MessageBoxResult defaultButton, bool playSound, ref bool? rememberAnswer);

        private static bool ShowTS(MessageBoxImage type, object message, MessageBoxButton buttons, MessageBoxResult defaultButton, bool playSound, ref bool? rememberAnswer)
        {
            // Lambdas cannot capture ref parameters, so the value is copied into a local before
            // the call and copied back after it.
            var shouldRememberAnswer = rememberAnswer;
            var result = false;
            // result stays false unless the delegate runs and assigns it.
            UIInvoker.InvokeInApp(() => result = Show(type, message, buttons,defaultButton, playSound, ref shouldRememberAnswer));
            rememberAnswer = shouldRememberAnswer;
            return result;
        }

        private static bool Show(MessageBoxImage type, object message, MessageBoxButton buttons, MessageBoxResult defaultButton, bool playSound, ref bool? rememberAnswer)
        {
            // Computed outside the try so that the fallback box gets the same title.
            var title = GetTitle(type);
            try
            {
                var popup = new MsgBoxWindow() { Image = type, Title = title, Message = message, Buttons = GetButtons(buttons), DefaultButton = defaultButton, RememberAnswer = rememberAnswer };
                if (playSound) GetSystemSound(type).Play();
                var result = popup.ShowModal();
                // Read back after ShowModal returns, so a change the user made in the window
                // reaches the caller.
                rememberAnswer = popup.RememberAnswer;
                return result;
            }
            catch (Exception ex)
            {
                //Avoid potential vicious circle
                try
                {
                    TraceWriter.WriteException(DiagnosticSwitches.Gui, ex);
                }
                catch
                {
                    //Nothing to do there
                }
                // The fallback has no remember option, so rememberAnswer keeps whatever value it
                // held when the exception was thrown.
                return ShowSafeMsgBox(message, buttons, defaultButton, title);
            }
        }

        private static bool ShowSafeMsgBox(object message, MessageBoxButton buttons, MessageBoxResult defaultButton, string title)
        {
            try
            {
                // Convert.ToString renders non-string content as text, and MessageBoxImage.None
                // shows no icon.
                var result = MessageBox.Show(Convert.ToString(message), title, buttons, MessageBoxImage.None, defaultButton);
                return GetDialogResult(result);
            }
            catch
            {
                // Any failure here counts as a negative answer instead of propagating.
                return false;
            }
        }
        #endregion Show

        #region Helpers
        private static System.Media.SystemSound GetSystemSound(MessageBoxImage type)
        {
            // MessageBoxImage.Warning has the same value as Exclamation, so Warn gets the
            // Exclamation sound. Error, Hand and Stop fall to the default case.
            switch (type)
            {
                case MessageBoxImage.Question:
                    return System.Media.SystemSounds.Question;

                case MessageBoxImage.Exclamation:
                    return System.Media.SystemSounds.Exclamation;

                default:
                    return System.Media.SystemSounds.Asterisk;
            }
        }

        private static string GetTitle(MessageBoxImage type)
        {
            // For the same reason, Warn gets Titles.Warning, while Information and Asterisk get
            // Titles.Information.
            switch (type)
            {
                case MessageBoxImage.Question:
                    return Titles.Question;

                case MessageBoxImage.Exclamation:
                    return Titles.Warning;

                default:
                    return Titles.Information;
            }
        }

        /// <summary>
        /// MessageBoxButton.OK, and any value not listed, gives a single OK button.
        /// </summary>
        private static MessageBoxResult[] GetButtons(MessageBoxButton buttons)
        {
            switch (buttons)
            {
                case MessageBoxButton.OKCancel:
                    return new[] { MessageBoxResult.OK, MessageBoxResult.Cancel };

                case MessageBoxButton.YesNo:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No };

                case MessageBoxButton.YesNoCancel:
                    return new[] { MessageBoxResult.Yes, MessageBoxResult.No, MessageBoxResult.Cancel };

                default:
                    return new[] { MessageBoxResult.OK };
            }
        }


        private static bool GetDialogResult(MessageBoxResult button)
        {
            // Cancel, No and None all give false.
            return button == MessageBoxResult.OK || button == MessageBoxResult.Yes;
        }

        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marks the command as available and handled, so no outer binding decides instead.
            e.CanExecute = true;
            e.Handled = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter must be a boxed MessageBoxResult. Any other type throws
            // InvalidCastException, and null throws NullReferenceException.
            var button = (MessageBoxResult)e.Parameter;
            // ModalResult is set before Close, so it is already in place when the window ends.
            this.ModalResult = GetDialogResult(button);
            this.Close();
            e.Handled = true;
        }
        #endregion Helpers
    }
}
