/*
 * Wraps one version of a visit as a row in a list of versions. It keeps the Visite, the extra data
 * deserialized from its XML, and the result view model that knows which version is selected and
 * whether the visit can be edited. Read-only properties format the version's fields for display.
 * Deletability and the visibility of the final-version actions come from the selection, the visit
 * state and the application mode. The owner refreshes the wrapped Visite through the Actualiser
 * methods and then calls ActualiserPropertyChanged, which recomputes the derived values and
 * updates bound views.
 */
using Jalvoto.Glam.Moteur.XML;
using System;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Messages;
using Jalvoto.Glam.Mobile.Core.Resources;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    #region ElementListeVersionCHRViewModel
    public class ElementListeVersionCHRViewModel : Base.BaseViewModel
    {
        private IResultat resultatVm;
        public Visite visite { get; private set; }
        public VisiteDonnees visiteDonnees { get; private set; }

        public ElementListeVersionCHRViewModel(IResultat resultatViewmodel, Visite version)
        {
            resultatVm = resultatViewmodel;
            visite = version;
            // The extra data is deserialized only when the XML text is not null; otherwise
            // visiteDonnees stays null.
            visiteDonnees = version.VisiDonnees != default(string) ? XMLHelper.DeserializeXML<VisiteDonnees>(version.VisiDonnees) : default(VisiteDonnees);
            // A version can be deleted only when it is not the selected one and it points to a
            // reference visit.
            VisiteEstSupprimable = !VisiteSelectionnee && visite?.VisiteReferenceID != default;
        }

        /// <summary>
        /// Copies only the listed fields onto the existing instance instead of replacing it. Fields
        /// that are not listed, such as VisiteID, VisiVersion, VisiteReferenceID and
        /// VisiVersionFinale, keep their current values.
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
            // The reference object is attached only to versions that already carry a reference ID.
            if (visite.VisiteReferenceID != default)
            {
                visite.VisiteReference = version;
            }
        }

        public void AnnulerVersionFinale()
        {
            if (visite != default)
                visite.VisiVersionFinale = false;
        }

        /// <summary>
        /// Call this after the selection or the final-version state changes. These properties are
        /// computed and raise no notification on their own, and VisiteEstSupprimable is stored, so
        /// it must be recomputed here.
        /// </summary>
        public void ActualiserPropertyChanged()
        {
            VisiteEstSupprimable = !VisiteSelectionnee && visite?.VisiteReferenceID != default;

            RaisePropertyChanged(() => VisiteSelectionnee);
            RaisePropertyChanged(() => VisiVersionFinale);
            RaisePropertyChanged(() => VisiVersionFinaleText);
            RaisePropertyChanged(() => IndiquerVersionFinaleVisible);
            RaisePropertyChanged(() => IndiquerAnnulerVersionFinaleVisible);
        }

        /// <summary>
        /// When the stored ID is Guid.Empty, the provisional ID is used instead, so the row can
        /// still be compared with the selected ID.
        /// </summary>
        public Guid? VisiteID => visite?.VisiteID == Guid.Empty ? visite?.VisiteIDProvisoire : visite?.VisiteID;
        public Guid? VisiteReferenceID => visite?.VisiteReferenceID;
        public Guid? VisiteIDProvisoire => visite?.VisiteIDProvisoire;
        /// <summary>
        /// Null when no send date is set; otherwise the date is formatted as day/month/year with a
        /// four-digit year.
        /// </summary>
        public string VisiDateEnvoiComission => visite?.VisiDateEnvoiCommission?.ToString("dd/MM/yyyy");
        public int? VisiVersion => visite?.VisiVersion;
        public string VisiReponseCommission => visite?.VisiReponseCommission.ToDisplayNameString();
        public int? VisiCapaciteDemandee => visite?.VisiCapaciteDemandee;
        public bool VisiVersionFinale => visite?.VisiVersionFinale ?? default;
        public string VisiVersionFinaleText => VisiVersionFinale ? "Oui" : "Non";

        private bool _VisiteEstSupprimable = default;
        /// <summary>
        /// The setter raises the notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool VisiteEstSupprimable {
            get => _VisiteEstSupprimable;
            set
            {
                _VisiteEstSupprimable = value;
                RaisePropertyChanged(() => VisiteEstSupprimable);
            }
        }

        /// <summary>
        /// If resultatVm is null, the comparison becomes null == VisiteID, which is true only when
        /// VisiteID is also null.
        /// </summary>
        public bool VisiteSelectionnee => resultatVm?.VisiteIDSelectionne() == VisiteID;

        public bool IndiquerVersionFinaleVisible
        {
            get
            {
                // Visible only when the visit is editable, this version's ID is not Guid.Empty,
                // the visit is not finished and the application is not in local mode. A null
                // VisiteID passes the ID check.
                if (resultatVm.EstModifiable)
                {
                    if (VisiteID != Guid.Empty)
                    {
                        if (!resultatVm.Visite.EtatEstTermine)
                        {
                            return !ApplicationViewModel.Instance.IsLocal;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Shown whenever the indicate action is hidden. When the result is a
        /// ResultatVisiteCHRViewModel, it is further limited by
        /// EstVersionFinaleSansReponseCommission; for any other result type that second condition
        /// counts as true.
        /// </summary>
        public bool IndiquerAnnulerVersionFinaleVisible => !IndiquerVersionFinaleVisible && ((resultatVm as ResultatVisiteCHRViewModel)?.EstVersionFinaleSansReponseCommission ?? true);
    }
    #endregion
}
