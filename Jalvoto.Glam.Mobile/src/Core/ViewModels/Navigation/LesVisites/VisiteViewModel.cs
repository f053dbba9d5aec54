/*
 * Wraps a stored Visite together with the IResultat that holds its criteria, questions and rooms.
 * Each editing property writes to the visit, marks the shared result as updated, then raises its
 * change notification. EstRenseigne decides whether one criterion counts as filled in. The v1
 * methods convert between the result's live state and the XML text kept in VisiDonnees: Init
 * restores the result from that text, and SerialiserDonnees writes it back. NouvelleVisite builds
 * an in-progress visit with a new result and runs Init before returning it.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Moteur.Helpers;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Moteur.XML;
using MvvmCross.Commands;
using System;
using System.Linq;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class VisiteViewModel : BaseViewModel, IVisite
    {
        private IResultat _resultat;

        private Visite _visite;
        private VisiteDonnees _visiteDonnees;

        private IVisite _visitePrincipale;

        private readonly IVisiteManager VisiteManager;

        /// <summary>
        /// The API manager is the default, and it is replaced by the local one when the application
        /// runs in local mode. A given main visit is wrapped in its own view model that shares this
        /// result and, having no main visit of its own, points to itself.
        /// </summary>
        public VisiteViewModel(Visite visite, IResultat resultat, Visite visitePrincipale = null)
        {
            _visite = visite;
            _resultat = resultat;
            VisiteManager = new ApiVisiteManager();

            if(ApplicationViewModel.Instance.IsLocal)
            {
                VisiteManager = new LocalVisiteManager(); 
            }

            if (visitePrincipale != null)
            {
                _visitePrincipale = new VisiteViewModel(visitePrincipale, _resultat);
            }
            else
            {
                _visitePrincipale = this;
            }
        }

        #region Status
        /// <summary>
        /// Setting true marks the visit finished; setting false returns it to in progress.
        /// </summary>
        public bool EtatEstTermine
        {
            get => _visite.VisiStatut == eStatutVisite.Termine;
            set
            {
                if (EtatEstTermine != value)
                {
                    _visite.VisiStatut = value ? eStatutVisite.Termine : eStatutVisite.EnCours;
                    // Marks the shared result as updated before notifying; the two other visit
                    // setters below do the same.
                    _resultat.UpdateIsMaj(true);
                    RaisePropertyChanged(() => EtatEstTermine);
                }
            }
        }
        #endregion

        #region Visite
        public bool? SurfaceMinimaleRespectee
        {
            get => _visite.VisiSurfaceMinimaleRespectee;
            set
            {
                if (_visite.VisiSurfaceMinimaleRespectee != value)
                {
                    _visite.VisiSurfaceMinimaleRespectee = value;
                    _resultat.UpdateIsMaj(true);
                    RaisePropertyChanged(() => SurfaceMinimaleRespectee);
                }
            }
        }

        public DateTime? VisiDate
        {
            get => _visite.VisiDate;
            set
            {
                if (_visite.VisiDate != value)
                {
                    _visite.VisiDate = value;
                    _resultat.UpdateIsMaj(true);
                    RaisePropertyChanged(() => VisiDate);
                }
            }
        }


        public IVisite VisitePrincipale => _visitePrincipale;

        public Visite Visite => _visite;

        #endregion

        #region Methodes v2

        /// <summary>
        /// Checks run in order, and the first one that matches decides. A criterion in a room the
        /// result hides counts as filled, and so does a criterion marked NonRetenu. A yes/no
        /// composite needs its own result and at least one child, and every child must be filled.
        /// In per-room mode only a result value counts. A criterion included in completion with no
        /// result must have a value string. Anything else counts as filled.
        /// </summary>
        public bool EstRenseigne(CritereViewModel critere, bool critereparPiece = false)
        {
            // PieceVisible receives the result both as the target and as its argument.
            if (critere.Piece != null && !_resultat.PieceVisible(critere.Piece, _resultat))
            {
                return true;
            }

            if (critere.Statut == eStatutCritere.NonRetenu)
            {
                return true;
            }

            if (critere is CritereCompositeOuiNonViewModel)
            {
                var v = (CritereCompositeOuiNonViewModel)critere;
                if (v.Resultat.HasValue && v.Criteres.Any())
                {
                    return v.Criteres.All(x => x.EstRenseigne);
                }
                else
                {
                    return false;
                }
            }


            if (critereparPiece)
            {
                return critere.Resultat.HasValue;
            }

            if (critere.ComprisCompletion)
            {
                if (!critere.Resultat.HasValue)
                {
                    // The value string counts only if it holds a character other than '|'. For
                    // example "||" gives false, "a|b" gives true, and null or empty gives false.
                    return !string.IsNullOrEmpty(critere.ValeurAsString) ? !critere.ValeurAsString.All(x => x == '|') : false;
                }
            }

            return true;
        }
        #endregion

        #region Methodes v1
        /// <summary>
        /// Criteria are always captured. Questions and rooms are added only when the result has
        /// them, so the matching lists stay unset otherwise.
        /// </summary>
        void GenererDonnees()
        {
            var donnees = new VisiteDonnees
            {
                Criteres = new ListeVisiteDonneesCritere
                {
                    Critere = _resultat.Criteres.Select(c => VisiteDonneesCritere.FromCritere(c.Value)).ToList()
                }
            };

            if (_resultat.Questions != null)
            {
                donnees.Questions = new ListeVisiteDonneesQuestion
                {
                    Question = _resultat.Questions.Select(c => VisiteDonneesQuestion.FromQuestion(c.Value)).ToList()
                };
            }

            if (_resultat.Pieces != null)
            {
                donnees.Pieces = new ListeVisiteDonneesPiece
                {
                    Pieces = _resultat.Pieces.Select(p => VisiteDonneesPiece.FromPiece(p, _resultat)).ToList()
                };
            }

            _visiteDonnees = donnees;
        }

        void DeserialiserDonnees()
        {
            _visiteDonnees = XMLHelper.DeserializeXML<VisiteDonnees>(_visite.VisiDonnees);
        }

        /// <summary>
        /// With avecGeneration false, the last generated or deserialized data is written as it
        /// stands. If none exists yet, _visiteDonnees is null.
        /// </summary>
        public void SerialiserDonnees(bool avecGeneration = true)
        {
            if (avecGeneration)
            {
                GenererDonnees();
            }
            // Each backslash-quote pair in the serialized XML is turned back into a plain quote
            // before storing.
            _visite.VisiDonnees = XMLHelper.SerializeXML(_visiteDonnees).Replace("\\\"", "\"");
        }

        void Init()
        {
            if (_resultat != null)
            {
                try
                {
                    // Notifications stay off while many criteria, questions and rooms are
                    // restored, and the finally block turns them back on and refreshes the result
                    // once, even when restoring throws.
                    _resultat.AvecNotification = false;

                    if (!string.IsNullOrEmpty(_visite.VisiDonnees))
                    {
                        DeserialiserDonnees();
                    }

                    // With empty VisiDonnees and no earlier generation, _visiteDonnees stays null
                    // and nothing is restored; only the refresh in finally runs.
                    if (_visiteDonnees != null)
                    {

                        var donnees = _visiteDonnees;
                        foreach(var c in donnees.Criteres.Critere)
                        {
                            // Each stored criterion is applied to the live criterion the result
                            // finds by its Id.
                            c.ToCritere(_resultat.GetInfoCritere(c.Id));
                        }

                        foreach (var c in donnees.Questions.Question)
                        {
                            c.ToQuestion(_resultat.GetInfoQuestion(c.Id));
                        }

                        if (donnees.Pieces != null && donnees.Pieces.Pieces != null)
                        { 
                            foreach (var p in donnees.Pieces.Pieces)
                            {
                                p.ToPiece(_resultat);
                            }
                        }
                    }
                }
                finally {
                    _resultat.AvecNotification = true;
                    _resultat.ActualiserResultat();
                }
            }

        }

        public void CreerOuModifier()
        {
        }
        #endregion


        /// <summary>
        /// Builds a VisiteMoteur at version 1 with both visit and folder status in progress, paired
        /// with a new 2022 result. Without a main visit it is its own principal, and Init is run
        /// before it is returned.
        /// </summary>
        public static VisiteViewModel NouvelleVisite(LesMeublesDetailViewModel meubleVM)
        {
            var visiteVm = new VisiteViewModel(new VisiteMoteur
            {
                VisiVersion = 1, VisiStatut = eStatutVisite.EnCours, VisiStatutDossier = eStatutDossier.EnCours
            }, new ResultatVisite2022ViewModel());
            visiteVm.Init();
            return visiteVm;
        }
    }
}
