using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;

namespace DORLATO.Dashboard.Client.Input
{
    /// <summary>
    /// A KeyGesture that matches an ordered key sequence under fixed modifiers. Base Key is None;
    /// the real keys are in Keys. Each instance keeps its own progress state.
    /// </summary>
    [TypeConverter(typeof(MultiKeysGestureConverter))]
    class MultiKeysGesture : KeyGesture
    {
        /// <summary>
        /// Maximum delay allowed between the key presses
        /// </summary>
        static private readonly TimeSpan MaximumDelayBetweenKeyPresses = TimeSpan.FromSeconds(1.0);

        /// <summary> 
        /// Keys which activate the binding should be in order,
        ///  defined in List<Key>
        /// </summary>
        public readonly IList<Key> Keys;

        #region Private fields

        /// <summary>
        /// Index of the next expected key in Keys. It is reset to 0 on a mismatch, a timeout, or a
        /// full match.
        /// </summary>
        private int _currentKeyIndex = 0;
        private readonly Stopwatch _stopwatch;

        #endregion

        /// <summary>  
        /// Constructor to pass in a List of Keys and Modifier keys
        /// </summary>
        public MultiKeysGesture(IEnumerable<Key> keys, ModifierKeys modifiers, string displayString)
            : base(Key.None, modifiers, displayString)
        {
            _stopwatch = new Stopwatch();
            Keys = new List<Key>(keys);
        }

        /// <summary>
        /// This function runs every time a keyboard press happens to check
        /// whether it's the sequence of keys we're looking out for
        /// </summary>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var keyEventArgs = inputEventArgs as KeyEventArgs;
            if (keyEventArgs == null)
                return false;

            if (!IsDefinedKey(keyEventArgs.Key))
                return false;

            // More than one second since the last correct key restarts the sequence. The stopwatch
            // only runs after a partial match.
            if (_stopwatch.Elapsed > MaximumDelayBetweenKeyPresses)
                _currentKeyIndex = 0;

            // A wrong key resets the sequence but is not treated as the start of a new one. For
            // keys A,B, pressing A,C,B does not match.
            if (Modifiers != Keyboard.Modifiers || Keys[_currentKeyIndex] != keyEventArgs.Key)
            {
                _currentKeyIndex = 0;
                return false;
            }

            _currentKeyIndex++;

            if (_currentKeyIndex < Keys.Count)
            {
                //Key press was correct but haven't seen full sequence yet
                //Set flag to handled to prevent other things picking it up until the
                //full key sequence has occurred
                
                _stopwatch.Reset();
                _stopwatch.Start();

                // Intermediate keys are marked handled so other bindings do not act on them.
                inputEventArgs.Handled = true;
                return false;
            }
            _currentKeyIndex = 0;
            return true;
        }

        /// <summary>
        /// Checks that we're not about to check on a ImeProcess key which is an annoying thing that pops
        /// up sometimes and you need to ignore if it occurs
        /// </summary>
        static private bool IsDefinedKey(Key key)
        {
            // Keys outside 0–171 are ignored without changing the sequence state.
            if ((int)key >= 0 && (int)key <= 171)
            {
                return true;
            }
            return false;
        }
    }
}
