using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.Services;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

    /// <summary>
    /// Modele de vue qui contient les données générique d'un critère
    /// </summary>
    public class CritereViewModel : BaseViewModel, IInfoCritere
    {
        #region Champ

        public readonly IResultat ResultatViewModel;
        private Critere _Critere;
        private string _LibelleCourt;
        protected string _Commentaire = null;
        private bool? _Resultat = null;

        private eStatutCritere? _StatutForce;
        private eStatutCritere _Statut;
        private string _AutresObservations = null;
        /// <summary>
        /// This counter is static, so it is shared by every criterion instance.
        /// </summary>
        private static int _indexTab = -1;
        private bool? _ResultatPourAffichage = null;
        #endregion

        #region Constructeur

        public bool CommentairesIndependant { get; set; } = false;

        /// <summary>
        /// Constructeur du modèle de vue
        /// </summary>
        /// <param name="numero">Numero du critère</param>
        /// <param name="resultat">l'objet parent</param>
		public CritereViewModel(int numero, IResultat resultat)
		{
			// Every new criterion resets the shared tab counter for all instances.
			_indexTab = -1;
            this.Numero = numero;
			this.ResultatViewModel = resultat;
            this.AfficherNumero = true;
            this.AfficherCouleurResultat = true;
            this.ComprisCompletion = true;
        }
        #endregion

        private bool _AfficherResultat = true;

        #region Propriétés
        /// <summary>
        /// Critère Métier
        /// </summary>
        public Critere Critere
        {
            get => _Critere;
            set { SetProperty(ref _Critere, value); }
        }

        /// <summary>
        /// A criterion counts as common only through a parent that is itself common.
        /// </summary>
        public virtual bool EstCommun => Parent != null && Parent.EstCommun;
        public bool EstModifie { get; set; } = false;

        public bool EstExclu { get; set; } = false;

        public virtual bool HasCommentaire
        {
            // Unless the parent keeps independent comments, the parent's comment is what counts
            // here.
            get => Parent != null && !Parent.CommentairesIndependant
                ? !string.IsNullOrWhiteSpace(Parent.Commentaire)
                : !string.IsNullOrWhiteSpace(Commentaire);
        }

        public async Task UpdateHasCommentaire()
        {
            await RaisePropertyChanged(() => HasCommentaire);
        }

        /// <summary>
        /// Libellé court
        /// </summary>
        public virtual string LibelleCourt
        {
            // An explicit short label overrides the business criterion's label. If both are
            // missing, this is null.
            get => string.IsNullOrEmpty(_LibelleCourt) ? Critere?.LibelleCourt : _LibelleCourt;
            set { SetProperty(ref _LibelleCourt, value); }
        }

        /// <summary>
        /// This requires Critere to be set; otherwise reading it throws.
        /// </summary>
        public int NbPoints { get => Critere.NbPoints; }

        /// <summary>
        /// Numero du critère
        /// </summary>
        public int Numero { get; set; }

        public string Initiale { get; set; }

        public string NumeroString
        {
            get
            {
                // Initiale takes precedence over the number when it is non-empty.
                return string.IsNullOrEmpty(Initiale) ? Numero.ToString() : Initiale;
            }
        }

        /// <summary>
        /// Si le critère est compris dans le calcul de la completion. Par défaut c'est le cas mais par exemple sur le critères communs on ne veut pas que le tout soit compté + les parties évaluée
        /// </summary>
        public bool ComprisCompletion { get; set; }

        /// <summary>
        /// Indique si le numero du critère doit être affiché
        /// </summary>
        public bool AfficherNumero { get; set; }

        /// <summary>
        /// Indique si la couleur du résultat du critère doit être affiché
        /// </summary>
        public bool AfficherCouleurResultat { get; set; }

        /// <summary>
        /// Dit si l'option d'afficher l'aide faut être proposé
        /// </summary>
        public bool AfficherAide => !string.IsNullOrWhiteSpace(Critere?.Aide);

        /// <summary>
        /// Le parent du critère
        /// </summary>
        public CritereViewModel Parent { get; set; }

        /// <summary>
        /// Réprésente la pièce à laquelle le critère est rataché
        /// </summary>
        public IPiece Piece { get; set; }
        #endregion

        #region Méthode

        public int PointsObtenus { get; set; }

        /// <summary>
        /// Retourne la valeur pour la description
        /// </summary>
        public virtual string ValeurAsString { get; set; }

        public virtual void AjouterPiece(IPiece piece)
        {
        }

        /// <summary>
        /// Retourne un clone de l'objet
        /// </summary>
        /// <returns>Retourne l'objet cloné</returns>
        public CritereViewModel Clone()
        {
            // The short label is copied after DoClone, so subclasses do not need to copy it
            // themselves.
            var cloned = DoClone();
            cloned.LibelleCourt = this.LibelleCourt;
            return cloned;
        }

        /// <summary>
        /// Retourne un clone de l'objet
        /// </summary>
        /// <returns>Retourne l'objet cloné</returns>
        public virtual CritereViewModel DoClone()
        {
            return new CritereViewModel(Numero, ResultatViewModel)
            {
                AfficherNumero = AfficherNumero,
				CommentairesIndependant = CommentairesIndependant,
                AfficherCouleurResultat = AfficherCouleurResultat,
                ComprisCompletion = ComprisCompletion,
            };
        }

        /// <summary>
        /// Retourne le critère correspondant à la pièce
        /// </summary>
        /// <param name="piece">Pièce concernée</param>
        /// <returns>Retourne le critère de la pièce</returns>
        public virtual CritereViewModel GetCriterePiece(PieceViewModel piece)
        {
            return null;
        }

        /// <summary>
        /// Se déclanche quand une sous valeur change
        /// </summary>
        public virtual void OnSousValeurChanged()
        {
        }

        /// <summary>
        /// Se déclanche quand la valeur change
        /// </summary>
        public virtual void OnValeurChanged()
        {
            // A top-level criterion reports to the result. A child reports only to its parent.
            if (Parent != null)
            {
                Parent.OnSousValeurChanged();
            }
            else
            {
                ResultatViewModel.NotifierChangementCritere(Numero, true);
            }

            // The displayed result is copied from Resultat after notification. Subclasses must set
            // Resultat before calling this.
            ResultatPourAffichage = Resultat;
        }

        /// <summary>
        /// Retire la pièce du critère
        /// </summary>
        /// <param name="piece">Pièce à retirer</param>
        public virtual void SupprimerPiece(PieceViewModel piece)
        {
        }

        public override string ToString()
        {
            return Numero + " | " + this.GetType().Name + " | " + LibelleCourt;
        }

        /// <summary>
        /// Indique si la valeur est renseigné
        /// </summary>
        public virtual bool EstRenseigne => !String.IsNullOrWhiteSpace(ValeurAsString);

        /// <summary>
        /// Se déclanche quand le commentaire change
        /// </summary>
        public virtual void OnCommentaireChanged()
        {
            RaisePropertyChanged(() => HasCommentaire);
        }
        #endregion

        #region Propriété IInfoCritere
        /// <summary>
        /// Commentaire du critère
        /// </summary>
        public virtual string Commentaire
        {
            get => this._Commentaire;
            set
            {
                // The carriage-return replacement is used only for the comparison. The raw value
                // is what gets stored.
                string commentaire = value?.Replace('\r', '\n');
                // Setting "" when no comment exists is ignored, so a null comment does not turn
                // into an empty one.
                if (_Commentaire != commentaire && (_Commentaire != null || value != ""))
                {
                    SetProperty(ref _Commentaire, value);
                    RaisePropertyChanged(() => HasCommentaire);
                    OnCommentaireChanged();
                    ResultatViewModel.NotifierChangementContenuVisite();
                }
            }
        }

        /// <summary>
        /// Résultat du critère
        /// </summary>
        public bool? Resultat
        {
            get => _Resultat;
            set
            {
                if (_Resultat != value)
                {
                    SetProperty(ref _Resultat, value);
                }

                // PropertyChanged is raised even when the value is unchanged, which forces
                // bindings to refresh.
                RaisePropertyChanged(() => Resultat);
            }
        }

        public bool AfficherResultat
        {
            get => _AfficherResultat;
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

        public bool EstApplicable => Statut != eStatutCritere.Inapplicable && CanEdit;
        public bool IsOuiNon => Critere != null && Critere.Affichage == 2;
        public bool EstResultatModifiable => EstApplicable && AfficherResultat;
        public bool EstOptionnel => Statut == eStatutCritere.Optionel;

        /// <summary>
        /// Statut du critère
        /// </summary>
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

        public eStatutCritere Statut
        {
            get
            {
                // A forced status overrides everything, then the parent's status applies, and only
                // then this criterion's own status.
                if (StatutForce.HasValue)
                {
                    return StatutForce.Value;
                }

                if (Parent != null)
                {
                    return Parent.Statut;
                }

                return _Statut;
            }
            set
            {
                eStatutCritere oldValue = _Statut;

                if (_Statut != value)
                {
                    SetProperty(ref _Statut, value);
                    RaisePropertyChanged(() => Statut);
                    RaisePropertyChanged(() => EstApplicable);
                    RaisePropertyChanged(() => EstResultatModifiable);
                    RaisePropertyChanged(() => EstOptionnel);
                }

                // The result is informed on every assignment, including unchanged ones, with the
                // value the field held before.
                ResultatViewModel.TraiterChangementStatut(this, oldValue);
            }
        }

        public bool IsResultatVisible => Statut != eStatutCritere.Inapplicable;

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

        public int IndexTab
        {
            get
            {
                // Each read increments the shared counter, so every read returns a new index.
                _indexTab++;
                return _indexTab;
            }
        }

        public bool? ResultatPourAffichage
        {
            get
            {
                // A child always shows its parent's displayed result and ignores its own field.
                if (Parent != null)
                {
                    return Parent.ResultatPourAffichage;
                }

                return _ResultatPourAffichage;
            }
            set
            {
                if (_ResultatPourAffichage != value)
                {
                    SetProperty(ref _ResultatPourAffichage, value);
                }
            }
        }

        /// <summary>
        /// Whether the criterion can be edited is decided entirely by the parent result.
        /// </summary>
        public bool CanEdit => ResultatViewModel.CanEdit;

        #endregion

        #region Commandes
        /// <summary>
        /// Ouvre la saisie du commentaire
        /// </summary>
        public virtual IMvxCommand OpenCommentaireCommand => new MvxCommand(OpenCommentaire);

        private void OpenCommentaire()
        {
            // HasCommentaire is refreshed after the entry is opened, in case the comment changed
            // there.
            ResultatViewModel.OpenSaisieCommentaire(this);
            RaisePropertyChanged(() => HasCommentaire);
        }

        /// <summary>
        /// Ouvre l'aide du critère
        /// </summary>
        public IMvxCommand OpenAideCommand => new MvxCommand(OpenAide);

        private void OpenAide()
        {
            ResultatViewModel.OpenSaisieAide(this);
        }
        #endregion

        public System.Collections.Generic.List<IInfoCritere> CriteresMineurs { get; set; }
        public System.Collections.Generic.List<IInfoCritere> CriteresMajeurs { get; set; }
        public System.Collections.Generic.List<IInfoCritere> CriteresComposites { get; set; }
    }
