/*
 * Holds the filter inputs of a contact search screen as bindable MvvmCross properties and converts
 * them to and from a CriteresContact request. Each tri-state filter is a trio of checkboxes: a
 * Tous box, a positive box and a negative box. ToDto folds each trio into a nullable bool and
 * InitFromDto spreads it back out. ViderCriteres restores the starting defaults, and the
 * technician choice is kept only as an id that TechnicienSelectionne resolves against
 * ListeTechniciens.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Models.Search;

public class SearchPrestatataireViewModel : MvxViewModel
{
    int _PageCount;
    public int PageCount { get => _PageCount; set => SetProperty(ref _PageCount, value); }
    /// <summary>
    /// Page size is fixed at 10 and sent unchanged with each request; paging moves only through
    /// PageIndex.
    /// </summary>
    public int PageSize => 10;
    /// <summary>
    /// Unlike the other setters, this one raises a change notification on every assignment, even
    /// when the value is unchanged.
    /// </summary>
    public int PageIndex { get => _PageIndex; set { _PageIndex = value; RaisePropertyChanged(() => PageIndex); } }

    int _PageIndex;
    string _Nom;
    string _ContRaisonSociale;
    string _ContNomEtablissement;
    string _ContCodePostal;
    string _ContCommNom;
    bool _EstActif = true;
    /// <summary>
    /// The Tous and role defaults below match what ViderCriteres resets to: both Tous boxes and all
    /// three role boxes checked, restricting boxes unchecked.
    /// </summary>
    bool _EstProspectTous = true;
    bool _EstProspect ;
    bool _EstNonProspect;
    bool _EstProprietaire = true;
    bool _EstMandataire = true;
    bool _EstResponsabe = true;
    bool _EstExtraitTous = true;
    bool _EstExtrait;
    bool _EstNonExtrait;
    string _NumeroTelephone;

    public string Nom { get => _Nom; set => SetProperty(ref _Nom, value); }
    public string ContRaisonSociale { get => _ContRaisonSociale; set => SetProperty(ref _ContRaisonSociale, value); }
    public string ContNomEtablissement { get => _ContNomEtablissement; set => SetProperty(ref _ContNomEtablissement, value); }
    public string ContCodePostal { get => _ContCodePostal; set => SetProperty(ref _ContCodePostal, value); }
    public string ContCommNom { get => _ContCommNom; set => SetProperty(ref _ContCommNom, value); }
    public bool EstActif { get => _EstActif; set => SetProperty(ref _EstActif, value); }
    public bool EstProspectTous { get => _EstProspectTous; set => SetProperty(ref _EstProspectTous, value); }
    public bool EstProspect { get => _EstProspect; set => SetProperty(ref _EstProspect, value); }
    public bool EstNonProspect { get => _EstNonProspect; set => SetProperty(ref _EstNonProspect, value); }
    public bool EstProprietaire { get => _EstProprietaire; set => SetProperty(ref _EstProprietaire, value); }
    public bool EstMandataire { get => _EstMandataire; set => SetProperty(ref _EstMandataire, value); }
    public bool EstResponsable { get => _EstResponsabe; set => SetProperty(ref _EstResponsabe, value); }
    public bool EstExtraitTous { get => _EstExtraitTous; set => SetProperty(ref _EstExtraitTous, value); }
    public bool EstExtrait { get => _EstExtrait; set => SetProperty(ref _EstExtrait, value); }
    public bool EstNonExtrait { get => _EstNonExtrait; set => SetProperty(ref _EstNonExtrait, value); }
    public string NumeroTelephone { get => _NumeroTelephone; set => SetProperty(ref _NumeroTelephone, value); }

    List<Jalvoto.Glam.Models.ElementListe> _LesTechnicien;
    /// <summary>
    /// The selected technician is stored only as this id, and TechnicienSelectionne derives its
    /// value from it.
    /// </summary>
    public Guid? TechnicienId;
    /// <summary>
    /// Adds the eTypeContact value of each checked role into one integer; with no role checked the
    /// result is 0.
    /// </summary>
    private int GetTypeProprietaireFilter()
    {
        int filter = 0;
        if (EstResponsable) filter += (int)Glam.Models.Enums.eTypeContact.Responsable;
        if (EstMandataire) filter += (int)Glam.Models.Enums.eTypeContact.Mandataire;
        if (EstProprietaire) filter += (int)Glam.Models.Enums.eTypeContact.Proprietaire;
        return filter;
    }
    internal void ViderCriteres()
    {
        // Text criteria are reset to empty strings rather than null.
        Nom ="";
        ContRaisonSociale = "";
        ContNomEtablissement = "";
        ContCodePostal = "";
        ContCommNom = "";
        NumeroTelephone = "";
        EstProprietaire = true;
        EstResponsable =true;
        EstMandataire = true;
        EstProspectTous = true;
        EstProspect = false;
        EstNonProspect = false;
        EstExtraitTous = true;
        EstExtrait = false;
        EstNonExtrait = false;
        // Goes through the property setter, which clears TechnicienId and raises the change
        // notification for the selection.
        TechnicienSelectionne = null;
    } 

    /// <summary>
    /// Folds the extract boxes into a tri-state: EstExtrait gives true, otherwise EstNonExtrait
    /// gives false, otherwise null. EstExtrait wins if both are checked.
    /// </summary>
    private bool? AvecExtrait()
    {
        if (EstExtrait)
            return true;
        
        if (EstNonExtrait)
            return false;
        
        return null;
    }

    /// <summary>
    /// Same folding as AvecExtrait for the prospect boxes: EstProspect gives true, else
    /// EstNonProspect gives false, else null.
    /// </summary>
    bool? GetProspect()
    {
        if (EstProspect)
            return true;
        if (EstNonProspect)
            return false;
        return null;
    }

    /// <summary>
    /// The "Tous" flags keep their current values; a null EstExtrait or EstProspect leaves both
    /// restricting boxes unchecked.
    /// </summary>
    public void InitFromDto(CriteresContact criteres)
    {
        Nom = criteres.Nom;
        ContRaisonSociale = criteres.ContRaisonSociale; 
        ContNomEtablissement = criteres.ContNomEtablissement;
        ContCodePostal = criteres.ContCodePostal ; 
        ContCommNom = criteres.ContCommNom;
        EstProprietaire = criteres.EstPrpropietaire;
        EstMandataire = criteres.EstMandataire;
        EstResponsable = criteres.EstResponsable;
        // A DTO value of true sets EstExtrait true and EstNonExtrait false; false sets EstExtrait
        // false and EstNonExtrait true.
        EstExtrait = criteres.EstExtrait.GetValueOrDefault();
        EstNonExtrait = criteres.EstExtrait == false;
        EstProspect = criteres.EstProspect.GetValueOrDefault();
        EstNonProspect = criteres.EstProspect == false;
        NumeroTelephone = criteres.NumeroTelephone;
        // Assigned to the field directly, so no change notification is raised for
        // TechnicienSelectionne here.
        TechnicienId = criteres.TechnicienId;


    }

    /// <summary>
    /// StartIndex is PageIndex times PageSize, so PageIndex 2 gives StartIndex 20.
    /// </summary>
    public CriteresContact ToDto()
    {
        // OrganismeID comes from the application session, not from this model. Nom, raison sociale
        // and établissement are trimmed, a null one stays null, and postal code, commune name and
        // phone number go out as entered.
        return new CriteresContact
        {
            StartIndex = PageIndex * (int)PageSize,
            PageSize = PageSize,
            OrganismeID = ApplicationViewModel.Instance.Session.OrganismeID,
            Nom = Nom?.Trim(),
            ContRaisonSociale = ContRaisonSociale?.Trim(),
            ContNomEtablissement = ContNomEtablissement?.Trim(),
            ContCodePostal = ContCodePostal,
            ContCommNom = ContCommNom,
            EstProspect = GetProspect(),
            EstMandataire = EstMandataire,
            EstPrpropietaire = EstProprietaire,
            EstResponsable = EstResponsable,
            EstExtrait = AvecExtrait(),
            NumeroTelephone = NumeroTelephone,
            TechnicienId = TechnicienId

        };
    }
    public List<ElementListe> ListeTechniciens
    {
        get { return _LesTechnicien; }
        set { SetProperty(ref _LesTechnicien, value); }
    }
    public ElementListe TechnicienSelectionne
    {
        // Looks up the technician by id in ListeTechniciens; gives null when TechnicienId is null
        // or no item has that id.
        get { return ListeTechniciens.FirstOrDefault(x => x.Id == TechnicienId); ; }
        set
        {
            // Clearing the selection sets the id to null and notifies explicitly. Choosing an item
            // stores its Id through SetProperty, which notifies under the name
            // TechnicienSelectionne only when the id differs.
            if (value == null)
            {

                TechnicienId = null;
                RaisePropertyChanged(() => TechnicienSelectionne);
            }
            else
                SetProperty(ref TechnicienId, value.Id);
        }
    }
}
