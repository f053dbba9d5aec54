using System;

namespace Jalvoto.Glam.Mobile.Core.Models
{
    /// <summary>
    /// Classe de base des paramètrages
    /// </summary>
    public abstract class Settings
    {
        /// <summary>
        /// Méthode a implémenter pour nettoyer les prefencesDatas
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// Méthode a implémenter pour sauvegarder les paramètres
        /// </summary>
        /// <param name="saved">Saved.</param>
        public abstract void Set(Settings saved);
    }

    /// <summary>
    /// Sauvegarde des paramétres  
    /// </summary>
    public class GlamSettings : Settings
    {

        public Guid? UtilisateurId { get; set; }
        public Guid? OrgnaismeId { get; set; }
        public string OrgnaNom { get; set; }
        public int Guid_Index { get; set; }

        public string Dns { get; set; }

        //Saved Login
        public string UtilNom { get; set; }

        //Saved Login
        public string UtilPrenom { get; set; }

        //Saved Login
        public string UtilEmail { get; set; }

        //Saved Login
        public string UtilMotDePasse { get; set; }

        //Saved Mot de passe
        public bool IsMotDePasseMemorise { get; set; }

        public DateTime? DateActualisationCache { get; set; }

        public string VersionActualisationCache { get; set; }

        /// <summary>
        /// Only the user id is reset. The email, the password and every other value are kept.
        /// </summary>
        public override void Clear()
        {
            UtilisateurId = null;
        }

        /// <summary>
        /// Copies only the user id and Dns, and only from another GlamSettings. A Settings of any
        /// other type is ignored.
        /// </summary>
        public override void Set(Settings saved)
        {
            if (saved is GlamSettings s)
            {
                UtilisateurId = s.UtilisateurId;
                Dns = s.Dns;
            }
        }
        /// <summary>
        /// Verification selon Organimse
        /// </summary>
        public bool AccesFacturation { get; set; }

        /// <summary>
        /// Verification selon Organimse
        /// </summary>
        public bool AccesGrilleMeuble { get; set; }


        /// <summary>
        /// Verification selon Organimse
        /// </summary>
        public bool AccesGrilleCHR { get; set; }


        /// <summary>
        /// Verification selon Organimse
        /// </summary>
        public bool AccesGrilleVelo { get; set; }

    }


}
