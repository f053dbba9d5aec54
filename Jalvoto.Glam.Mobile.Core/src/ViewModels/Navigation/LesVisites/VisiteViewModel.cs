/*
 * Wraps one Visite and the IResultat that holds its criteria, questions and pieces, and exposes
 * the visit's fields for binding. Each property setter writes the Visite, flags the result through
 * UpdateIsMaj(true) and raises the change. The result's state is stored in the visit as XML in
 * VisiDonnees. SerialiserDonnees snapshots the criteria, questions and pieces into a VisiteDonnees
 * and writes that XML, while Init reads the XML back and pushes each stored value into the result.
 * NouvelleVisite builds an in-progress visit with a fresh result and runs Init.
 */
using System;
using System.Linq;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using Acr.UserDialogs;
using Newtonsoft.Json;

using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;

using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Attributes;

using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.XML;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
	public class VisiteViewModel : BaseViewModel, IVisite
	{
		private readonly IVisiteManager VisiteManager;
		private IResultat _resultat;
		private Visite _visite;
		private VisiteDonnees _visiteDonnees;
		private IVisite _visitePrincipale;

		/// <summary>
		/// The API manager is used unless the application runs locally. A given principal visit is
		/// wrapped in its own view model sharing the same result, and passing null there stops
		/// further nesting. Without one, this visit is its own principal.
		/// </summary>
		public VisiteViewModel(Visite visite, IResultat resultat, Visite visitePrincipale = null)
		{
			_visite = visite;
			_resultat = resultat;
			VisiteManager = new ApiVisiteManager();

			if (ApplicationViewModel.Instance.IsLocal)
			{
				VisiteManager = new LocalVisiteManager();
			}

			if (visitePrincipale != null)
			{
				_visitePrincipale = new VisiteViewModel(visitePrincipale, _resultat, null);
			}
			else
			{
				_visitePrincipale = this;
			}
		}

		public bool EtatEstTermine
		{
			get
			{
				return _visite.VisiStatut.HasValue && _visite.VisiStatut.Value == eStatutVisite.Terminee;
			}
			// Setting true marks the visit finished; setting false returns it to in progress.
			set
			{
				if (EtatEstTermine != value)
				{
					_visite.VisiStatut = value ? eStatutVisite.Terminee : eStatutVisite.Encours;
					_resultat.UpdateIsMaj(true);
					RaisePropertyChanged(() => this.EtatEstTermine);
				}
			}
		}

		public bool? SurfaceMinimaleRespectee
		{
			get
			{
				return _visite.VisiSurfaceMinimaleRespectee;
			}
			set
			{
				if (_visite.VisiSurfaceMinimaleRespectee != value)
				{
					_visite.VisiSurfaceMinimaleRespectee = value;
					_resultat.UpdateIsMaj(true);
					RaisePropertyChanged(() => this.SurfaceMinimaleRespectee);
				}
			}
		}

		public DateTime? VisiDate
		{
			get
			{
				return _visite.VisiDate;
			}
			set
			{
				if (_visite.VisiDate != value)
				{
					_visite.VisiDate = value;
					_resultat.UpdateIsMaj(true);
					RaisePropertyChanged(() => this.VisiDate);
				}
			}
		}

		public IVisite VisitePrincipale
		{
			get
			{
				return _visitePrincipale;
			}
		}

		public Visite Visite
		{
			get
			{
				return _visite;
			}
		}

		/// <summary>
		/// Counts a criterion as filled when it cannot apply: its piece is hidden or it is not
		/// supported, and these checks come first so they win over the later rules. A composite
		/// yes/no criterion is filled only when it is answered and every sub-criterion is filled;
		/// having no sub-criteria gives false. With critereparPiece only a present result counts. A
		/// criterion in completion needs a value that is not just '|' separators, so "||" gives
		/// false and "a|" gives true. All other criteria return true.
		/// </summary>
		public bool EstRenseigne(CritereViewModel critere, bool critereparPiece = false)
		{
			if (critere.Piece != null)
			{
				if (!_resultat.PieceVisible(critere.Piece, _resultat))
					return true;
			}

			if (critere.Statut == eStatutCritere.NonSupporte)
				return true;

			if (critere is CritereCompositeOuiNonViewModel)
			{
				CritereCompositeOuiNonViewModel crco = (CritereCompositeOuiNonViewModel)critere;
				if (crco.Resultat.HasValue && crco.Criteres.Any())
					return crco.Criteres.All(x => x.EstRenseigne);
				else
					return false;
			}
			if (critereparPiece)
			{
				return critere.Resultat.HasValue;
			}
			if (critere.ComprisCompletion)
			{
				if (!String.IsNullOrEmpty(critere.ValeurAsString))
				{
					return !critere.ValeurAsString.All(x => x == '|');
				}
				else
					return false;
			}
			return true;
		}

		void GenererDonnees()
		{
			VisiteDonnees _cesDonnees = new VisiteDonnees()
			{
				Criteres = new ListeVisiteDonneesCritere
				{
					Critere = _resultat.Criteres.Select(c => VisiteDonneesCritere.FromCritere(c.Value)).ToList()
				}
			};

			// Questions and pieces are written only when present, so otherwise their lists stay
			// null in the snapshot.
			if (_resultat.Questions != null)
			{
				_cesDonnees.Questions = new ListeVisiteDonneesQuestion
				{
					Question = _resultat.Questions.Select(c => VisiteDonneesQuestion.FromQuestion(c.Value)).ToList()
				};
			}

			if (_resultat.Pieces != null)
			{
				_cesDonnees.Pieces = new ListeVisiteDonneesPiece
				{
					Pieces = _resultat.Pieces.Select(p => VisiteDonneesPiece.FromPiece(p, _resultat)).ToList()
				};
			}
			// The previous snapshot is replaced only after the new one is fully built.
			_visiteDonnees = _cesDonnees;
		}

		void DeserialiserDonnees()
		{
			_visiteDonnees = XMLHelper.DeserializeXML<VisiteDonnees>(_visite.VisiDonnees);
		}
		/// <summary>
		/// With avecGeneration false, the last snapshot, whether generated or deserialized, is
		/// written again as it is.
		/// </summary>
		public void SerialiserDonnees(bool avecGeneration = true)
		{
			if (avecGeneration)
				GenererDonnees();

			// Line breaks are removed and escaped quotes unescaped, so VisiDonnees holds the XML
			// on a single line.
			_visite.VisiDonnees = XMLHelper.SerializeXML(this._visiteDonnees).Replace("\r\n", "").Replace("\\\"", "\"");
		}

		private void Init()
		{
			// Without a result there is nowhere to restore the values.
			if (_resultat == null)
				return;

			try
			{
				// Notifications stay off while stored values are pushed into the result. The
				// finally block turns them back on and calls ActualiserResultat once, even when
				// loading throws.
				_resultat.AvecNotification = false;

				// An empty VisiDonnees, as in a new visit, leaves the snapshot as it was, so only
				// the refresh in finally has an effect.
				if (!String.IsNullOrEmpty(_visite.VisiDonnees))
				{
					DeserialiserDonnees();
				}

				if (_visiteDonnees != null)
				{
					VisiteDonnees _cesDonnees = _visiteDonnees;

					foreach (VisiteDonneesCritere critere_data in _cesDonnees.Criteres.Critere)
					{
						// Each stored entry is matched by Id to the result's criterion and written
						// into it.
						critere_data.ToCritere(_resultat.GetInfoCritere(critere_data.Id));
					}

					foreach (VisiteDonneesQuestion question_data in _cesDonnees.Questions.Question)
					{
						question_data.ToQuestion(_resultat.GetInfoQuestion(question_data.Id));
					}
					// Pieces can be absent from stored XML, because GenererDonnees omits them when
					// the result has none.
					if (_cesDonnees.Pieces != null && _cesDonnees.Pieces.Pieces != null)
					{
						foreach (VisiteDonneesPiece p in _cesDonnees.Pieces.Pieces)
						{
							p.ToPiece(_resultat);
						}
					}
				}
			}
			finally
			{
				_resultat.AvecNotification = true;
				_resultat.ActualiserResultat();
			}
		}

		public void CreerOuModifier()
		{
		}

		/// <summary>
		/// The visit starts at version 1, in progress and NonIlot, with no principal visit, so it
		/// is its own principal. Init then only refreshes the new result, because VisiDonnees is
		/// empty.
		/// </summary>
		public static VisiteViewModel NouvelleVisite(Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles.LesMeublesDetailViewModel meubleVM)
		{
			Visite vis = new VisiteMoteur
			{
				VisiVersion = 1,
				VisiStatut = eStatutVisite.Encours,
				VisiStatutDossier = eStatutDossier.NonIlot
			};

			IResultat res = new ResultatVisite2022ViewModel();

			VisiteViewModel result = new VisiteViewModel(vis, res);
			result.Init();
			return result;
		}
	}
}
