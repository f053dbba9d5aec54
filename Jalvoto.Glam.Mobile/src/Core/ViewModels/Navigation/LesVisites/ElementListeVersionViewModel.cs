/*
 * Presents one version of a visit as a row in a version list, built from a `Visite` and the
 * `IResultat` screen that owns the list. The constructor parses the visit's XML data once and
 * decides whether the row can be deleted. Most displayed values are computed from `visite` each
 * time they are read. Changes made through `ActualiserVersion` or `AnnulerVersionFinale` raise no
 * notifications, so callers use `ActualiserPropertyChanged` afterwards to re-evaluate deletability
 * and refresh the bindings that depend on selection and final-version state.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class ElementListeVersionViewModel : BaseViewModel
    {
        /// <summary>
        /// The owning result screen, queried for the selected visit ID, editability and the visit's
        /// finished state.
        /// </summary>
        private IResultat resultatVm;
        private bool _VisiteEstSupprimable = false;
        public Visite visite { get; private set; }
        public VisiteDonnees visiteDonnees { get; private set; }
        public ElementListeVersionViewModel(IResultat resultatViewmodel, Visite version)
        {
            resultatVm = resultatViewmodel;
            visite = version;
            // The XML is parsed only here; `ActualiserVersion` does not copy `VisiDonnees`, so the
            // parsed answers keep the values read at construction.
            visiteDonnees = version.VisiDonnees != null ? XMLHelper.DeserializeXML<VisiteDonnees>(version.VisiDonnees) : null;
            // Deletable only when this row is not the selected visit and the version has a
            // `VisiteReferenceID`; `ActualiserPropertyChanged` recomputes the same rule later.
            VisiteEstSupprimable = VisiteSelectionnee == false && visite?.VisiteReferenceID != null;
        }

        /// <summary>
        /// Copies the listed fields into the `Visite` already held by this row, so that instance
        /// keeps its identity; other fields such as `VisiVersion` and `VisiDonnees` are left
        /// unchanged and no change notification is raised.
        /// </summary>
        public void ActualiserVersion(Visite version)
        {
            this.visite.VisiType = version.VisiType;
            this.visite.VisiClassementNature = version.VisiClassementNature;
            this.visite.VisiStatutDossier = version.VisiStatutDossier;
            this.visite.VisiStatut = version.VisiStatut;
            this.visite.VisiReponseProprietaire = version.VisiReponseProprietaire;
            this.visite.VisiDate = version.VisiDate;
            this.visite.UtilisateurID = version.UtilisateurID;
            this.visite.VisiClassementEnCours = version.VisiClassementEnCours;
            this.visite.VisiCapaciteDemandee = version.VisiCapaciteDemandee;
            this.visite.VisiNomRepresentant = version.VisiNomRepresentant;
            this.visite.VisiPrenomRepresentant = version.VisiPrenomRepresentant; 
            this.visite.VisiEnqueteurs = version.VisiEnqueteurs;
        }

        public void ActualiserReference(Visite version)
        {
            if (version.VisiteReferenceID != null)
                version.VisiteReference = version;
        }

        /// <summary>
        /// Only clears the flag; bindings on `VisiVersionFinale` refresh after a call to
        /// `ActualiserPropertyChanged`.
        /// </summary>
        public void AnnulerVersionFinale()
        {
            if (visite != null)
            {
                visite.VisiVersionFinale = false;
            }
        }

        /// <summary>
        /// Reads the capacity from the parsed question answers rather than from
        /// `visite.VisiCapaciteDemandee`; an answer of "12" gives 12, while a missing question or a
        /// non-numeric answer gives null.
        /// </summary>
        private int? RecupererCapacite()
        {
            if(visiteDonnees?.Questions != null && int.TryParse(visiteDonnees?.Questions?.Question?.FirstOrDefault(x => x.Id == eQuestion.CapaciteDemandee)?.Resultat, out var value))
            {
                return value;
            }

            return null;
        }

        public void ActualiserPropertyChanged()
        {
            // Recomputed before the notifications because it depends on `VisiteSelectionnee`,
            // whose value may have changed on the owning screen.
            VisiteEstSupprimable = VisiteSelectionnee == false && visite?.VisiteReferenceID != null; 
            RaisePropertyChanged(() => VisiteSelectionnee);
            RaisePropertyChanged(() => VisiVersionFinale);
            RaisePropertyChanged(() => VisiVersionFinaleText);
            RaisePropertyChanged(() => IndiquerVersionFinaleVisible);
        }

        public string VisiNomRepresentant => visite?.VisiNomRepresentant;
        public string VisiPrenomRepresentant => visite?.VisiPrenomRepresentant;
        
        public string VisiEnqueteurs => visite?.VisiEnqueteurs;

        /// <summary>
        /// Uses `VisiteIDProvisoire` when `VisiteID` equals `Guid.Empty`; with a null `visite`,
        /// null differs from `Guid.Empty`, so the result is null.
        /// </summary>
        public Guid? VisiteID => visite?.VisiteID != Guid.Empty ? visite?.VisiteID : visite?.VisiteIDProvisoire;
        public Guid? VisiteReferenceID => visite?.VisiteReferenceID;
        public Guid? VisiteIDProvisoire => visite?.VisiteIDProvisoire;
        /// <summary>
        /// Formats as day/month/year with zero padding, or returns null when no emission date is
        /// set.
        /// </summary>
        public String VisiDateEmissionDoc => visite?.VisiDateEmissionDoc != null ? visite?.VisiDateEmissionDoc.Value.ToString("dd/MM/yyyy") : null;

        public int? VisiVersion => visite?.VisiVersion;
        public int? VisiClassementDemande => visite?.VisiClassementDemande;
        public bool? VisiReponseProprietaire => visite?.VisiReponseProprietaire;
        public int? VisiCapaciteDemandee => RecupererCapacite();
        public bool VisiVersionFinale => visite?.VisiVersionFinale == true;
        public string VisiVersionFinaleText => VisiVersionFinale == true ? "Oui" : "Non";
        /// <summary>
        /// The setter raises a notification on every assignment, even when the value is unchanged.
        /// </summary>
        public bool VisiteEstSupprimable
        {
            get => _VisiteEstSupprimable;
            set
            {
                _VisiteEstSupprimable = value;
                RaisePropertyChanged(() => VisiteEstSupprimable);
            }
        }

        /// <summary>
        /// Compares against the effective ID from `VisiteID`, so a row known only by its
        /// provisional ID can still match the selection.
        /// </summary>
        public bool VisiteSelectionnee => resultatVm?.VisiteIDSelectionne() == VisiteID;

        /// <summary>
        /// True only when the result screen is editable, the effective ID is not empty, the visit
        /// is not finished and the application is not in local mode.
        /// </summary>
        public bool IndiquerVersionFinaleVisible => resultatVm.EstModifiable == true && VisiteID != Guid.Empty && resultatVm.Visite.EtatEstTermine == false && !ApplicationViewModel.Instance.IsLocal;

        /// <summary>
        /// For a result view model that is not a `ResultatVisiteCHRViewModel`, the cast yields null
        /// and `?? true` applies, so only the hidden state of the mark button counts.
        /// </summary>
        public bool IndiquerAnnulerVersionFinaleVisible => IndiquerVersionFinaleVisible == false && ((resultatVm as ResultatVisiteCHRViewModel)?.EstVersionFinaleSansReponseCommission ?? true);
    }
}
