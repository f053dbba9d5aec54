/*
 * Holds the state shared by criterion view models in a visit: number and label, comment, result,
 * status and display flags, plus an optional Parent that supplies a child's status, displayed
 * result, common flag and, unless comments are independent, its comment. Value, comment, status
 * and observation changes are reported to the IResultat passed at construction, either directly
 * or, for a child's value change, through the parent's OnSousValeurChanged. Many setters raise
 * notifications for dependent computed properties such as EstApplicable and HasCommentaire so
 * bound views refresh. Subclasses extend it through the virtual hooks for cloning, pieces and
 * value changes.
 */
using System;
using System.Collections.Generic;
using Jalvoto.Glam.Mobile.Core.Helpers;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Parametrages;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.Enums;
using MvvmCross.Commands;
using MvvmCross.Plugin.Messenger;
using Acr.UserDialogs;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public class CritereViewModel : BaseViewModel, IInfoCritere
    {
        public readonly IResultat ResultatViewModel;
        /// <summary>
        /// Resets the static tab counter on every construction, so IndexTab numbering restarts from
        /// 0 after any criterion is created.
        /// </summary>
        public CritereViewModel(int numero,IResultat resultat)
        {
            _indexTab = -1;
            Numero = numero;
            ResultatViewModel = resultat;
            AfficherNumero = true;
            AfficherCouleurResultat = true;
            ComprisCompletion = true;
        }
        

        Critere _Critere;
        public Critere Critere
        {
            get => _Critere;
            set => SetProperty(ref _Critere, value);
        }

        
        public bool CommentairesIndependant { get; set; }
        string _LibelleCourt;
        public virtual bool EstCommun => Parent != null && Parent.EstCommun;
        bool _AfficherResultat = true;

        public bool EstModifie { get; set; }

        public bool EstExclu { get; set; }

        /// <summary>
        /// A child whose parent does not keep independent comments reports the parent's comment;
        /// otherwise its own comment counts, and whitespace-only text counts as none.
        /// </summary>
        public virtual bool HasCommentaire
        {
            get
            {
                if (Parent == null || Parent.CommentairesIndependant)
                    return !string.IsNullOrWhiteSpace(Commentaire);
                else
                    return !string.IsNullOrWhiteSpace(Parent.Commentaire);
            }
        }

        public async void UpdateHasCommentaire()
        {
            await RaisePropertyChanged(() => HasCommentaire);
        }

        /// <summary>
        /// An empty own label falls back to the label of Critere, or null when Critere is not set.
        /// </summary>
        public virtual string LibelleCourt
        {
            get
            {
                if (string.IsNullOrEmpty(_LibelleCourt))
                {
                    if (Critere == null)
                        return null;
                    return Critere.LibelleCourt;
                }
                else
                    return _LibelleCourt;

            }
            set => SetProperty(ref _LibelleCourt, value);
        }

        /// <summary>
        /// Reads through Critere, so Critere must be set before this is used.
        /// </summary>
        public int NbPoints => Critere.NbPoints;

        public int Numero { get; set; }
        public string Initiale { get; set; }

        /// <summary>
        /// Example: Initiale "M" shows "M"; no Initiale and Numero 3 shows "3".
        /// </summary>
        public string NumeroString
        {
            get
            {
                if (!string.IsNullOrEmpty(Initiale))
                {
                    return Initiale;
                }
                else
                {
                    return Numero.ToString();
                }
            }
        }
        public bool ComprisCompletion { get; set; }
        
        public bool AfficherNumero { get; set; }
        public bool AfficherCouleurResultat { get; set; }
        
        public bool AfficherAide => !string.IsNullOrWhiteSpace(Critere?.Aide);

        public CritereViewModel Parent { get; set; }

        protected string _Commentaire;

        public IPiece Piece { get; set; }
        public int PointsObtenus { get; set; }

        public virtual string ValeurAsString { get; set; }

        public virtual void AjouterPiece(IPiece piece)
        {
        }

        /// <summary>
        /// LibelleCourt is copied after DoClone so overrides need not handle it; the effective
        /// label, including one read from Critere, becomes the clone's own label.
        /// </summary>
        public CritereViewModel Clone()
        {
            var clone = DoClone();
            clone.LibelleCourt = LibelleCourt;
            return clone;
        }

        /// <summary>
        /// Copies only the number, result owner and display flags; Critere, Parent, comment, status
        /// and result are not carried over.
        /// </summary>
        public virtual CritereViewModel DoClone()
        {
            var clone = new CritereViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
                CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion
            };
            return clone;
        }

        public virtual CritereViewModel GetCriterePiece(PieceViewModel piece) { return null; }

        public virtual void OnSousValeurChanged()
        {
        }

        /// <summary>
        /// A child only alerts its parent, leaving the parent to report upward; a top-level
        /// criterion reports its own Numero to the result owner. The displayed result is then
        /// synced from Resultat.
        /// </summary>
        public virtual void OnValeurChanged()
        {
            if (Parent != null)
            {
                Parent.OnSousValeurChanged();
            }
            else
            {
                ResultatViewModel.NotifierChangementCritere(Numero, true);
            }
            ResultatPourAffichage = Resultat;

        }

        public virtual void SupprimerPiece(PieceViewModel piece) { }

        public override string ToString()
        {
            return Numero + " | " + GetType().Name + " | " + LibelleCourt;
        }
        public virtual bool EstRenseigne => !string.IsNullOrWhiteSpace(ValeurAsString);

        public virtual void OnCommentaireChanged()
        {
            RaisePropertyChanged(() => HasCommentaire);
        }

        public virtual string Commentaire
        {
            get => _Commentaire;
            set
            {
                // The comparison uses the text with carriage returns turned into line feeds, so a
                // value differing only by those is ignored. Replacing null with an empty string is
                // also ignored, avoiding a spurious change and visit-content notification.
                var v = value?.Replace('\r', '\n');

                if (_Commentaire != v
                    && (_Commentaire != null || value != ""))
                {
                    SetProperty(ref _Commentaire, value);
                    RaisePropertyChanged(() => HasCommentaire);
                    OnCommentaireChanged();
                    ResultatViewModel.NotifierChangementContenuVisite();

                }
            }
        }


        bool? _Resultat;
        /// <summary>
        /// The Resultat change is raised even when the value is unchanged, so bindings refresh on
        /// every assignment.
        /// </summary>
        public bool? Resultat
        {
            get => _Resultat;
            set
            {
                var oldValue = _Resultat;
                if (oldValue != value)
                {
                    SetProperty(ref _Resultat, value);
                }

                RaisePropertyChanged(() => Resultat);

            }
        }

        

        public bool AfficherResultat
        {
            get
            {
                return _AfficherResultat;
            }
            set
            {
                if (_AfficherResultat != value)
                {
                    SetProperty(ref _AfficherResultat, value);

                }
                RaisePropertyChanged(() => AfficherResultat);
                RaisePropertyChanged(() => EstApplicable);
                RaisePropertyChanged(() => EstResultatModifiable);


            }
        }

        /// <summary>
        /// True only when the status is not NonApplicable and the result owner allows editing.
        /// </summary>
        public bool EstApplicable =>  Statut != eStatutCritere.NonApplicable && CanEdit;

        public bool EstResultatModifiable => EstApplicable && AfficherResultat;

        public bool EstOptionnel => Statut == eStatutCritere.Optionnel;

        eStatutCritere? _StatutForce;
        public eStatutCritere? StatutForce
        {
            get => _StatutForce;
            set
            {
                if (_StatutForce != value)
                {
                    SetProperty(ref _StatutForce, value);

                    RaisePropertyChanged(() => Statut);
                    RaisePropertyChanged(() => EstApplicable);
                    RaisePropertyChanged(() => EstOptionnel);
                }
            }
        }

        eStatutCritere _Statut;
        /// <summary>
        /// Effective status: a forced status wins, then the parent's status, then the stored one.
        /// </summary>
        public eStatutCritere Statut
        {
            get
            {
                if (StatutForce.HasValue)
                    return StatutForce.Value;

                if (Parent != null)
                    return Parent.Statut;
                else
                    return _Statut;

            }
            // The owner is told on every assignment, even an unchanged one, and receives the
            // stored status from before the assignment, not the forced or parent status.
            set
            {
                eStatutCritere valeurInitiale = _Statut;
                if (_Statut != value)
                {
                    SetProperty(ref _Statut, value);

                    RaisePropertyChanged(() => Statut);
                    RaisePropertyChanged(() => EstApplicable);
                    RaisePropertyChanged(() => EstResultatModifiable);
                    RaisePropertyChanged(() => EstOptionnel);
                }
                ResultatViewModel.TraiterChangementStatut(this, valeurInitiale);
            }
        }

        public bool IsResultatVisible => Statut != eStatutCritere.NonApplicable;

        string _AutresObservations;
        public string AutresObservations
        {
            get => _AutresObservations;
            set
            {
                if (_AutresObservations != value)
                {
                    SetProperty(ref _AutresObservations, value);
                    ResultatViewModel.NotifierChangementContenuVisite();
                }

            }
        }


        /// <summary>
        /// Static, so the counter is shared by all instances; each read of IndexTab advances it, so
        /// after a construction successive reads return 0, 1, 2.
        /// </summary>
        static int _indexTab;
        public int IndexTab
        {
            get
            {
                _indexTab++;
                return _indexTab;
            }
        }

        bool? _ResultatPourAffichage;
        /// <summary>
        /// A child always shows its parent's displayed result; its own stored value can still be
        /// set but is not read while Parent is set.
        /// </summary>
        public bool? ResultatPourAffichage
        {
            get
            {
                if (Parent != null)
                    return Parent.ResultatPourAffichage;
                else
                    return _ResultatPourAffichage;
            }
            set
            {
                bool? oldValue = _ResultatPourAffichage;
                if (oldValue != value)
                {
                    SetProperty(ref _ResultatPourAffichage, value);

                }
            }
        }


        public bool CanEdit => ResultatViewModel.CanEdit;

        public virtual IMvxCommand OpenCommentaireCommand => new MvxCommand(OpenCommentaire);

        /// <summary>
        /// HasCommentaire is raised once the owner's OpenSaisieCommentaire call returns.
        /// </summary>
        private void OpenCommentaire()
        {

            ResultatViewModel.OpenSaisieCommentaire(this);
            RaisePropertyChanged(() => HasCommentaire);
        }

        public IMvxCommand OpenAideCommand => new MvxCommand(OpenAide);

        private void OpenAide()
        {

            ResultatViewModel.OpenSaisieAide(this);
        }

        /// <summary>
        /// These child lists are filled by subclasses; this class itself never reads them.
        /// </summary>
        public List<IInfoCritere> CriteresMineurs { get; set; }
        public List<IInfoCritere> CriteresMajeurs { get; set; }
        public List<IInfoCritere> CriteresComposites { get; set; }
    }
}
