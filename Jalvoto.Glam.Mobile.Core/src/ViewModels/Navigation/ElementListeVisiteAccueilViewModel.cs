/*
 * Wraps one visit summary as a list row for the home screen. It formats the row's lines from the
 * wrapped DTO: owner and agent, address and town, dates, ratings and status. It also derives
 * offline and edit flags from the DTO and the app's local mode and writer role. Selecting the row
 * opens the visit through LesVisitesViewModel.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using MvvmCross.Navigation;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Models;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    public class ElementListeVisiteAccueilViewModel : BaseViewModel<Accueil>
    {
        #region Membres

        private AccueilViewModel _Parent;

        private VisiteListDTO dto;
        private readonly IVisiteManager VisiteManager;

        #endregion

        #region Constructeur

        public ElementListeVisiteAccueilViewModel(AccueilViewModel parent, VisiteListDTO visiteListDTO, IVisiteManager visiteManager) : base()
        {
            _Parent = parent;
            _dto = visiteListDTO;
            VisiteManager = visiteManager;
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// DTO locale
        /// </summary>
        public VisiteListDTO _dto
        {
            get
            {
                return dto;
            }
            // Replacing the DTO raises no change notification, so bound values keep showing the
            // old data until they are read again.
            set
            {
                if (value != dto)
                {
                    dto = value;
                }
            }
        }

        public Guid VisiteId
        {
            get { return _dto.VisiteID; }
        }

        public Guid MeubleId
        {
            get { return _dto.MeubleID; }
        }

        /// <summary>
        /// Ligne 1
        /// </summary>
        public string Nom
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Mandataire))
                    return this.Proprietaire + " / " + this.Mandataire;
                else
                    return this.Proprietaire;
            }
        }

        public string Proprietaire
        {
            get
            {
                // Missing parts add nothing, and the outer spaces are trimmed; for example a Nom
                // of "abc", no Prenom and a RaisonSociale of "Xyz" give "ABC  Xyz", with two
                // spaces inside.
                return (_dto.ProprietaireNom?.ToUpper() + " " + _dto.ProprietairePrenom + " " + _dto.ProprietaireRaisonSociale).Trim();
            }
        }
        public string Mandataire
        {
            get
            {
                return (_dto.MandataireRaisonSociale ?? "").Trim();
            }
        }

        /// <summary>
        /// Ligne 2
        /// </summary>
        public string Adresse
        {
            get
            {
                return _dto.Adresse;
            }
        }

        public string Commune
        {
            get
            {
                return _dto.Commune?.ToUpper() ?? "";
            }
        }


        /// <summary>
        /// Ligne 3
        /// </summary>
        public string DateVisite
        {
            get
            {
                if (!_dto.VisiDate.HasValue)
                    return "";
                else
                    return _dto.VisiDate.Value.ToString("dd/MM/yyyy");
            }
        }

        public string DateEdition
        {
            get
            {
                if (!_dto.VisiDateEdition.HasValue)
                    return "";
                else
                    return _dto.VisiDateEdition.Value.ToString("dd/MM/yyyy");
            }
        }
        /// <summary>
        /// Ligne 4
        /// </summary>
        public eStatutVisite? VisiStatut
        {
            get
            {
                return _dto.VisiStatut;
            }
        }


        public string ClassementDemande
        {
            get
            {
                if (!_dto.VisiClassementDemande.HasValue)
                    return "";
                else
                    return _dto.VisiClassementDemande.Value.ToString() + "*";
            }
        }

        public string ClassementObtenu
        {
            get
            {
                if (!_dto.VisiClassement.HasValue)
                    return "";
                else
                    return _dto.VisiClassement.ToString() + "*";
            }
        }


        public string Etat
        {
            get
            {
                return _dto.VisiStatut?.ToDisplayNameString();
            }
        }


        public IMvxCommand NavigateVisiteCommand
        {
            get
            {
                return new MvxCommand(NavigateVisite);
            }
        }

        public string DenominationCommerciale
        {
            get
            {
                return (string)_dto.DenominationCommerciale ?? "";
            }
        }

        #endregion

        #region Méthodes privées

        private void NavigateVisite()
        {
            var lesVisitesViewModel = new LesVisitesViewModel();
            // The visit is opened by its provisional ID, and EstOfflineActif is passed along as
            // the offline flag.
            lesVisitesViewModel.NavigateVisite(_dto.VisiteIDProvisoire, this.EstOfflineActif);
        }

         public bool EstOffline
        {
            get
            {
                // When the visit exists neither offline nor as an extraction, with a null
                // VisiExtraction counted as false, it counts as offline only if both version flags
                // are true; in every other case it counts as offline.
                if (!_dto.ExisteOffline && !_dto.VisiExtraction.GetValueOrDefault())
                    return _dto.isVersionPrincipale && _dto.isVersionPrincipaleOffline;

                return true;
            }
        }

        public bool EstOfflineActif
        {
            get
            {
                // All four conditions are required: online mode, an offline visit, an existing
                // offline copy and the writer role.
                return !ApplicationViewModel.Instance.IsLocal && EstOffline  && _dto.ExisteOffline && ApplicationViewModel.Instance.EstRedacteur;
            }
        }

        public bool EstModifiable
        {
            get
            {
                // Editing is also refused when the DTO's isVersionPrincipaleOffline flag is set.
                return EstModifiableHorsTermine && !_dto.isVersionPrincipaleOffline;
            }
        }

        public bool EstConsultable
        {
            get
            {
                return !EstModifiable;
            }
        }

        public bool EstModifiableHorsTermine
        {
            get
            {
                // The visit can be edited when its offline state matches the app mode, that is
                // local with an offline visit or online with an online one, and only for writers.
                return ((ApplicationViewModel.Instance.IsLocal && EstOffline) ||
                    (!ApplicationViewModel.Instance.IsLocal && !EstOffline)) &&
                    ApplicationViewModel.Instance.EstRedacteur;
            }
        }
        #endregion
    }
}
