/*
 * Turns one group of visits into a single list header plus its item rows. Every header property
 * reads only the first visit in the list passed in, while ListeVisites wraps each visit in an
 * ElementListeVisiteViewModel that gets the same parent and managers.
 * ListeVisiteHelper.RegrouperVisites passes lists sorted by VisiVersion, so the header shows the
 * lowest-version row.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Helpers
{
    public class ElementListeGroupementVisitesViewModel : BaseViewModel
    {
        private readonly IMeubleManager MeubleManager;
        private readonly IVisiteManager VisiteManager;
        /// <summary>
        /// Its order decides which visit supplies the header fields. The header properties tolerate
        /// a null list and fall back to null or their default text.
        /// </summary>
        List<VisiteListDTO> Visites;
        IBaseViewModel Parent;

        public ElementListeGroupementVisitesViewModel(IBaseViewModel parent, List<VisiteListDTO> visites, IMeubleManager meubleManager, IVisiteManager visiteManager)
        {
            Parent = parent;
            Visites = visites;
            MeubleManager = meubleManager;
            VisiteManager = visiteManager;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        /// <summary>
        /// Null when the list is null or empty, which is why every header property below reads it
        /// through ?.
        /// </summary>
        VisiteListDTO PremiereVisite => Visites?.FirstOrDefault();
        /// <summary>
        /// Each read builds a new collection and new item view models, so nothing set on an item
        /// survives to the next read.
        /// </summary>
        public ObservableCollection<ElementListeVisiteViewModel> ListeVisites => new ObservableCollection<ElementListeVisiteViewModel>(Visites.Select(x => new ElementListeVisiteViewModel(this.Parent, x, MeubleManager, VisiteManager)));
        public string Date => PremiereVisite?.VisiDate?.ToString("d");
        /// <summary>
        /// With Proprietaire "DUPONT Jean" and Mandataire "SARL X" this gives "DUPONT Jean / SARL
        /// X". With an empty Mandataire it is only the owner.
        /// </summary>
        public string Nom => !string.IsNullOrEmpty(Mandataire) ? Proprietaire + " / " + Mandataire : Proprietaire;
        /// <summary>
        /// Concatenation treats null parts as empty and Trim removes the outer spaces, so a row
        /// with only a surname "Dupont" gives "DUPONT".
        /// </summary>
        public string Proprietaire => (PremiereVisite?.ProprietaireNom?.ToUpper() + " " + PremiereVisite?.ProprietairePrenom + " " + PremiereVisite?.ProprietaireRaisonSociale).Trim();
        public string Mandataire => PremiereVisite?.MandataireRaisonSociale?.Trim() ?? "";
        public string Adresse => PremiereVisite?.Adresse;
        public string Commune => PremiereVisite?.Commune?.ToUpper();
        public string Etat => PremiereVisite?.VisiStatut?.ToDisplayNameString() ?? "Inconnu";
        /// <summary>
        /// A visit without a grid is shown as the Standard grid.
        /// </summary>
        public string Type => PremiereVisite?.VisiGrille?.ToDisplayNameString() ?? eGrilleVisite.Standard.ToDisplayNameString();
        public string DenominationCommerciale => PremiereVisite?.DenominationCommerciale != null ? (string)PremiereVisite?.DenominationCommerciale : "";
    }
}
