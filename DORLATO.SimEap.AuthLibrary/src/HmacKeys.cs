using System.Text;

namespace DORLATO.SimEap.AuthLibrary
{
	/// <summary>Clés des signatures des trames échangées avec le serveur d'authentification</summary>
	internal static class HmacKeys
	{
		/// <summary>Secret shared with the server (setting SharedSecret, UTF-8 bytes); read at each call</summary>
		public static byte[] GetSharedSecret()
		{
			return Encoding.UTF8.GetBytes(Properties.Settings.Default.SharedSecret ?? string.Empty);
		}
	}
}
