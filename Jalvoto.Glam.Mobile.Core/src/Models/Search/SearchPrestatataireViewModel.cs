/*
 * Holds the criteria of a contact search screen as bindable MvvmCross properties and converts them
 * to and from a CriteresContact request. InitFromDto fills the properties from an existing
 * request, the user edits them through bindings, and ToDto builds a new request with paging, the
 * session's organisation and tri-state filters derived from pairs of checkboxes. ViderCriteres
 * resets every criterion to the values the field initialisers give. The selected technician is
 * stored only as TechnicienId and is looked up in ListeTechniciens each time it is read.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO.Recherche;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.Models.Search
{
	public class SearchPrestatataireViewModel : MvxViewModel
	{
		private int _PageCount;

		public int PageCount
		{
			get { return _PageCount; }
			set
			{
				SetProperty(ref _PageCount, value);
			}
		}

		/// <summary>
		/// Fixed page size of 10; ToDto sends it as PageSize and multiplies it by PageCount to get
		/// StartIndex.
		/// </summary>
		public int PageSize => 10;

		private int _PageIndex;

		public int PageIndex
		{
			get => _PageIndex;
			// Unlike the other setters, this raises PropertyChanged on every assignment, even when
			// the value does not change.
			set
			{
				_PageIndex = value;
				RaisePropertyChanged(() => PageIndex);
			}
		}

		private string _Nom;

		public string Nom
		{
			get { return _Nom; }
			set
			{
				SetProperty(ref _Nom, value);
			}
		}

		private string _ContRaisonSociale;

		public string ContRaisonSociale
		{
			get { return _ContRaisonSociale; }
			set
			{
				SetProperty(ref _ContRaisonSociale, value);
			}
		}

		private string _ContNomEtablissement;

		public string ContNomEtablissement
		{
			get { return _ContNomEtablissement; }
			set
			{
				SetProperty(ref _ContNomEtablissement, value);
			}
		}

		private string _ContCodePostal;

		public string ContCodePostal
		{
			get { return _ContCodePostal; }
			set
			{
				SetProperty(ref _ContCodePostal, value);
			}
		}

		private string _ContCommNom;

		public string ContCommNom
		{
			get { return _ContCommNom; }
			set
			{
				SetProperty(ref _ContCommNom, value);
			}
		}

		private bool _EstActif = true;

		public bool EstActif
		{
			get { return _EstActif; }
			set
			{
				SetProperty(ref _EstActif, value);
			}
		}

		/// <summary>
		/// EstProspectTous, EstProspect and EstNonProspect form one three-way choice; only the last
		/// two reach the request, through GetProspect.
		/// </summary>
		private bool _EstProspectTous = true;

		public bool EstProspectTous
		{
			get { return _EstProspectTous; }
			set
			{
				SetProperty(ref _EstProspectTous, value);
			}
		}

		private bool _EstProspect = false;

		public bool EstProspect
		{
			get { return _EstProspect; }
			set
			{
				SetProperty(ref _EstProspect, value);
			}
		}

		private bool _EstNonProspect = false;

		public bool EstNonProspect
		{
			get { return _EstNonProspect; }
			set
			{
				SetProperty(ref _EstNonProspect, value);
			}
		}

		private bool _EstProprietaire = true;

		public bool EstProprietaire
		{
			get { return _EstProprietaire; }
			set
			{
				SetProperty(ref _EstProprietaire, value);
			}
		}

		private bool _EstMandataire = true;

		public bool EstMandataire
		{
			get { return _EstMandataire; }
			set
			{
				SetProperty(ref _EstMandataire, value);
			}
		}

		private bool _EstResponsabe = true;

		public bool EstResponsable
		{
			get { return _EstResponsabe; }
			set
			{
				SetProperty(ref _EstResponsabe, value);
			}
		}

		/// <summary>
		/// EstExtraitTous, EstExtrait and EstNonExtrait work the same way; only the last two reach
		/// the request, through AvecExtrait.
		/// </summary>
		private bool _EstExtraitTous = true;

		public bool EstExtraitTous
		{
			get { return _EstExtraitTous; }
			set
			{
				SetProperty(ref _EstExtraitTous, value);
			}
		}

		private bool _EstExtrait = false;

		public bool EstExtrait
		{
			get { return _EstExtrait; }
			set
			{
				SetProperty(ref _EstExtrait, value);
			}
		}

		private bool _EstNonExtrait = false;

		public bool EstNonExtrait
		{
			get { return _EstNonExtrait; }
			set
			{
				SetProperty(ref _EstNonExtrait, value);
			}
		}

		private string _NumeroTelephone;

		public string NumeroTelephone
		{
			get { return _NumeroTelephone; }
			set
			{
				SetProperty(ref _NumeroTelephone, value);
			}
		}

		private List<ElementListe> _LesTechnicien;

		/// <summary>
		/// This is a public field, not a property, so the TechnicienSelectionne setter can pass it
		/// by ref to SetProperty.
		/// </summary>
		public Guid? TechnicienId;

		/// <summary>
		/// Adds one flag value for each checked owner role. All three checked gives 16 + 2 + 1 =
		/// 19, only Mandataire and Proprietaire gives 3, and none gives 0.
		/// </summary>
		private int GetTypeProprietaireFilter()
		{
			int typePrestaFilter = 0;
			if (EstResponsable) typePrestaFilter = typePrestaFilter + 16;
			if (EstMandataire) typePrestaFilter = typePrestaFilter + 2;
			if (EstProprietaire) typePrestaFilter = typePrestaFilter + 1;
			return typePrestaFilter;
		}

		/// <summary>
		/// Setting TechnicienSelectionne to null goes through its setter, which clears TechnicienId
		/// and raises the change so that bound pickers clear too.
		/// </summary>
		internal void ViderCriteres()
		{
			Nom = "";
			ContRaisonSociale = "";
			ContNomEtablissement = "";
			ContCodePostal = "";
			ContCommNom = "";
			NumeroTelephone = "";
			EstProprietaire = true;
			EstResponsable = true;
			EstMandataire = true;
			EstProspectTous = true;
			EstProspect = false;
			EstNonProspect = false;
			EstExtraitTous = true;
			EstExtrait = false;
			EstNonExtrait = false;
			TechnicienSelectionne = null;
		}

		/// <summary>
		/// Maps the checkbox pair to a nullable value. EstExtrait wins if both are set, and null,
		/// meaning no filter, is returned when neither is set.
		/// </summary>
		private bool? AvecExtrait()
		{
			if (EstExtrait) return true;
			if (EstNonExtrait) return false;
			return null;
		}

		private bool? GetProspect()
		{
			if (EstProspect) return true;
			if (EstNonProspect) return false;
			return null;
		}

		/// <summary>
		/// Both booleans of each pair come from one nullable value: true gives EstExtrait true and
		/// EstNonExtrait false, false gives the reverse, and null leaves both false. The "Tous"
		/// flags are not set here.
		/// </summary>
		public void InitFromDto(CriteresContact criteres)
		{
			Nom = criteres.Nom;
			ContRaisonSociale = criteres.ContRaisonSociale;
			ContNomEtablissement = criteres.ContNomEtablissement;
			ContCodePostal = criteres.ContCodePostal;
			ContCommNom = criteres.ContCommNom;
			EstProprietaire = criteres.EstPrpropietaire;
			EstMandataire = criteres.EstMandataire;
			EstResponsable = criteres.EstResponsable;
			EstExtrait = criteres.EstExtrait ?? false;
			EstNonExtrait = criteres.EstExtrait == false;
			EstProspect = criteres.EstProspect ?? false;
			EstNonProspect = criteres.EstProspect == false;
			NumeroTelephone = criteres.NumeroTelephone;
			TechnicienId = criteres.TechnicienId;
		}

		/// <summary>
		/// StartIndex is PageCount times PageSize, so PageCount 3 starts at 30. Only Nom,
		/// ContRaisonSociale and ContNomEtablissement are trimmed; the other strings are sent as
		/// typed.
		/// </summary>
		public CriteresContact ToDto()
		{
			return new CriteresContact
			{
				StartIndex = PageCount * PageSize,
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
			get
			{
				return _LesTechnicien;
			}
			set
			{
				SetProperty(ref _LesTechnicien, value);
			}
		}

		public ElementListe TechnicienSelectionne
		{
			get
			{
				// Recomputed on each read by matching TechnicienId against the list, so it yields
				// null when the id is null or is not in the list.
				return ListeTechniciens.FirstOrDefault(x => x.Id == TechnicienId);
			}
			set
			{
				if (value == null)
				{
					TechnicienId = null;
					RaisePropertyChanged(() => TechnicienSelectionne);
				}
				else
				{
					// SetProperty stores the id and raises PropertyChanged for
					// TechnicienSelectionne only when the id changes; the null branch above raises
					// it every time.
					SetProperty(ref TechnicienId, value.Id);
				}
			}
		}
	}
}
