/*
 * Runs the input checks behind the attached input properties. Register stores per-element info in
 * the cache and hooks the text-input, key-down and paste events. Each event passes only the
 * incoming fragment to the subclass's IsTextValid, together with that element's parameter; it does
 * not pass the field's full text. A rejected fragment is blocked and the element switches to the
 * invalid style from StylesDepository. A one-shot timer then restores the valid style after 3
 * seconds. Accepted input restores the valid style at once and stops the timer.
 */
using DORLATO.Dashboard.Core;
using DORLATO.Dashboard.Core.BusinessEntities.Cache;
using DORLATO.Dashboard.Core.Interfaces;
using DORLATO.Dashboard.UI.Controls;
using System;
using Factory = DORLATO.DashBoard.Core.Factory;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace DORLATO.Dashboard.UI.Rules {
    internal abstract class InputValidator<T> {
        protected InputValidator() {
            ValidationInfo = new WeakKeyCache<UIElement, InputValidationInfo<T>>();
            // When Helpers is null, TaskManager stays null and the timer callback does nothing, so
            // the invalid style remains until the next accepted input.
            if (Factory.Instance.Helpers != null)
                TaskManager = Factory.Instance.Helpers.CreateTaskManager();
        }

        #region Public Properties

        public ICacheService<UIElement, InputValidationInfo<T>> ValidationInfo { get; set; }
        public ITaskManager TaskManager { get; set; }
        #endregion

        #region Methods

        protected abstract bool IsTextValid(string text, T parameter);

        /// <summary>
        /// A null element is ignored. Registering again replaces the stored info and parameter and
        /// resets the element to its valid style.
        /// </summary>
        public void Register(FrameworkElement inputElement, T parameter) {
            if (inputElement == null) return;

            InputValidationInfo<T> inputValidation = NewValidationParams(inputElement, parameter);
            MarkValid(inputValidation);
            ValidationInfo.Set(inputElement, inputValidation);

            // Handlers are removed before they are added so that repeated registration never
            // attaches them twice. Removing a handler that was never attached is harmless.
            RemoveListener(inputElement);
            AddListener(inputElement);
        }

        /// <summary>
        /// The valid style is restored before the info is dropped, so an unregistered element is
        /// not left showing the invalid style.
        /// </summary>
        public void Unregister(FrameworkElement inputElement) {
            if (inputElement == null) return;
            InputValidationInfo<T> inputValidation = GetValidationInfo(inputElement);
            if (inputValidation != null)
                MarkValid(inputValidation);
            ValidationInfo.Remove(inputElement);

            RemoveListener(inputElement);
        }


        InputValidationInfo<T> NewValidationParams(FrameworkElement inputElement, T parameter) {
            InputValidationInfo<T> inputValidation = new InputValidationInfo<T> {
                Element = new WeakElement<FrameworkElement>(inputElement),
                Parameter = parameter
            };

            // Due time and period of -1 keep the timer idle until MarkInvalid starts it. The info
            // object is passed as the timer's state, and the callback gets it back.
            inputValidation.Timer = new Timer(ValidationTimerCallback, inputValidation, -1, -1);

            return inputValidation;
        }

        void RemoveListener(UIElement inputElement) {
            inputElement.PreviewTextInput -= textBox_PreviewTextInput;
            inputElement.PreviewKeyDown -= inputElement_PreviewKeyDown;
            DataObject.RemovePastingHandler(inputElement, textBox_Pasting);
        }

        void AddListener(UIElement inputElement) {
            inputElement.PreviewTextInput += textBox_PreviewTextInput;
            inputElement.PreviewKeyDown += inputElement_PreviewKeyDown;
            DataObject.AddPastingHandler(inputElement, textBox_Pasting);
        }

        /// <summary>
        /// Setting Handled to true stops a rejected fragment from reaching the control.
        /// </summary>
        void textBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            e.Handled = !IsTextValid(sender, e.Text);
        }

        /// <summary>
        /// Space is checked as the one-character fragment " ". Every other key passes untouched.
        /// </summary>
        void inputElement_PreviewKeyDown(object sender, KeyEventArgs e) {
            if (e.Key == Key.Space)
                e.Handled = !IsTextValid(sender, " ");
        }

        void textBox_Pasting(object sender, DataObjectPastingEventArgs e) {
            try {
                // Non-text clipboard data yields null, which skips the check and marks the element
                // valid.
                string pastedText = e.DataObject.GetData(typeof(string)) as string;

                InputValidationInfo<T> inputValidation = GetValidationInfo(sender);

                if (!String.IsNullOrEmpty(pastedText)) {

                    if (!IsTextValid(pastedText, inputValidation.Parameter)) {
                        e.CancelCommand();
                        MarkInvalid(inputValidation);
                        return;
                    }
                }

                MarkValid(inputValidation);
            } finally {
                // The paste event is marked handled in every case, even when the check throws.
                e.Handled = true;

            }
        }

        /// <summary>
        /// Looks up the sender's parameter, runs the subclass check and updates the style either
        /// way. An accepted fragment also stops the revert timer.
        /// </summary>
        bool IsTextValid(object source, string text) {
            InputValidationInfo<T> validationParams = GetValidationInfo(source);

            if (IsTextValid(text, validationParams.Parameter)) {
                MarkValid(validationParams);
                return true;
            } else {
                MarkInvalid(validationParams);
                return false;
            }
        }

        /// <summary>
        /// Returns null for senders that are not a UIElement or that are not in the cache.
        /// </summary>
        private InputValidationInfo<T> GetValidationInfo(object sender) {
            UIElement element = sender as UIElement;
            InputValidationInfo<T> inputValidation = null;

            if (element != null)
                ValidationInfo.TryGetValue(element, out inputValidation);

            return inputValidation;
        }

        /// <summary>
        /// System.Threading.Timer callbacks run on a thread-pool thread, so the style change is
        /// marshalled to the UI thread.
        /// </summary>
        public void ValidationTimerCallback(object state) {
            InputValidationInfo<T> inputValidation = state as InputValidationInfo<T>;
            if (inputValidation != null && TaskManager != null)
                TaskManager.InvokeInUI(() => MarkValid(inputValidation));
        }

        private static void MarkInvalid(InputValidationInfo<T> inputValidation) {
            FrameworkElement element;

            // If the element can no longer be obtained, nothing changes, not even the timer.
            if (!inputValidation.Element.TryGetElement(out element)) return;

            Style style = StylesDepository.GetInvalidStyle(element);
            UpdateStyle(element, style);

            // Due in 3 s with a period of -1 ms means the timer fires once. Each new rejection
            // restarts the countdown: a rejection at t=0 and another at t=2 s bring back the valid
            // style at t=5 s.
            inputValidation.Timer.Change(
                TimeSpan.FromSeconds(3),
                TimeSpan.FromMilliseconds(-1)
            );
        }

        private static void MarkValid(InputValidationInfo<T> inputValidation) {
            FrameworkElement element;

            if (!inputValidation.Element.TryGetElement(out element)) return;

            Style style = StylesDepository.GetValidStyle(element);
            UpdateStyle(element, style);

            // Cancels any pending revert.
            inputValidation.Timer.Change(-1, -1);
        }

        /// <summary>
        /// PasswordControl gets the style through PasswordStyle. Other elements get Style assigned
        /// only if it differs from the current one.
        /// </summary>
        private static void UpdateStyle(FrameworkElement element, Style style) {
            PasswordControl pwdControl = element as PasswordControl;

            if (pwdControl != null)
                pwdControl.PasswordStyle = style;
            else if (element.Style != style)
                element.Style = style;
        }
        #endregion
    }
}
