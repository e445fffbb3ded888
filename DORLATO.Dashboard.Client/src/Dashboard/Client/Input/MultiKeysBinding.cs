using System.ComponentModel;
using System.Windows.Input;

namespace DORLATO.Dashboard.Client.Input
{
    /// <summary>
    /// Only accepts MultiKeysGesture, so setting any other gesture throws ArgumentException.
    /// </summary>
    class MultiKeysBinding : InputBinding
    {
        /// <summary>
		/// The gesture that will be triggered by the input binding.
		/// </summary>
		[TypeConverter(typeof(MultiKeysGestureConverter))]
		public override InputGesture Gesture
		{
			get { return base.Gesture; }
			set
			{
				if ((value is MultiKeysGesture) == false)
					throw new System.ArgumentException();
				base.Gesture = value;
			}
		}
    }
}
