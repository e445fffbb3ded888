using System.Diagnostics;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Commutateurs de trace de la librairie (lus par nom dans la configuration de l'application)</summary>
	internal static class TraceSources
	{
		/// <summary>Traces of the hotspot authentication</summary>
		public static readonly BooleanSwitch Authentication = new BooleanSwitch("Authentication", "");
	}
}
