/*
 * View models for the answer to one visit question. Each holds a nullable typed answer, exposes it
 * as text through ResultatAsString, and reports changes by calling NotifierChangementQuestion with
 * the question type on the IResultat given at construction. Subclasses parse text into booleans,
 * integers or enum values. The yes/no variant adds EstVrai/EstFaux flags and a command for paired
 * controls.
 */
using System;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public abstract class QuestionViewModel : BaseViewModel, IInfoQuestion
    {
        /// <summary>
        /// Libelle is optional, and Question stays unset until GetQuestion looks it up.
        /// </summary>
        public QuestionViewModel(eQuestion type, IResultat resultat, string libelle = null)
        {
            Type = type;
            ResultatViewModel = resultat;
            Libelle = libelle;
        }

        public string Libelle { get; set; }
        public IResultat ResultatViewModel { get; set; }

        #region IInfoQuestion
        public eQuestion Type { get; set; }

        public Question Question { get; set; }
        public abstract String ResultatAsString { get; set; }
        #endregion IInfoQuestion

        public bool EstModifie { get; set; }

        /// <summary>
        /// Implementations fill Question from the engine.
        /// </summary>
        protected abstract void GetQuestion();
    }

    public class QuestionViewModel<TValue> : QuestionViewModel, IInfoQuestion<TValue> where TValue : struct
    {
        #region Class private
        TValue? _Resultat;
        #endregion
        public QuestionViewModel(eQuestion type, IResultat resultat, string libelle = null) : base(type, resultat, libelle) { }
        #region InfoQuestion
        public TValue? Resultat
        {
            get => _Resultat;
            set
            {
                // A value is stored and reported when an answer first appears, when null is
                // assigned (even if already null), or when both sides have values whose text forms
                // differ. Example: 3 then 3 is ignored, 3 then 4 is stored, and null then null
                // still notifies.
                if ((!_Resultat.HasValue && value.HasValue) ||
                    (!value.HasValue || (Resultat.HasValue && value.HasValue && value.Value.ToString() != _Resultat.Value.ToString())))
                {
                    _Resultat = value;
                    ResultatViewModel.NotifierChangementQuestion(Type, true);
                }
            }
        }
        public override string ResultatAsString
        {
            // Nullable ToString yields an empty string when there is no answer.
            get => Resultat.ToString();
            set
            {
                // Empty text clears the answer. The result is notified here in every case, so a
                // non-empty value that a subclass then parses is reported a second time by the
                // Resultat setter.
                if (String.IsNullOrEmpty(value))
                {
                    Resultat = null;
                }
                ResultatViewModel.NotifierChangementQuestion(Type, true);
            }
        }
        #endregion
        protected override void GetQuestion()
        {
            // Unanswered questions leave Question unchanged; the lookup goes through the engine's
            // shared instance.
            if (!Resultat.HasValue) return;
            Question = CMoteur.Instance.RechercherQuestion<TValue>(Type);
        }
    }

    public class QuestionOuiNonViewModel : QuestionViewModel<Boolean>
    {
        public QuestionOuiNonViewModel(eQuestion type, IResultat resultat, string libelle = null) : base(type, resultat, libelle) { }

        /// <summary>
        /// An unanswered question reads as EstVrai false and EstFaux true.
        /// </summary>
        public Boolean EstVrai
        {
            get => Resultat.GetValueOrDefault();
            set
            {
                // Any assignment records yes, and both flags are raised so the paired controls
                // stay consistent.
                Resultat = true;
                RaisePropertyChanged(() => EstVrai);
                RaisePropertyChanged(() => EstFaux);
            }
        }

        public Boolean EstFaux
        {
            get => !Resultat.GetValueOrDefault();
            set
            {
                Resultat = false;
                RaisePropertyChanged(() => EstVrai);
                RaisePropertyChanged(() => EstFaux);
            }
        }



        #region COMMANDES
        /// <summary>
        /// A new command is created on each read. It is always executable and maps true to EstVrai
        /// and false to EstFaux.
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
            new MvxCommand<Boolean>(x => MiseAJourValeur(x), x => true);

        private void MiseAJourValeur(Boolean valeur)
        {
            if (valeur)
            {
                EstVrai = true;
            }
            else
            {
                EstFaux = true;
            }
        }
        #endregion

        public override String ResultatAsString
        {
            get => base.ResultatAsString;
            set
            {
                base.ResultatAsString = value;
                if (!String.IsNullOrEmpty(value))
                {
                    // Boolean.Parse accepts True or False in any letter case and throws
                    // FormatException on other text.
                    Resultat = Boolean.Parse(value);
                }
            }
        }
    }

    public class QuestionNoteViewModel : QuestionViewModel<Int32>
    {
        public QuestionNoteViewModel(eQuestion type, IResultat resultat, string libelle = null) : base(type, resultat, libelle) { }

        public override String ResultatAsString
        {
            get => base.ResultatAsString;
            set
            {
                // Repeated text is skipped. With no answer the current text is empty, so setting
                // an empty string does nothing here.
                if (base.ResultatAsString != value)
                {
                    base.ResultatAsString = value;
                    if (!String.IsNullOrEmpty(value))
                    {
                        // Int32.Parse uses the current culture and throws on non-numeric text.
                        Resultat = Int32.Parse(value);
                    }
                }
            }
        }
    }

    public class QuestionEnumViewModel<TValeur> : QuestionViewModel<TValeur> where TValeur : struct
    {
        public QuestionEnumViewModel(eQuestion type, IResultat resultat, string libelle = null) : base(type, resultat, libelle) { }

        public override String ResultatAsString
        {
            get => base.ResultatAsString;
            set
            {
                base.ResultatAsString = value;
                if (!String.IsNullOrEmpty(value))
                {
                    // Names match regardless of case, and an unknown name throws
                    // ArgumentException.
                    Resultat = (TValeur)Enum.Parse(typeof(TValeur), value, true);
                }
            }
        }


    }
}
