/*
 * Edits one invoice on a mobile MVVM screen. Initialize loads or creates the shared _FactureDTO,
 * then fetches the organisation's numbering settings, payment terms, payment modes, the client's
 * visits and the active products. The bindable properties read and write _FactureDTO directly and
 * raise notifications for the flags that depend on each field. Invoice lines are
 * LigneFactureViewModel children that read visits from this object and call CalculerTotaux and
 * OnSupprimerLigneFacture on it. Saving flattens the line tree into the DTO, sends it to the
 * facturation API and replaces _FactureDTO with the returned object.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.DTO.Recherche;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Commands;
using MvvmCross.ViewModels;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Facturation
{
	/// <summary>
	/// Business is the FactureDTO handed in by navigation. InitFacture uses it only as a seed: when
	/// it carries an ID, the edited object is reloaded from the API.
	/// </summary>
	[Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.Facturation.FactureView")]
	public class FactureViewModel : BaseViewModel<FactureDTO>
	{
		private bool _IsBusyNumero;

		private IEnumerable<Reglement> _LesConditionsReglement;

		/// <summary>
		/// Backing field of LesModesPaiement; assigning it directly bypasses the change
		/// notification raised by the property setter.
		/// </summary>
		public IEnumerable<ModePaiement> _LesModesPaiement;

		/// <summary>
		/// Stays null until InitProprietaire or the search setter assigns a list, and the
		/// ListeProprietaires getter calls Any() on it without a null check, so it relies on
		/// Initialize having run.
		/// </summary>
		private List<ElementListeProprietaires> _ListeProprietaires;

		private List<FactureMeubleDto> _ListMeuble;

		private ElementListeProprietaires _ProprietaireSelectionne;

		private string _StringRechercheProprietaire;

		/// <summary>
		/// Used for owner search and address refresh; the separate ContactManager below only serves
		/// the owner detail navigation.
		/// </summary>
		private readonly ApiContactManager _ContactManager;

		private readonly ApiMeubleManager _ApiMeubleManager;

		private ApiFacturationManager _ApiFacturationManager;

		/// <summary>
		/// The single object every bindable property reads and writes. InitFacture and
		/// OnEnregistrerSuiteAsync replace it wholesale, so a reference taken from it before a save
		/// goes stale.
		/// </summary>
		private FactureDTO _FactureDTO;

		private readonly Jalvoto.Glam.Mobile.Core.Services.Manager.IContactManager ContactManager;

		/// <summary>
		/// Loaded by InitOrganisme and read without a null check by NonFacture and
		/// MettreAJourNumeroFactureManuel, so those only work after Initialize.
		/// </summary>
		private Organisme _Organisme;

		/// <summary>
		/// Next ID for a new line: ChargerLigneFacture seeds it with the highest existing
		/// LigneFactureID, and OnAjoutLigneFacture increments it before use. With existing IDs 3
		/// and 7 the next line gets 8; an empty list seeds 1, so the first new line gets 2.
		/// </summary>
		public int IndiceNouvelleLigneForfait { get; set; }

		/// <summary>
		/// A new invoice is always editable. A saved invoice whose status is not "paid" (Item2
		/// false or null) is editable only for a redacteur, and a paid one never is.
		/// </summary>
		public bool EstModifiableHorsReglee
		{
			get
			{
				if (_FactureDTO.FactureID == Guid.Empty)
				{
					return true;
				}
				if (!FactRegle.Item2.GetValueOrDefault())
				{
					return ApplicationViewModel.Instance.EstRedacteur;
				}
				return false;
			}
		}

		/// <summary>
		/// Requires EstModifiableHorsReglee. With numbering type 1 this stays true even after a
		/// number exists; with any other type it turns false once FactNumero is filled.
		/// </summary>
		public bool NonFacture
		{
			get
			{
				if (EstModifiableHorsReglee)
				{
					if (_Organisme.OrgaTypeNumerotation.GetValueOrDefault() != 1)
					{
						return string.IsNullOrEmpty(FactNumero);
					}
					return true;
				}
				return false;
			}
		}

		public ObservableCollection<FactureViewModel> LesFactures { get; set; }

		public bool EstModifiable => ApplicationViewModel.Instance.EstRedacteur;

		public bool FactureExiste => _FactureDTO.FactureID != Guid.Empty;

		public bool AMiseAJour => _FactureDTO.FactDateMAJ.HasValue;

		/// <summary>
		/// The setter ignores the value and only refreshes AMiseAJour and DateMAJ from the DTO, so
		/// assigning anything forces both to re-read FactDateMAJ.
		/// </summary>
		public string DateMAJ
		{
			get
			{
				if (!_FactureDTO.FactDateMAJ.HasValue)
				{
					return null;
				}
				return _FactureDTO.FactDateMAJ.Value.ToShortDateString();
			}
			set
			{
				RaisePropertyChangedWithTrace(() => AMiseAJour);
				RaisePropertyChangedWithTrace(() => DateMAJ);
			}
		}

		public Guid? OrganismeID
		{
			get
			{
				return _FactureDTO.OrganismeID;
			}
			set
			{
				_FactureDTO.OrganismeID = value;
			}
		}

		public string FactClient
		{
			get
			{
				if (_FactureDTO.Contact == null)
				{
					return null;
				}
				return _FactureDTO.Contact.NomPrenomCommune;
			}
		}

		public string FactNumero
		{
			get
			{
				return _FactureDTO.FactNumero;
			}
			set
			{
				// PeutFacturer and PeutEnregistrer depend on whether a number exists, so they are
				// refreshed together with it.
				if (FactNumero != value)
				{
					_FactureDTO.FactNumero = value;
					RaisePropertyChangedWithTrace(() => FactNumero);
					RaisePropertyChangedWithTrace(() => PeutFacturer);
					RaisePropertyChangedWithTrace(() => PeutEnregistrer);
				}
			}
		}

		public List<Tuple<string, bool?>> LesStatuts => ApplicationViewModel.Instance.LesStatutsFacture;

		/// <summary>
		/// Maps the DTO's nullable flag onto the shared status list, matching on both value and
		/// nullness. A DTO value of true picks the entry whose Item2 is true; a null DTO value
		/// yields the first entry of the list.
		/// </summary>
		public Tuple<string, bool?> FactRegle
		{
			get
			{
				if (_FactureDTO.FactRegle.HasValue)
				{
					return ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault(delegate(Tuple<string, bool?> x)
					{
						bool? item = x.Item2;
						bool? factRegle = _FactureDTO.FactRegle;
						if (item.GetValueOrDefault() == factRegle.GetValueOrDefault())
						{
							return item.HasValue == factRegle.HasValue;
						}
						return false;
					});
				}
				return ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault();
			}
			set
			{
				// Tuple does not overload !=, so this is a reference comparison; picking the entry
				// the getter already returns is a no-op.
				if (FactRegle != value)
				{
					// An unsaved invoice only stores the status locally. A saved one goes through
					// VerifierStatutReglee, which writes to the server; that task is not awaited,
					// so the setter returns before the save ends. A null value on a saved invoice
					// is ignored.
					if (_FactureDTO.FactureID == Guid.Empty)
					{
						_FactureDTO.FactRegle = value?.Item2;
						RaisePropertyChangedWithTrace(() => FactRegle);
					}
					else if (value != null)
					{
						VerifierStatutReglee(value.Item2);
					}
				}
			}
		}

		public string FactMontantRemise
		{
			get
			{
				// Shown rounded to two decimals; an absent amount is shown as an empty string.
				if (_FactureDTO.FactMontantRemise.HasValue)
				{
					return Math.Round(_FactureDTO.FactMontantRemise.Value, 2).ToString();
				}
				return "";
			}
			set
			{
				decimal? val = default(decimal?);
				// An empty or null input clears the amount to null instead of zero.
				if (!string.IsNullOrEmpty(value))
				{
					decimal result = default(decimal);
					// Dots and commas are both read as the current culture's decimal separator.
					// Text that will not parse is ignored and the previous amount is kept.
					if (decimal.TryParse(value.Replace(",", ".").Replace(".", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), out result))
					{
						// Math.Round uses banker's rounding by default, so 12.345 becomes 12.34
						// and 12.355 becomes 12.36.
						val = Math.Round(result, 2);
					}
					else
					{
						return;
					}
				}
				decimal? factMontantRemise = _FactureDTO.FactMontantRemise;
				decimal? val2 = val;
				// Nullable comparison: clearing an amount of 0 to null counts as a change, as does
				// any different value.
				if (!(factMontantRemise.GetValueOrDefault() == val2.GetValueOrDefault()) || factMontantRemise.HasValue != val2.HasValue)
				{
					_FactureDTO.FactMontantRemise = val;
					RaisePropertyChangedWithTrace(() => FactMontantRemise);
					// Any change of amount selects the first status whose Item2 is true and goes
					// through the FactRegle setter, so on a saved invoice it can trigger the
					// confirmation and server save in VerifierStatutReglee. If no such entry
					// exists the setter receives null.
					FactRegle = ApplicationViewModel.Instance.LesStatutsFacture.FirstOrDefault(delegate(Tuple<string, bool?> x)
					{
						bool? item = x.Item2;
						return item.GetValueOrDefault();
					});
				}
			}
		}

		public string FactDate
		{
			get
			{
				if (_FactureDTO.FactDate.HasValue)
				{
					// The dd/MM/yyyy text is what CalculerDateEcheance parses back with
					// ToFrenchDate.
					return _FactureDTO.FactDate.Value.ToString("dd/MM/yyyy");
				}
				return "";
			}
			set
			{
				DateTime? factDate = _FactureDTO.FactDate;
				DateTime? val = StringExtension.ToFrenchDate(value);
				// Notifies only on a real change: nullness differs, or both have values that
				// differ.
				if (factDate.HasValue != val.HasValue || (factDate.HasValue && factDate.GetValueOrDefault() != val.GetValueOrDefault()))
				{
					_FactureDTO.FactDate = StringExtension.ToFrenchDate(value);
					// Runs after the DTO holds the new date, because CalculerDateEcheance reads
					// the FactDate getter.
					CalculerDateEcheance();
					RaisePropertyChangedWithTrace(() => FactDate);
					RaisePropertyChangedWithTrace(() => PeutFacturer);
					RaisePropertyChangedWithTrace(() => PeutEnregistrer);
				}
			}
		}

		/// <summary>
		/// Numbering needs a date, a chosen avoir flag and a client, and only applies while no
		/// number exists yet.
		/// </summary>
		public bool PeutGenererNumeroFacture
		{
			get
			{
				if (!string.IsNullOrEmpty(FactDate) && _FactureDTO.FactAvoir.HasValue && _FactureDTO.ClientID.HasValue)
				{
					return string.IsNullOrEmpty(FactNumero);
				}
				return false;
			}
		}

		/// <summary>
		/// For a redacteur exactly one of PeutFacturer and PeutEnregistrer is true, chosen by
		/// PeutGenererNumeroFacture; for anyone else both are false.
		/// </summary>
		public bool PeutFacturer
		{
			get
			{
				if (ApplicationViewModel.Instance.EstRedacteur)
				{
					return PeutGenererNumeroFacture;
				}
				return false;
			}
		}

		public bool PeutEnregistrer
		{
			get
			{
				if (ApplicationViewModel.Instance.EstRedacteur)
				{
					return !PeutGenererNumeroFacture;
				}
				return false;
			}
		}

		public bool IsBusyNumero
		{
			get
			{
				return _IsBusyNumero;
			}
			set
			{
				if (_IsBusyNumero != value)
				{
					_IsBusyNumero = value;
					RaisePropertyChangedWithTrace(() => IsBusyNumero);
				}
			}
		}

		public string FactDateEcheance
		{
			get
			{
				if (_FactureDTO.FactDateEcheance.HasValue)
				{
					return _FactureDTO.FactDateEcheance.Value.ToString("dd/MM/yyyy");
				}
				return "";
			}
			set
			{
				DateTime? factDateEcheance = _FactureDTO.FactDateEcheance;
				DateTime? val = StringExtension.ToFrenchDate(value);
				if (factDateEcheance.HasValue != val.HasValue || (factDateEcheance.HasValue && factDateEcheance.GetValueOrDefault() != val.GetValueOrDefault()))
				{
					_FactureDTO.FactDateEcheance = StringExtension.ToFrenchDate(value);
					RaisePropertyChangedWithTrace(() => FactDateEcheance);
				}
			}
		}

		public bool FactExporte
		{
			get
			{
				// A null export flag is shown as false.
				return _FactureDTO.FactExporte.GetValueOrDefault();
			}
			set
			{
				if (FactExporte != value)
				{
					_FactureDTO.FactExporte = value;
					RaisePropertyChangedWithTrace(() => FactExporte);
				}
			}
		}

		public string FactRemarques
		{
			get
			{
				return _FactureDTO.FactCommentaires;
			}
			set
			{
				_FactureDTO.FactCommentaires = value;
				RaisePropertyChangedWithTrace(() => FactRemarques);
			}
		}

		public string FactAdresse1
		{
			get
			{
				return _FactureDTO.FactAdresse1;
			}
			set
			{
				_FactureDTO.FactAdresse1 = value;
				RaisePropertyChangedWithTrace(() => FactAdresse1);
			}
		}

		public string FactAdresse2
		{
			get
			{
				return _FactureDTO.FactAdresse2;
			}
			set
			{
				_FactureDTO.FactAdresse2 = value;
				RaisePropertyChangedWithTrace(() => FactAdresse2);
			}
		}

		/// <summary>
		/// Null-safe on both the DTO and its contact; with no contact the concatenation yields a
		/// single space.
		/// </summary>
		public string CodePostalCommune => _FactureDTO?.Contact?.ContCodePostal + " " + _FactureDTO?.Contact?.ContCommNom;

		public string FactMontantHT
		{
			get
			{
				// Formatted as currency in the current culture; CalculerTotaux writes the plain
				// decimal text back, which the setter parses with the same culture.
				return _FactureDTO?.FactMontantHT?.ToString("c");
			}
			set
			{
				// The formatted getter text is compared with raw input, so the two usually differ
				// and parsing is attempted. Unparsable text keeps the old amount, and the
				// notification is raised in every case.
				if (FactMontantHT != value && decimal.TryParse(value, out var result))
				{
					_FactureDTO.FactMontantHT = result;
				}
				RaisePropertyChangedWithTrace(() => FactMontantHT);
			}
		}

		public string FactMontantTVA
		{
			get
			{
				return _FactureDTO.FactMontantTVA?.ToString("c");
			}
			set
			{
				// Unlike FactMontantHT, nothing is raised when the text equals the current
				// formatted value.
				if (FactMontantTVA != value)
				{
					if (decimal.TryParse(value, out var result))
					{
						_FactureDTO.FactMontantTVA = result;
					}
					RaisePropertyChangedWithTrace(() => FactMontantTVA);
				}
			}
		}

		public string FactMontantTTC
		{
			get
			{
				return _FactureDTO.FactMontantTTC?.ToString("c");
			}
			set
			{
				if (FactMontantTTC != value)
				{
					if (decimal.TryParse(value, out var result))
					{
						_FactureDTO.FactMontantTTC = result;
					}
					RaisePropertyChangedWithTrace(() => FactMontantTTC);
				}
			}
		}

		public bool? FactAvoir
		{
			get
			{
				return _FactureDTO.FactAvoir;
			}
			set
			{
				bool? factAvoir = _FactureDTO.FactAvoir;
				bool? val = value;
				// Nullable comparison, so switching between null and false counts as a change.
				if (!(factAvoir.GetValueOrDefault() == val.GetValueOrDefault()) || factAvoir.HasValue != val.HasValue)
				{
					_FactureDTO.FactAvoir = value;
					// Swaps the invoice/avoir prefix of a manual number before the dependent flags
					// are refreshed.
					MettreAJourNumeroFactureManuel();
					RaisePropertyChangedWithTrace(() => AvoirOui);
					RaisePropertyChangedWithTrace(() => AvoirNon);
					RaisePropertyChangedWithTrace(() => PeutFacturer);
					RaisePropertyChangedWithTrace(() => PeutEnregistrer);
					RaisePropertyChangedWithTrace(() => FactAvoir);
				}
			}
		}

		/// <summary>
		/// One side of a radio pair over FactAvoir: a null FactAvoir shows both sides unchecked.
		/// Any write that differs from the current value sets FactAvoir to true, whatever value was
		/// written.
		/// </summary>
		public bool? AvoirOui
		{
			get
			{
				if (!FactAvoir.HasValue)
				{
					return false;
				}
				return FactAvoir.Value;
			}
			set
			{
				bool? avoirOui = AvoirOui;
				bool? val = value;
				if (!(avoirOui.GetValueOrDefault() == val.GetValueOrDefault()) || avoirOui.HasValue != val.HasValue)
				{
					FactAvoir = true;
				}
			}
		}

		/// <summary>
		/// Mirror of AvoirOui: any differing write sets FactAvoir to false.
		/// </summary>
		public bool? AvoirNon
		{
			get
			{
				if (!FactAvoir.HasValue)
				{
					return false;
				}
				return !FactAvoir.Value;
			}
			set
			{
				bool? avoirNon = AvoirNon;
				bool? val = value;
				if (!(avoirNon.GetValueOrDefault() == val.GetValueOrDefault()) || avoirNon.HasValue != val.HasValue)
				{
					FactAvoir = false;
				}
			}
		}

		public IEnumerable<Reglement> LesConditionsReglement
		{
			get
			{
				return _LesConditionsReglement;
			}
			set
			{
				if (_LesConditionsReglement != value)
				{
					_LesConditionsReglement = value;
					RaisePropertyChanged(() => LesConditionsReglement);
				}
			}
		}

		public Reglement Reglement
		{
			get
			{
				// Looks the term up by ID in the loaded list, so it returns null before
				// InitConditionsReglement or when the stored ID has no match.
				return LesConditionsReglement.FirstOrDefault((Reglement c) => c.ReglementID == _FactureDTO.ReglementID);
			}
			set
			{
				if (Reglement != value)
				{
					// A null term or one with an empty ID clears the DTO reference instead of
					// storing Guid.Empty.
					if (value != null && value.ReglementID != Guid.Empty)
					{
						_FactureDTO.ReglementID = value.ReglementID;
					}
					else
					{
						_FactureDTO.ReglementID = null;
					}
					// The due date depends on the term's day count, so it is recomputed on every
					// change.
					CalculerDateEcheance();
					RaisePropertyChangedWithTrace(() => Reglement);
				}
			}
		}

		public string FactReglementDate
		{
			get
			{
				if (_FactureDTO.FactReglementDate.HasValue)
				{
					return _FactureDTO.FactReglementDate.Value.ToString("dd/MM/yyyy");
				}
				return "";
			}
			set
			{
				DateTime? factReglementDate = _FactureDTO.FactReglementDate;
				DateTime? val = StringExtension.ToFrenchDate(value);
				if (factReglementDate.HasValue != val.HasValue || (factReglementDate.HasValue && factReglementDate.GetValueOrDefault() != val.GetValueOrDefault()))
				{
					_FactureDTO.FactReglementDate = StringExtension.ToFrenchDate(value);
					RaisePropertyChangedWithTrace(() => FactReglementDate);
				}
			}
		}

		public string FactReglementRef
		{
			get
			{
				return _FactureDTO.FactReglementRef;
			}
			set
			{
				if (_FactureDTO.FactReglementRef != value)
				{
					_FactureDTO.FactReglementRef = value;
					RaisePropertyChangedWithTrace(() => FactReglementRef);
				}
			}
		}

		public IEnumerable<ModePaiement> LesModesPaiement
		{
			get
			{
				return _LesModesPaiement;
			}
			set
			{
				if (_LesModesPaiement != value)
				{
					_LesModesPaiement = value;
					RaisePropertyChanged(() => LesModesPaiement);
				}
			}
		}

		public ModePaiement Paiement
		{
			get
			{
				// A null ModePaiementID is compared as Guid.Empty here.
				return LesModesPaiement.FirstOrDefault((ModePaiement c) => c.ModePaiementID == _FactureDTO.ModePaiementID.GetValueOrDefault());
			}
			set
			{
				if (Paiement != value)
				{
					if (value != null && value.ModePaiementID != Guid.Empty)
					{
						_FactureDTO.ModePaiementID = value.ModePaiementID;
					}
					else
					{
						_FactureDTO.ModePaiementID = null;
					}
					RaisePropertyChangedWithTrace(() => Paiement);
				}
			}
		}

		public Uri URLImprimer => new Uri("");

		public Uri URLDuplicata => new Uri("");

		public bool MasquerVisitesFacturees
		{
			get
			{
				return _MasquerVisitesFacturees;
			}
			set
			{
				if (_MasquerVisitesFacturees != value)
				{
					_MasquerVisitesFacturees = value;
					// The visible visit list is rebuilt from LesVisites on each toggle; no API
					// call is made.
					MettreAJourLesVisitesAAfficher();
					RaisePropertyChangedWithTrace(() => MasquerVisitesFacturees);
				}
			}
		}

		public bool MasquerVisitesSup3Mois
		{
			get
			{
				return _MasquerVisitesSup3Mois;
			}
			set
			{
				if (_MasquerVisitesSup3Mois != value)
				{
					_MasquerVisitesSup3Mois = value;
					MettreAJourLesVisitesAAfficher();
					RaisePropertyChangedWithTrace(() => MasquerVisitesSup3Mois);
				}
			}
		}

		public List<ElementListeProprietaires> ListeProprietaires
		{
			get
			{
				// Re-adds the selected owner when the list is empty, so a picker bound to this
				// list always contains the current selection; the getter mutates the backing list.
				if (!_ListeProprietaires.Any() && ProprietaireSelectionne != null)
				{
					_ListeProprietaires.Add(ProprietaireSelectionne);
				}
				return _ListeProprietaires;
			}
			set
			{
				if (_ListeProprietaires != value)
				{
					SetProperty(ref _ListeProprietaires, value, "ListeProprietaires");
				}
			}
		}

		public List<FactureMeubleDto> ListMeuble
		{
			get
			{
				return _ListMeuble;
			}
			set
			{
				if (_ListMeuble != value)
				{
					SetProperty(ref _ListMeuble, value, "ListMeuble");
				}
			}
		}

		public bool isMandataireSet
		{
			get
			{
				if (ProprietaireSelectionne == null)
				{
					return false;
				}
				return true;
			}
		}

		public ElementListeProprietaires ProprietaireSelectionne
		{
			get
			{
				return _ProprietaireSelectionne;
			}
			set
			{
				// Once an owner is chosen, a null coming from the picker is ignored, so the
				// selection cannot be cleared through binding.
				if (_ProprietaireSelectionne != null && value == null)
				{
					return;
				}
				if (_ProprietaireSelectionne != value)
				{
					// ClientID is written before notifying, because MajAdresse and
					// RechercherVisites both read it. Neither call is awaited, so address and
					// visits arrive after the setter returns.
					_FactureDTO.ClientID = value?.ContID;
					SetProperty(ref _ProprietaireSelectionne, value, "ProprietaireSelectionne");
					if (_FactureDTO.ClientID.HasValue)
					{
						MajAdresse();
					}
					RechercherVisites();
					RaisePropertyChangedWithTrace(() => PeutFacturer);
					RaisePropertyChangedWithTrace(() => PeutEnregistrer);
					RaisePropertyChangedWithTrace(() => isMandataireSet);
				}
			}
		}

		/// <summary>
		/// Fetches the client contact, copies its address lines and postal code onto the DTO, and
		/// replaces DTO.Contact so that FactClient and CodePostalCommune read the new contact. It
		/// dereferences ClientID.Value, so it is only called when a client is set.
		/// </summary>
		private async Task MajAdresse()
		{
			Contact contact = await _ContactManager.GetContact(_FactureDTO.ClientID.Value);
			_FactureDTO.FactAdresse1 = contact.ContAdresse1;
			_FactureDTO.FactAdresse2 = contact.ContAdresse2;
			_FactureDTO.FactAdresse3 = contact.ContAdresse3;
			_FactureDTO.FactCodePostal = contact.ContCodePostal;
			_FactureDTO.Contact = contact;
			RaisePropertyChanged(() => FactAdresse1);
			RaisePropertyChanged(() => FactAdresse2);
			RaisePropertyChanged(() => CodePostalCommune);
		}

		public string StringRechercheProprietaire
		{
			get
			{
				return _StringRechercheProprietaire;
			}
			set
			{
				if (_StringRechercheProprietaire != value)
				{
					_StringRechercheProprietaire = value;
					SetProperty(ref _StringRechercheProprietaire, value, "StringRechercheProprietaire");
					// Searches start at three characters. Typing "ab" empties the list; "abc"
					// queries the API without awaiting the result.
					if (value.Length >= 3)
					{
						RefreshListeProprietaires(value);
					}
					else if (value.Length < 3 && ListeProprietaires?.Count != 0)
					{
						ListeProprietaires = new List<ElementListeProprietaires>();
						RaisePropertyChangedWithTrace(() => ListeProprietaires);
					}
				}
			}
		}

		/// <summary>
		/// Holds only top-level lines; the visit sublines of each line live in that line's
		/// LesVisites.
		/// </summary>
		public ObservableCollection<LigneFactureViewModel> LesLignesFactures { get; set; } = new ObservableCollection<LigneFactureViewModel>();

		public List<Produit> LesProduits { get; set; } = new List<Produit>();

		/// <summary>
		/// Filtered view of LesVisites rebuilt by MettreAJourLesVisitesAAfficher; LesVisites holds
		/// every visit kept after the version filter.
		/// </summary>
		public ObservableCollection<FactureVisiteDto> LesVisitesAAfficher { get; set; } = new ObservableCollection<FactureVisiteDto>();

		public ObservableCollection<FactureVisiteDto> LesVisites { get; set; } = new ObservableCollection<FactureVisiteDto>();

		/// <summary>
		/// Both visit filters start on, so the screen first shows only unbilled visits within 90
		/// days.
		/// </summary>
		private bool _MasquerVisitesFacturees = true;

		private bool _MasquerVisitesSup3Mois = true;

		public FactureViewModel()
		{
			ContactManager = new ApiContactManager();
			_ApiFacturationManager = new ApiFacturationManager();
			_ContactManager = new ApiContactManager();
			_ApiMeubleManager = new ApiMeubleManager();
		}

		/// <summary>
		/// Order matters: InitFacture must come first because later steps read _FactureDTO;
		/// products are relabelled before the lines are built. InitProprietaire runs last, and for
		/// a new invoice it goes through the ProprietaireSelectionne setter, which reloads the
		/// address and visits again.
		/// </summary>
		public override async Task Initialize()
		{
			ConstruireOnglet();
			await InitFacture();
			await InitOrganisme();
			await InitConditionsReglement();
			await InitModePaiements();
			await RechercherVisites();
			await InitProduits();
			LesProduitsLibelleAndOrderBy();
			ChargerLigneFacture();
			InitProprietaire();
			await base.Initialize();
		}

		/// <summary>
		/// Prefixes each label with its reference, e.g. reference "R1" and label "Pose" give "R1
		/// Pose", then re-sorts because the sort key changed. The Produit objects are modified in
		/// place, so a second call would prefix them twice.
		/// </summary>
		private void LesProduitsLibelleAndOrderBy()
		{
			for (int i = 0; i < LesProduits.Count; i++)
			{
				LesProduits[i].ProdLibelle = LesProduits[i].ProdReference + " " + LesProduits[i].ProdLibelle;
			}
			LesProduits = (from Produit in LesProduits
				orderby Produit.ProdLibelle
				select Produit).ToList();
		}

		private void ConstruireOnglet()
		{
			InitOnglets(new List<string> { "Informations" });
		}

		private async Task InitFacture()
		{
			// Defaults for a new invoice: today's date, not an avoir, the client and contact from
			// Business, and the current organisation.
			_FactureDTO = new FactureDTO
			{
				FactAvoir = false,
				FactDate = DateTime.Now,
				Contact = Business.Contact,
				ClientID = Business.ClientID,
				OrganismeID = ApplicationViewModel.Instance.CurrentOrganismeID
			};
			// For an existing invoice the server copy replaces these defaults entirely.
			if (Business.FactureID != Guid.Empty)
			{
				_FactureDTO = await _ApiFacturationManager.Get(Business.FactureID);
			}
		}

		private async Task InitOrganisme()
		{
			// Settings come from the session user's organisation, while a new invoice's
			// OrganismeID comes from CurrentOrganismeID.
			Organisme organisme = await new ApiServiceImpl<Organisme>().ApiGet(ApplicationViewModel.Instance.Session.User.OrganismeID.ToString());
			_Organisme = organisme;
		}

		private async Task InitConditionsReglement()
		{
			// OData-style $filter limiting the terms to the user's organisation.
			List<Reglement> list = await new ApiServiceImpl<Reglement>().ApiGetList(Jalvoto.Glam.Mobile.Core.Extension.ExtensionGlam.UriCombine("/api/Reglement", "?$filter=OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));
			LesConditionsReglement = list;
		}

		private async Task InitModePaiements()
		{
			List<ModePaiement> list = await new ApiServiceImpl<ModePaiement>().ApiGetList(Jalvoto.Glam.Mobile.Core.Extension.ExtensionGlam.UriCombine("/api/ModePaiement", "?$filter=OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));
			LesModesPaiement = list;
		}

		private async Task InitProduits()
		{
			// Only active products of the user's organisation are offered.
			List<Produit> items = await new ApiServiceImpl<Produit>().ApiGetList(Jalvoto.Glam.Mobile.Core.Extension.ExtensionGlam.UriCombine("/api/Produit", "?$filter=ProdActif eq true and OrganismeID eq " + ApplicationViewModel.Instance.Session.User.OrganismeID.ToString()));
			LesProduits = (from x in items
				orderby x.ProdLibelle
				select x).ToList();
		}

		/// <summary>
		/// Builds the owner entry from the invoice contact as "NOM Prenom - Commune". A new invoice
		/// goes through the setter, which writes ClientID and loads address and visits. A saved one
		/// sets the field through SetProperty, so the server's ClientID and address are not
		/// overwritten.
		/// </summary>
		private void InitProprietaire()
		{
			ListeProprietaires = new List<ElementListeProprietaires>();
			if (_FactureDTO.Contact != null)
			{
				ElementListeProprietaires elementListeProprietaires = new ElementListeProprietaires();
				elementListeProprietaires.ContID = _FactureDTO.Contact.ContactID;
				elementListeProprietaires.Libelle = _FactureDTO.Contact.ContNom?.ToUpper() + " " + _FactureDTO.Contact.ContPrenom + " - " + _FactureDTO.Contact.ContCommNom;
				if (_FactureDTO.FactureID == Guid.Empty)
					ProprietaireSelectionne = elementListeProprietaires;
				else
					SetProperty(ref _ProprietaireSelectionne, elementListeProprietaires, "ProprietaireSelectionne");
				ListeProprietaires.Add(ProprietaireSelectionne);
			}
		}

		/// <summary>
		/// Saves straight away when the status is unchanged or the invoice is not currently paid.
		/// Leaving the paid status asks for confirmation; on refusal, re-raising FactRegle makes
		/// the picker show the stored status again.
		/// </summary>
		private async Task VerifierStatutReglee(bool? value)
		{
			if (FactRegle.Item2.GetValueOrDefault() == value.GetValueOrDefault() || !FactRegle.Item2.GetValueOrDefault())
			{
				await ModifierStatut(value);
			}
			else if (await Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.ConfirmAsync("Confirmez-vous l'annulation du statut Reglée ?", "Modification statut", "Continuer", "Annuler"))
			{
				await ModifierStatut(value);
			}
			else
			{
				await RaisePropertyChangedWithTrace(() => FactRegle);
			}
		}

		/// <summary>
		/// The new status is written to the DTO before any check. When no remise amount is set, a
		/// warning is shown and nothing is saved, but the DTO keeps the new status in memory.
		/// </summary>
		private async Task ModifierStatut(bool? value)
		{
			bool regle = value.GetValueOrDefault();
			_FactureDTO.FactRegle = value;
			if (string.IsNullOrEmpty(FactMontantRemise))
			{
				Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Le montant du règlement n'est pas renseigner", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Warning);
				return;
			}
			if (regle && string.IsNullOrEmpty(FactMontantRemise))
			{
				FactMontantRemise = FactMontantTTC.ToString();
			}
			// BusyContent drives the global busy indicator during the save and is cleared once the
			// API call returns.
			ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
			await _ApiFacturationManager.Enregistrer(_FactureDTO);
			ApplicationViewModel.Instance.BusyContent = null;
			await UpdateIsMaj(false);
			await NotifierChangementStatutRegle();
		}

		/// <summary>
		/// Everything that depends on the paid status is refreshed, including four properties of
		/// each line raised by name.
		/// </summary>
		private async Task NotifierChangementStatutRegle()
		{
			await RaisePropertyChangedWithTrace(() => FactRegle);
			await RaisePropertyChangedWithTrace(() => EstModifiableHorsReglee);
			await RaisePropertyChangedWithTrace(() => NonFacture);
			await RaisePropertyChangedWithTrace(() => PeutFacturer);
			await RaisePropertyChangedWithTrace(() => PeutEnregistrer);
			foreach (LigneFactureViewModel lesLignesFacture in LesLignesFactures)
			{
				await lesLignesFacture.RaisePropertyChanged("EstModifiableHorsReglee");
				await lesLignesFacture.RaisePropertyChanged("PeutAjouterVisite");
				await lesLignesFacture.RaisePropertyChanged("AfficherBlocAjouter");
				await lesLignesFacture.RaisePropertyChanged("EstSupprimable");
			}
		}

		/// <summary>
		/// Due date equals the invoice date plus the term's day count; a null count adds 0 days.
		/// For example, the 10th of a 31-day month plus 30 days gives the 9th of the next month.
		/// Without a term or a date, the due date copies FactDate, which may be empty.
		/// </summary>
		private void CalculerDateEcheance()
		{
			if (!string.IsNullOrEmpty(FactDate) && Reglement != null)
			{
				DateTime? dateTime = StringExtension.ToFrenchDate(FactDate);
				DateTime value = dateTime.Value;
				value = value.AddDays(Reglement.ReglEcheanceNbJours.GetValueOrDefault());
				FactDateEcheance = value.ToString("dd/MM/yyyy");
			}
			else
			{
				FactDateEcheance = FactDate;
			}
			// Raised again unconditionally, even when the FactDateEcheance setter already
			// notified.
			RaisePropertyChanged(() => FactDateEcheance);
		}

		/// <summary>
		/// Applies only to organisations using manual numbering, and only when the avoir flag is
		/// set and a number exists.
		/// </summary>
		private void MettreAJourNumeroFactureManuel()
		{
			if (_Organisme.OrgaTypeNumerotation != (int)eTypeNumerotation.Manuel || !FactAvoir.HasValue || string.IsNullOrEmpty(FactNumero))
			{
				return;
			}
			// Swaps prefixes and keeps the suffix: with invoice prefix "F-" and avoir prefix
			// "AV-", switching "F-0012" to an avoir gives "AV-0012". Prefixes are expanded with
			// today's date, so a number built in an earlier month or year with date tokens no
			// longer matches and is left as it is.
			if (!FactAvoir.Value)
			{
				string text = TraiterNumeroFacture(_Organisme.OrgaAvoirPrefixe);
				if (FactNumero.StartsWith(text))
				{
					FactNumero = TraiterNumeroFacture(_Organisme.OrgaFacturePrefixe) + FactNumero.Substring(text.Length);
				}
			}
			else
			{
				string text2 = TraiterNumeroFacture(_Organisme.OrgaFacturePrefixe);
				if (FactNumero.StartsWith(text2))
				{
					FactNumero = TraiterNumeroFacture(_Organisme.OrgaAvoirPrefixe) + FactNumero.Substring(text2.Length);
				}
			}
		}

		/// <summary>
		/// Expands the date tokens, appends the optional client identifier, then the optional
		/// counter padded to four digits: prefix "F-" with 42 gives "F-0042", and 12345 stays
		/// "F-12345".
		/// </summary>
		public string TraiterNumeroFacture(string prefixe, long? valeur = null, string identifiantClient = null)
		{
			TraiterPrefixe(ref prefixe);
			if (!string.IsNullOrEmpty(identifiantClient))
			{
				prefixe += identifiantClient;
			}
			if (valeur.HasValue)
			{
				return prefixe + valeur.Value.ToString("0000");
			}
			return prefixe;
		}

		/// <summary>
		/// Tokens are matched case-insensitively: [mm] becomes the two-digit month, [aa] the
		/// two-digit year and [aaaa] the four-digit year. "[aaaa]" does not contain "[aa]", so the
		/// replacement order does not matter.
		/// </summary>
		private void TraiterPrefixe(ref string prefixe)
		{
			prefixe = Regex.Replace(prefixe, "\\[mm\\]", DateTime.Today.ToString("MM"), RegexOptions.IgnoreCase);
			prefixe = Regex.Replace(prefixe, "\\[aa\\]", DateTime.Today.ToString("yy"), RegexOptions.IgnoreCase);
			prefixe = Regex.Replace(prefixe, "\\[aaaa\\]", DateTime.Today.ToString("yyyy"), RegexOptions.IgnoreCase);
		}

		public void MettreAJourLesVisitesAAfficher()
		{
			LesVisitesAAfficher.Clear();
			foreach (FactureVisiteDto lesVisite in LesVisites)
			{
				// A visit already linked to an invoice is hidden while the filter is on.
				if (MasquerVisitesFacturees && lesVisite.FactureID.HasValue)
				{
					continue;
				}
				if (MasquerVisitesSup3Mois)
				{
					DateTime? visiDate = lesVisite.VisiDate;
					// The window is symmetric, covering 90 days before and after today. A visit
					// with no date counts as DateTime.MinValue, so it is always hidden while this
					// filter is on.
					if (Math.Abs((visiDate.GetValueOrDefault() - DateTime.Today).TotalDays) > 90.0)
					{
						continue;
					}
				}
				LesVisitesAAfficher.Add(lesVisite);
			}
			// Lines hold visit pickers over LesVisitesAAfficher, so each one is told to refresh.
			foreach (LigneFactureViewModel lesLignesFacture in LesLignesFactures)
			{
				lesLignesFacture.NotifierVisite();
			}
		}

		/// <summary>
		/// Sums the formatted line amounts after stripping " €"; a line whose text does not parse
		/// counts as zero. The sums are written through the string setters, which parse them back
		/// into the DTO.
		/// </summary>
		public void CalculerTotaux()
		{
			decimal num = default(decimal);
			decimal num2 = default(decimal);
			decimal num3 = default(decimal);
			foreach (LigneFactureViewModel lesLignesFacture in LesLignesFactures)
			{
				if (decimal.TryParse(lesLignesFacture.LignMontantHT?.Replace(" €", ""), out var result2))
				{
					num += result2;
				}
				if (decimal.TryParse(lesLignesFacture.LignTVA?.Replace(" €", ""), out var result3))
				{
					num2 += result3;
				}
				if (decimal.TryParse(lesLignesFacture.LignMontantTTC?.Replace(" €", ""), out var result4))
				{
					num3 += result4;
				}
			}
			FactMontantHT = num.ToString();
			FactMontantTVA = num2.ToString();
			FactMontantTTC = num3.ToString();
			RaisePropertyChanged(() => FactMontantHT);
			RaisePropertyChanged(() => FactMontantTVA);
			RaisePropertyChanged(() => FactMontantTTC);
		}

		/// <summary>
		/// Called by a line to remove itself; totals are recomputed right away.
		/// </summary>
		public void OnSupprimerLigneFacture(LigneFactureViewModel LigneFactureVM)
		{
			LesLignesFactures.Remove(LigneFactureVM);
			CalculerTotaux();
		}

		public IMvxCommand AjouterLigne
		{
			get
			{
				// A new command object is built on each read; SafeExecuteAsync wraps the handler
				// under the given name.
				return new MvxAsyncCommand(() => SafeExecuteAsync(OnAjoutLigneFacture, "AjouterLigne"));
			}
		}

		private async Task OnAjoutLigneFacture()
		{
			// Increments first, so the new line never reuses the seed value taken from the loaded
			// lines.
			IndiceNouvelleLigneForfait++;
			LigneFactureDTO ligneStock = new LigneFactureDTO
			{
				LigneFactureID = IndiceNouvelleLigneForfait
			};
			// New lines start with quantity 1 so they pass the quantity check in OnVerifierInfos.
			LesLignesFactures.Add(new LigneFactureViewModel(ligneStock, this)
			{
				LignQte = 1.0
			});
			CalculerTotaux();
		}

		public void MajLigneFacture()
		{
			RaisePropertyChanged(() => LesLignesFactures);
		}

		/// <summary>
		/// Queries at most 10 contacts of ContType 1 matching the lowercased text, sorts them by
		/// ContNom, and replaces the list through the setter.
		/// </summary>
		public async Task RefreshListeProprietaires(string nom)
		{
			List<ElementListeProprietaires> listProprietaires = new List<ElementListeProprietaires>();
			(await _ContactManager.GetList(new CriteresContact
			{
				PageSize = 10,
				StartIndex = 0,
				Nom = nom.ToLower(),
				ContType = 1
			})).Item2.OrderBy((ContactDTO x) => x.ContNom).ToList()
				.ForEach(delegate(ContactDTO x)
				{
					listProprietaires.Add(RempListProprietaireString(x, nom));
				});
			ListeProprietaires = listProprietaires;
		}

		private ElementListeProprietaires RempListProprietaireString(ContactDTO x, string nom)
		{
			// The company name is shown only when it contains the search text, ignoring case:
			// searching "bois" on "Alpha Bois" gives "ALPHA BOIS - NOM Prenom". Otherwise the
			// label is "NOM Prenom".
			if (x.ContRaisonSociale != null && x.ContRaisonSociale.ToLower().IndexOf(nom.ToLower()) != -1)
			{
				ElementListeProprietaires elementListeProprietaires = new ElementListeProprietaires();
				elementListeProprietaires.ContID = x.ContactID;
				elementListeProprietaires.Libelle = x.ContRaisonSociale?.ToUpper() + " - " + x.ContNom?.ToUpper() + " " + x.ContPrenom;
				return elementListeProprietaires;
			}
			return new ElementListeProprietaires
			{
				ContID = x.ContactID,
				Libelle = x.ContNom?.ToUpper() + " " + x.ContPrenom
			};
		}

		private async Task RechercherVisites()
		{
			// Without a client nothing is fetched, and the visits already listed stay as they are.
			if (_FactureDTO != null && _FactureDTO.ClientID.HasValue)
			{
				ApplicationViewModel.Instance.BusyContent = "Recherche des visites du contact...";
				List<FactureMeubleDto> item = await _ApiMeubleManager.GetListAvecVisitesPourContact(_FactureDTO.ClientID.Value, _FactureDTO.ClientID.Value);
				ListMeuble = item;
				// RechercherVisitesCompleted clears the busy text set above and rebuilds both
				// visit lists.
				RechercherVisitesCompleted();
			}
		}

		private void RechercherVisitesCompleted()
		{
			ApplicationViewModel.Instance.BusyContent = null;
			LesVisites.Clear();
			foreach (FactureMeubleDto item in ListMeuble)
			{
				foreach (FactureVisiteDto oVisite in item.Visites)
				{
					oVisite.Denomination = GetInfosVisite(oVisite, item);
					// Keeps one version per visit. A revision (with VisiteReferenceID) is listed
					// only if it is final. An original is listed unless a final revision
					// referencing it exists under the same furniture item. With original V1 and
					// revision V2: a final V2 lists only V2, and a non-final V2 lists only V1.
					if (oVisite.VisiteReferenceID.HasValue)
					{
						if (oVisite.VisiVersionFinale.GetValueOrDefault())
						{
							LesVisites.Add(oVisite);
						}
						continue;
					}
					bool flag = item.Visites.Any((FactureVisiteDto v) => v.VisiteReferenceID == oVisite.VisiteID && v.VisiVersionFinale.GetValueOrDefault());
					if (!flag)
					{
						LesVisites.Add(oVisite);
					}
				}
			}
			MettreAJourLesVisitesAAfficher();
		}

		public string GetInfosVisite(FactureVisiteDto factureVisiteDto, FactureMeubleDto factureMeubleDto)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (factureMeubleDto.Proprietaire != null)
			{
				stringBuilder.Append(GetInfosContact(factureMeubleDto.Proprietaire));
			}
			if (factureMeubleDto.Mandataire != null)
			{
				stringBuilder.Append(GetInfosContact(factureMeubleDto.Mandataire));
			}
			if (stringBuilder.Length > 0)
			{
				stringBuilder.Append(" - ");
			}
			stringBuilder.Append(factureVisiteDto.CommNom);
			if (!string.IsNullOrEmpty(factureVisiteDto.MeubAdresse1))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(" - ");
				}
				stringBuilder.Append(factureVisiteDto.MeubAdresse1);
			}
			else if (!string.IsNullOrEmpty(factureVisiteDto.MeubAdresse2))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(" - ");
				}
				stringBuilder.Append(factureVisiteDto.MeubAdresse2);
			}
			if (factureVisiteDto.VisiDate.HasValue)
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(" - ");
				}
				stringBuilder.Append(factureVisiteDto.VisiDate.Value.ToShortDateString());
			}
			if (!string.IsNullOrEmpty(factureVisiteDto.VisiNumeroDossier))
			{
				if (stringBuilder.Length > 0)
				{
					stringBuilder.Append(" - ");
				}
				stringBuilder.Append(factureVisiteDto.VisiNumeroDossier);
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// The company name wins when present; otherwise civility, first name and last name are
		/// joined by single spaces, skipping empty parts.
		/// </summary>
		public string GetInfosContact(Contact contact)
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (!string.IsNullOrEmpty(contact.ContRaisonSociale))
			{
				stringBuilder.Append(contact.ContRaisonSociale);
			}
			else
			{
				if (!string.IsNullOrEmpty(contact.ContCivilite))
				{
					stringBuilder.Append(contact.ContCivilite);
				}
				if (!string.IsNullOrEmpty(contact.ContPrenom))
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(" ");
					}
					stringBuilder.Append(contact.ContPrenom);
				}
				if (!string.IsNullOrEmpty(contact.ContNom))
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(" ");
					}
					stringBuilder.Append(contact.ContNom);
				}
			}
			return stringBuilder.ToString();
		}

		protected void ChargerLigneFacture()
		{
			if (_FactureDTO.LigneFactureDTOs == null)
			{
				return;
			}
			// Seeds the new-line counter from the highest existing ID; see
			// IndiceNouvelleLigneForfait.
			IndiceNouvelleLigneForfait = (_FactureDTO.LigneFactureDTOs.Any() ? _FactureDTO.LigneFactureDTOs.Max((LigneFactureDTO x) => x.LigneFactureID) : 1);
			// Lines without a parent become top-level view models. Their children are the lines
			// pointing to them, plus the line itself when it carries a VisiteID, so a line tied to
			// a visit shows up in its own visit list.
			foreach (LigneFactureDTO item in _FactureDTO.LigneFactureDTOs.Where((LigneFactureDTO x) => !x.LignParenteID.HasValue))
			{
				LigneFactureViewModel ligneFacture = new LigneFactureViewModel(item, this);
				IEnumerable<LigneFactureViewModel> enumerable = from x in _FactureDTO.LigneFactureDTOs
					where x.LignParenteID == item.LigneFactureID || (x.LigneFactureID == item.LigneFactureID && x.VisiteID.HasValue)
					select new LigneFactureViewModel(x, this, ligneFacture);
				ligneFacture.LesVisites = new ObservableCollection<LigneFactureViewModel>(enumerable);
				LesLignesFactures.Add(ligneFacture);
			}
		}

		public IMvxCommand FacturerCommand
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await Facturer();
				}, "FacturerCommand"));
			}
		}

		private async Task Facturer()
		{
			if (OnVerifierInfos())
			{
				// Asks the server to assign a number during this save; the number comes back in
				// the returned DTO, hence the notifications after the await.
				_FactureDTO.GenererNumeroFacture = true;
				await OnEnregistrerSuiteAsync();
				Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Facturé avec succès", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Ok);
				RaisePropertyChanged(() => FactNumero);
				RaisePropertyChanged(() => PeutFacturer);
				RaisePropertyChanged(() => NonFacture);
				RaisePropertyChanged(() => PeutEnregistrer);
			}
		}

		/// <summary>
		/// Returns false on failed validation so the caller can stop; a true result means a plain
		/// save without numbering was sent.
		/// </summary>
		public override async Task<bool> SaveBusiness()
		{
			if (!OnVerifierInfos())
				return false;
			await Enregistrer();
			return true;
		}

		public IMvxCommand EnregistrerCommand
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await Enregistrer();
				}, "EnregistrerCommand"));
			}
		}

		private async Task Enregistrer()
		{
			if (OnVerifierInfos())
			{
				// Set explicitly so a save never requests a number.
				_FactureDTO.GenererNumeroFacture = false;
				await OnEnregistrerSuiteAsync();
				Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Enregistrement effectué", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Ok);
			}
		}

		private async Task OnEnregistrerSuiteAsync()
		{
			// Stamps the current standard VAT rate on every save.
			_FactureDTO.FactTxTVA1 = ApplicationViewModel.Instance.TauxNormalTVA;
			ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";
			List<LigneFactureDTO> LigneFactureDTOs = new List<LigneFactureDTO>();
			// Flattens the line tree into the DTO's single list before sending.
			ConstruireListeLigneFactureDto(ref LigneFactureDTOs, LesLignesFactures.ToList());
			_FactureDTO.LigneFactureDTOs = LigneFactureDTOs;
			// The server response becomes the edited object, so property getters read server
			// values from here on; only the properties raised below are re-notified.
			_FactureDTO = await _ApiFacturationManager.Enregistrer(_FactureDTO);
			ApplicationViewModel.Instance.BusyContent = null;
			await RaisePropertyChanged(() => FactureExiste);
			await RaisePropertyChanged(() => URLImprimer);
			await RaisePropertyChanged(() => URLDuplicata);
			await UpdateIsMaj(false);
		}

		public IMvxCommand DuplicataCommand
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await onDuplicata();
				}, "DuplicataCommand"));
			}
		}

		private async Task onDuplicata()
		{
			// Opens the server-rendered duplicate for this invoice ID in the system browser; an
			// unsaved invoice sends Guid.Empty.
			await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Duplicata").UriCombine(_FactureDTO.FactureID.ToString()));
		}

		public IMvxCommand ImprimerCommand
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await onImprimer();
				}, "ImprimerCommand"));
			}
		}

		private async Task onImprimer()
		{
			await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/Facture").UriCombine(_FactureDTO.FactureID.ToString()));
		}

		public IMvxCommand ImprimerCommandWord
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await onImprimerWord();
				}, "ImprimerCommandWord"));
			}
		}

		private async Task onImprimerWord()
		{
			await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/FactureWord").UriCombine(_FactureDTO.FactureID.ToString()));
		}

		/// <summary>
		/// Depth-first pre-order walk: each line is followed by its visit sublines, recursively. A
		/// parent P with visits V1 and V2 yields P, V1, V2.
		/// </summary>
		private void ConstruireListeLigneFactureDto(ref List<LigneFactureDTO> LigneFactureDTOs, List<LigneFactureViewModel> lesLignesFactures)
		{
			if (lesLignesFactures.Any())
			{
				foreach (LigneFactureViewModel lesLignesFacture in lesLignesFactures)
				{
					LigneFactureDTOs.Add(lesLignesFacture.LigneFactureDto);
					ConstruireListeLigneFactureDto(ref LigneFactureDTOs, lesLignesFacture.LesVisites.ToList());
				}
			}
		}

		/// <summary>
		/// Checks only top-level lines, in order: quantity, product, label. The first failure shows
		/// a toast and stops; the quantity check is an exact comparison with 0.0.
		/// </summary>
		private bool OnVerifierInfos()
		{
			foreach (LigneFactureViewModel lesLignesFacture in LesLignesFactures)
			{
				if (lesLignesFacture.LignQte == 0.0)
				{
					Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Ligne de facture : la quantité est obligatoire", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Information);
					return false;
				}
				if (lesLignesFacture.Produit == null)
				{
					Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Ligne de facture : la référence est obligatoire", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Information);
					return false;
				}
				if (string.IsNullOrEmpty(lesLignesFacture.LignLibelle))
				{
					Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.Toast("Ligne de facture : le libellé est obligatoire", Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions.eToastType.Information);
					return false;
				}
			}
			return true;
		}

		public IMvxCommand VoirFicheMandataire
		{
			get
			{
				return new MvxAsyncCommand(() => SafeExecuteAsync(async delegate
				{
					await OnVoirFicheMandataire();
				}, "VoirFicheMandataire"));
			}
		}

		/// <summary>
		/// Loads the full contact of the selected owner and navigates to its detail screen.
		/// </summary>
		private async Task OnVoirFicheMandataire()
		{
			Contact contact = await ContactManager.GetContact(ProprietaireSelectionne.ContID);
			await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(contact);
		}
	}
}
