/*
 * Authenticates users offline against the user list held in CacheManager.Cache. Authentifier finds
 * the user by email, then checks the password. If a hashed record is stored, DeCryptPassword
 * verifies it; otherwise the password is compared directly with MotDePasse. Success returns the
 * user's IDs and profile; any failure returns a response carrying only StatusCode 401.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.Services.Manager
{
    internal class LocalUtilisateurManager : BaseUtilisateurManager, IUtilisateurManager
    {
        public Task<AuthResponseDto> Authentifier(string sEmail, string sMotDePasse, Guid? organismeId)
        {
            // The email match ignores case, and with duplicate emails the first cached user wins.
            // A null Cache makes this line throw NullReferenceException.
            var userInCache = CacheManager.Cache.LesUtilisateurs.FirstOrDefault(u => string.Compare(u.Email, sEmail, StringComparison.InvariantCultureIgnoreCase) == 0);
            if (userInCache != null)
            {
                // && binds tighter than ||, so exactly one check applies. A non-blank
                // MotDePasseCrypte is verified by hash, and a blank one by a case-sensitive
                // ordinal match against MotDePasse.
                if (!string.IsNullOrWhiteSpace(userInCache.MotDePasseCrypte) && DeCryptPassword(sMotDePasse, userInCache.MotDePasseCrypte) ||
                    string.IsNullOrWhiteSpace(userInCache.MotDePasseCrypte) && string.Compare(userInCache.MotDePasse, sMotDePasse, StringComparison.Ordinal) == 0)
                {
                    return Task.FromResult(new AuthResponseDto
                    {
                        UtilisateurID = userInCache.ID,
                        OrganismeID = userInCache.OrganismeID,
                        Profil = (eProfilUtilisateur)(int)userInCache.Profil
                    });
                }
            }

            // An unknown email and a wrong password give the same 401 response.
            return Task.FromResult(new AuthResponseDto() { StatusCode = 401 });
        }

        public string CryptPassword(string sMotDePasse)
        {
            throw new NotImplementedException("CryptPassword");
        }

        public bool DeCryptPassword(string sMotDePasse, string sMotDePasseCrypte)
        {
            if (string.IsNullOrWhiteSpace(sMotDePasseCrypte))
            {
                //Pas de mot de passe en base pour l'utilisateur
                return false;
            }

            //Recupere le sel  + la clé de chiffrage + le nb d'itérations  à partir de la clé stockee
            string[] donnee = sMotDePasseCrypte.Split(Convert.ToChar(":"));
            // The stored value must have the form iterations:salt:hash, with salt and hash in
            // Base64; "1000:...:..." gives 1000 iterations. A non-numeric count or bad Base64
            // throws FormatException, and fewer than three parts throw IndexOutOfRangeException.
            int iterations = int.Parse(donnee[0]);
            byte[] sel = Convert.FromBase64String(donnee[1]);
            byte[] hash = Convert.FromBase64String(donnee[2]);

            //Rechiffre le mot de passe passe avec le même algo
            var encryptedData = new Rfc2898DeriveBytes(sMotDePasse, sel) { IterationCount = iterations }.GetBytes(hash.Length);

            // Compare the results
            uint diff = (uint)hash.Length ^ (uint)encryptedData.Length;
            // The key is derived by PBKDF2 (HMAC-SHA1 with this constructor) to hash.Length bytes,
            // so the lengths match. diff starts as the XOR of the lengths and ORs in each byte
            // XOR, so it stays 0 only if every byte matches. Every byte is visited rather than
            // stopping at the first mismatch.
            for (int i = 0; i <= Math.Min(hash.Length, encryptedData.Length) - 1; i++)
            {
                diff |= (uint)(hash[i] ^ encryptedData[i]);
            }
            return (0 == diff);
        }

        public void Enregistrer(Utilisateur oUtilisateur)
        {
            throw new NotImplementedException("Enregistrer");
        }

        public void EnvoyerActivationCompte(string email)
        {
            throw new NotImplementedException("EnvoyerActivationCompte");
        }

        public void EnvoyerMotDePasse(string email)
        {
            throw new NotImplementedException("EnvoyerMotDePasse");
        }

        public void GetContactCompleted()
        {
            throw new NotImplementedException("GetContactCompleted");
        }

        public List<Utilisateur> GetList(string critereNom, Guid? OrganismeID, eProfilUtilisateur? critereProfil)
        {
            throw new NotImplementedException("GetList");
        }

        public void SauvegarderNouveauMotDePasse(string sEmail, string sMotDePasse)
        {
            throw new NotImplementedException("SauvegarderNouveauMotDePasse");
        }

        public void SauvegarderNouveauMotDePasseSuite(string sMotDePasse, Utilisateur util)
        {
            throw new NotImplementedException("SauvegarderNouveauMotDePasseSuite");
        }

        /// <summary>
        /// new hides the base method, and the body only forwards to it, so behaviour is the same
        /// whichever is called.
        /// </summary>
        public new void EnregistrerDonneesUtilisateurSession(Utilisateur oUser)
        {
            base.EnregistrerDonneesUtilisateurSession(oUser);
        }
    }
}
