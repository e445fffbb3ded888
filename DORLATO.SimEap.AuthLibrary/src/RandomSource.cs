using System;
using System.Security.Cryptography;

namespace DORLATO.SimEap.AuthLibrary
{
    internal static class RandomSource
    {
        #region Static fields

        /// <summary>Défini le salage du mot de passe.</summary>
        private static int sSalt;

        /// <summary>Générateur de nombre aléatoire</summary>
        private static Random rand;

        #endregion

        #region Static constructor

        /// <summary>
        /// Initialise la classe RandomSource.
        /// </summary>
        static RandomSource()
        {
            // Created once, when the type is first used, so every caller shares this single Random
            // instance.
            rand = new Random();
        }

        #endregion

    }
}
