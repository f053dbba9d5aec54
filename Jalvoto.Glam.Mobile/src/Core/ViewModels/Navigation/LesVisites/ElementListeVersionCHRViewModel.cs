/*
 * Wraps one Visite version as a row of a result screen's version list. The constructor keeps the
 * owning IResultat, the Visite and its VisiDonnees XML deserialized into VisiteDonnees. Display
 * properties read straight from the Visite, while the selection and button-visibility flags ask
 * the owning result. Those flags are computed, so ActualiserPropertyChanged must be called after
 * the owner's selection or final-version state changes.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using System;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class ElementListeVersionCHRViewModel : BaseViewModel
    {
        private IResultat resultatVm;
        public Visite visite { get; private set; }
        public VisiteDonnees visiteDonnees { get; private set; }

        private bool _VisiteEstSupprimable;
        public ElementListeVersionCHRViewModel(IResultat resultatViewmodel, Visite version)
        {
            resultatVm = resultatViewmodel;
            visite = version;
            // A null XML string leaves visiteDonnees null instead of being deserialized.
            visiteDonnees = version.VisiDonnees == null ? null : XMLHelper.DeserializeXML<VisiteDonnees>(version.VisiDonnees);
            // Deletable only when the row is not the selected one and its Visite has a reference
            // id, so the selected row is never deletable.
            VisiteEstSupprimable = !(VisiteSelectionnee) && visite?.VisiteReferenceID.HasValue == true;
        }

        /// <summary>
        /// Copies nine fields onto the existing visite object rather than replacing it, so anything
        /// holding that object sees the update; VisiVersionFinale is not copied.
        /// </summary>
        public void ActualiserVersion(Visite version)
        {
            visite.VisiType = version.VisiType;
            visite.VisiClassementNature = version.VisiClassementNature;
            visite.VisiStatutDossier = version.VisiStatutDossier;
            visite.VisiStatut = version.VisiStatut;
            visite.VisiReponseProprietaire = version.VisiReponseProprietaire;
            visite.VisiDate = version.VisiDate;
            visite.UtilisateurID = version.UtilisateurID;
            visite.VisiClassementEnCours = version.VisiClassementEnCours;
            visite.VisiCapaciteDemandee = version.VisiCapaciteDemandee;
        }
        public void ActualiserReference(Visite version)
        {
            if (version.VisiteReferenceID.HasValue)
            {
                version.VisiteReference = version;
            }
        }
        public void AnnulerVersionFinale()
        {
            if (visite != null)
            {
                visite.VisiVersionFinale = false;
            }
        }

        public void ActualiserPropertyChanged()
        {
            // Recomputed first because its setter raises its own notification; the computed
            // properties below need explicit raises.
            VisiteEstSupprimable = !(VisiteSelectionnee) && visite?.VisiteReferenceID.HasValue == true;
            RaisePropertyChanged(() => this.VisiteSelectionnee);
            RaisePropertyChanged(() => this.VisiVersionFinale);
            RaisePropertyChanged(() => this.VisiVersionFinaleText);
            RaisePropertyChanged(() => this.IndiquerVersionFinaleVisible);
            RaisePropertyChanged(() => this.IndiquerAnnulerVersionFinaleVisible);
        }

        /// <summary>
        /// An empty VisiteID falls back to the provisional id, so an unsaved version with
        /// provisional id G is identified as G.
        /// </summary>
        public Guid? VisiteID => visite?.VisiteID == Guid.Empty ? visite?.VisiteIDProvisoire : visite?.VisiteID;
        public Guid? VisiteReferenceID => visite?.VisiteReferenceID;
        public Guid? VisiteIDProvisoire => visite?.VisiteIDProvisoire;
        public string VisiDateEnvoiComission => visite?.VisiDateEnvoiCommission?.ToString("dd/MM/yyyy");
        public int? VisiVersion => visite?.VisiVersion;
        public string VisiReponseCommission => visite?.VisiReponseCommission.ToDisplayNameString();
        public int? VisiCapaciteDemandee => visite?.VisiCapaciteDemandee;
        /// <summary>
        /// A null visite counts as not final, so the text shows "Non".
        /// </summary>
        public bool VisiVersionFinale => visite?.VisiVersionFinale == true;
        public string VisiVersionFinaleText => VisiVersionFinale ? "Oui" : "Non";
        public bool VisiteEstSupprimable { get => _VisiteEstSupprimable; set { _VisiteEstSupprimable = value; RaisePropertyChanged(() => this.VisiteEstSupprimable); } }
        public bool VisiteSelectionnee => resultatVm?.VisiteIDSelectionne() == VisiteID;
        /// <summary>
        /// All four must hold: an editable result, a non-empty id, a visit not finished, and not
        /// local mode.
        /// </summary>
        public bool IndiquerVersionFinaleVisible => resultatVm.EstModifiable && VisiteID != Guid.Empty && !resultatVm.Visite.EtatEstTermine && !ApplicationViewModel.Instance.IsLocal;
        /// <summary>
        /// For an owner that is not ResultatVisiteCHRViewModel the cast gives null, and null !=
        /// false is true, so only the first condition decides.
        /// </summary>
        public bool IndiquerAnnulerVersionFinaleVisible => !IndiquerVersionFinaleVisible && (resultatVm as ResultatVisiteCHRViewModel)?.EstVersionFinaleSansReponseCommission != false;
    }
}
