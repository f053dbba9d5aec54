using System;
using System.Security.Cryptography;
using Convert = System.Convert;

namespace Jalvoto.Glam.Models.Helpers
{
    public static class CryptHelper
    {
        /// <summary>
        /// Checks a password against a string produced by Hash. The iteration count and salt are
        /// read from that string, so hashes made with another count still verify.
        /// </summary>
        public static bool Verify(string motDePasseEnClair, string motDePasseHashe)
        {
            string[] valeurs;
            int compteurIterations;
            byte[] sel;
            byte[] mdpCrypte;
            byte[] mdpCrypteUtilisateur;
            uint difference;
            int compteur;

            //La chaine est du bon format
            if (string.IsNullOrWhiteSpace(motDePasseHashe) || !motDePasseHashe.Contains(":"))
            {
                // Only the presence of a colon is checked here. A malformed count or base64 part
                // makes the parsing below throw instead of returning false.
                return false;
            }

            //Décompose les 3 parties chiffrées
            valeurs = motDePasseHashe.Split(Convert.ToChar(":"));

            //La premi§re partie du mot est le nombre d'itérations
            compteurIterations = int.Parse(valeurs[0]);

            //La seconde partie du mot de passe crypté est le sel
            sel = Convert.FromBase64String(valeurs[1]);

            //La troisiéme partie du mot de passe crypté est le mot de passe crypté
            mdpCrypte = Convert.FromBase64String(valeurs[2]);

            //Crypte le mot de passe de l'utilisateur
            var objetCrypteDeriv = new Rfc2898DeriveBytes(motDePasseEnClair, sel);
            objetCrypteDeriv.IterationCount = compteurIterations;
            // Requesting the stored length makes both arrays equal in size, so the length term
            // below is always zero.
            mdpCrypteUtilisateur = objetCrypteDeriv.GetBytes(mdpCrypte.Length);

            //Compare octet par octet si les mots de passes cryptés sont identiques => 0
            difference = Convert.ToUInt32(mdpCrypte.Length) ^ Convert.ToUInt32(mdpCrypteUtilisateur.Length);
            // Every byte is compared with no early exit, so the time taken does not depend on
            // where the first mismatch lies.
            for (compteur = 0; compteur <= Math.Min(mdpCrypte.Length, mdpCrypteUtilisateur.Length) - 1; compteur++)
            {
                difference |= Convert.ToUInt32(mdpCrypte[compteur] ^ mdpCrypteUtilisateur[compteur]);
            }

            return difference == 0;
        }

        /// <summary>
        /// The result is "100000:", then 36 base64 characters for the 25-byte salt, ":", then 32
        /// characters for the 24-byte hash: 76 characters in all.
        /// </summary>
        public static string Hash(string motDePasseEnClair)
        {
            var generateurAlea = new RNGCryptoServiceProvider();
            var compteurIterations = 100000;
            var sel = new byte[25];
            generateurAlea.GetBytes(sel);
            // Must derive exactly as Verify does; a different constructor or hash algorithm here
            // would make every stored password fail.
            var objetCrypteDeriv = new Rfc2898DeriveBytes(motDePasseEnClair, sel);
            objetCrypteDeriv.IterationCount = compteurIterations;
            var mdpCrypte = objetCrypteDeriv.GetBytes(24);

            //Retourne la concatenation du nb itération ':' sel ':' mot de passe crypté
            return Convert.ToString(compteurIterations) + ":" + Convert.ToBase64String(sel) + ":" + Convert.ToBase64String(mdpCrypte);
        }
    }
}
