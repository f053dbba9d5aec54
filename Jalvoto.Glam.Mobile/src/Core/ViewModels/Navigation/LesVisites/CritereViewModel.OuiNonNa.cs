/*
 * View models for criteria whose value is one of the eCritereOuiNonNa states, used in visit
 * screens. CritereMajeurMineurViewModel derives its own value from two child lists, minor and
 * major. It recomputes whenever any child raises UpdateResultat. The tri-state classes expose
 * three booleans meant for radio-style binding, plus a command that sets Valeur and then raises
 * their own UpdateResultat event. In every class, a change of Valeur is followed by change
 * notifications for all three booleans, so the bound options stay consistent with the single
 * stored value.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.UI;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// Composite criterion: it has no value of its own to pick. Valeur is recomputed from
    /// CriteresMineurs and CriteresMajeurs, which the constructor fills from the model criterion.
    /// </summary>
    public class CritereMajeurMineurViewModel : CritereViewModel<eCritereOuiNonNa>
    {
        /// <summary>
        /// Comportement de l'interface / Maj résultat
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
          new MvxCommand<eCritereOuiNonNa>
          (
                (x) =>
                {
                    // The command parameter is ignored. Any execution resets every child and
                    // recomputes, whatever value the view sends.
                    MiseAJourValeur();
                },
                (x) =>
                {
                    // The command is always executable.
                    return true;
                }
          );


        /// <summary>
        /// Clears every child with UpdateValeur(null) and lets each child refresh through
        /// OnValeurChanged. The composite result then comes from whatever results the children
        /// report after the reset.
        /// </summary>
        private void MiseAJourValeur()
        {
            // The cast holds because ConstruireList puts only
            // CritereCompositeOuiNonElementViewModel into both lists. An element of another type
            // would throw InvalidCastException here.
            CriteresMineurs.ForEach(x =>
            {
                ((CritereCompositeOuiNonElementViewModel)x).UpdateValeur(null);
                x.OnValeurChanged();
            });

            CriteresMajeurs.ForEach(x =>
            {
                ((CritereCompositeOuiNonElementViewModel)x).UpdateValeur(null);
                x.OnValeurChanged();

            });

            // Raising the list properties makes bound lists re-read their items before the
            // composite value is recomputed.
            RaisePropertyChanged(() => CriteresMajeurs);
            RaisePropertyChanged(() => CriteresMineurs);

            UpdateResultat();
        }

        /// <summary>
        /// Builds both child lists. The "m" and "M" strings become each child's Initiale, marking
        /// minor and major items.
        /// </summary>
        public CritereMajeurMineurViewModel(int numero, IResultat resultat, Jalvoto.Glam.Moteur.Models.Critere critere) : base(numero, resultat)
        {
            CriteresMineurs = ConstruireList(critere.Mineurs, resultat, "m");
            CriteresMajeurs = ConstruireList(critere.Majeurs, resultat, "M");
        }

        /// <summary>
        /// Wraps each model criterion in a child view model that copies its number and short label.
        /// The child is wired so that its UpdateResultat event recomputes this composite.
        /// </summary>
        private List<IInfoCritere> ConstruireList(List<Critere> criteres1, IResultat resultat, string Initiale)
        {
            List<IInfoCritere> tmp = new List<IInfoCritere>();
            criteres1.ForEach(
                         x =>
                         {
                             var affichage = x.Affichage;

                             var result = new CritereCompositeOuiNonElementViewModel(x.Numero, resultat)
                             {
                                 LibelleCourt = x.LibelleCourt,
                                 Numero = x.Numero,

                                 AfficherNumero = true,
                                 Initiale = Initiale

                             };
                             // This subscription is the only link from a child change back to the
                             // composite value.
                             result.UpdateResultat += UpdateResultat;
                             
                             tmp.Add(result);
                         });
            return tmp;
        }



        /// <summary>
        /// Setting false does nothing. Only the option being selected writes the value, and the
        /// other two options then read false from Valeur.
        /// </summary>
        public virtual bool EstFaux
        {
            set
            {
                if (value == true)
                {
                    // All three flags are raised because selecting one option changes what the
                    // other two return.
                    UpdateValeur(eCritereOuiNonNa.Faux);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }

            get
            {
                return Valeur == eCritereOuiNonNa.Faux;
            }
        }

        /// <summary>
        /// Same pattern as EstFaux, for Vrai.
        /// </summary>
        public virtual bool EstVrai
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.Vrai);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.Vrai;
            }
        }
        /// <summary>
        /// Same pattern as EstFaux, for NonConcerne.
        /// </summary>
        public virtual bool EstNonConcerne
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.NonConcerne);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.NonConcerne;
            }
        }

        /// <summary>
        /// Starts from Faux, then overrides it. Example: minors [true, null] and majors [false]
        /// gives Faux, because no major is true; minors [true] and majors [null, true] gives Vrai.
        /// </summary>
        private void UpdateResultat()
        {

            Valeur = eCritereOuiNonNa.Faux;

            // All returns true on an empty list, so two empty lists, or lists with only null
            // results, give NonConcerne.
            if (CriteresMineurs.All(x => x.Resultat == null) && CriteresMajeurs.All(x => x.Resultat == null))
            {
                Valeur = eCritereOuiNonNa.NonConcerne;
            }

            // GetValueOrDefault counts a null result as false, and Any on an empty list is false.
            // So Vrai needs at least one true child in each list, and these two outcomes can never
            // both apply.
            if (CriteresMineurs.Any(x => x.Resultat.GetValueOrDefault()) && CriteresMajeurs.Any(x => x.Resultat.GetValueOrDefault()))
            {
                Valeur = eCritereOuiNonNa.Vrai;
            }



            // The overridden setter stores the enum name and parses it back into Valeur, which
            // leaves the same value.
            ValeurAsString = Valeur.ToString();
            // NonConcerne and Faux both map to a false Resultat; only Vrai gives true.
            Resultat = Valeur.GetValueOrDefault() == eCritereOuiNonNa.Vrai;

            RaisePropertyChanged(() => EstFaux);
            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstNonConcerne);
            // Lets the shared result view model know that a criterion has changed, once the value
            // and the flags are up to date.
            ResultatViewModel.NotifierChangementCritere(-1, true);
            
        }
        /// <summary>
        /// Refreshes the three flags before the base notification runs.
        /// </summary>
        public override void OnValeurChanged()
        {
            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);
            RaisePropertyChanged(() => EstNonConcerne);
            base.OnValeurChanged();

        }

        /// <summary>
        /// Stores the raw string in the base, then applies it only if it parses as an
        /// eCritereOuiNonNa name. Null, empty or unparsable text leaves Valeur unchanged.
        /// </summary>
        override public string ValeurAsString
        {
            set
            {
                base.ValeurAsString = value;
                if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, out eCritereOuiNonNa result))
                {
                    Valeur = result;
                }
            }

            get { return base.ValeurAsString; }
        }


    }


    /// <summary>
    /// Standalone tri-state criterion. Its command sets the value directly and then tells
    /// subscribers through UpdateResultat.
    /// </summary>
    public class CritereOuiNonNaViewModel : CritereViewModel<eCritereOuiNonNa>
    {

        /// <summary>
        /// Raised after the command has applied a value. Nothing subscribes to it inside this
        /// class.
        /// </summary>
        public event Action UpdateResultat;

        public CritereOuiNonNaViewModel(int numero, IResultat resultat) : base(numero, resultat)
        {

        }

        public virtual bool EstFaux
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.Faux);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }

            get
            {
                return Valeur == eCritereOuiNonNa.Faux;
            }
        }

        public virtual bool EstVrai
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.Vrai);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.Vrai;
            }
        }
        public virtual bool EstNonConcerne
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.NonConcerne);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.NonConcerne;
            }
        }

        override public string ValeurAsString
        {
            get
            {
                // Writes short codes. NonDefini, or any value not listed, reads as an empty
                // string.
                return Valeur switch
                {
                    eCritereOuiNonNa.Vrai => "True",
                    eCritereOuiNonNa.Faux => "False",
                    eCritereOuiNonNa.NonConcerne => "NC",
                    _ => string.Empty,
                };
            }
            set
            {
                base.ValeurAsString = value;

                if (!string.IsNullOrEmpty(value))
                {
                    // Accepts both English and French names for each state. Example: "Vrai"
                    // becomes Vrai and reads back as "True". Any other non-empty text becomes
                    // NonDefini, while null or empty text leaves Valeur as it was.
                    Valeur = value switch
                    {
                        "True" or "Vrai" => eCritereOuiNonNa.Vrai,
                        "False" or "Faux" => eCritereOuiNonNa.Faux,
                        "NC" or "NonConcerne" => eCritereOuiNonNa.NonConcerne,
                        _ => eCritereOuiNonNa.NonDefini,
                    };
                }
            }
        }

        /// <summary>
        /// Comportement de l'interface / Maj résultat
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
          new MvxCommand<eCritereOuiNonNa>
          (
                (x) =>
                {
                    // Unlike the composite, the parameter here is the chosen state.
                    MiseAJourValeur(x);
                },
                (x) =>
                {
                    return true;
                }
          );


        /// <summary>
        /// Assigns Valeur and then sets the matching flag to true. The flags set to false are
        /// no-ops in their setters. A value not listed in the switch gets only the assignment.
        /// </summary>
        private void MiseAJourValeur(eCritereOuiNonNa valeur)
        {
            Valeur = valeur;

            switch (valeur)
            {
                case eCritereOuiNonNa.Vrai:
                    EstVrai = true;
                    EstFaux = false;
                    EstNonConcerne = false;
                    break;

                case eCritereOuiNonNa.Faux:
                    EstVrai = false;
                    EstFaux = true;
                    EstNonConcerne = false;
                    break;

                case eCritereOuiNonNa.NonConcerne:
                    EstVrai = false;
                    EstFaux = false;
                    EstNonConcerne = true;
                    break;
            }

            // The null-conditional call skips the event when nothing is subscribed.
            UpdateResultat?.Invoke();
        }

        /// <summary>
        /// Returns a CritereOuiNonViewModel, not this class, built from the same number and result
        /// view model.
        /// </summary>
        public override CritereViewModel DoClone()
        {
            var result = new CritereOuiNonViewModel(Numero, ResultatViewModel, true);

            return result;
        }

        /// <summary>
        /// A sub-value change is handled exactly like a change of the value itself.
        /// </summary>
        public override void OnSousValeurChanged()
        {
            OnValeurChanged();
        }

        /// <summary>
        /// Maps the state to the nullable result. Vrai gives true, Faux and NonConcerne give false,
        /// NonDefini or any other value gives null.
        /// </summary>
        public override void OnValeurChanged()
        {

            switch (Valeur)
            {
                case eCritereOuiNonNa.NonDefini:
                    Resultat = null;
                    break;

                case eCritereOuiNonNa.Vrai:
                    Resultat = true;
                    break;

                case eCritereOuiNonNa.Faux:
                    Resultat = false;
                    break;

                case eCritereOuiNonNa.NonConcerne:
                    Resultat = false;
                    break;

                default:
                    Resultat = null;
                    break;

            }

            // The flags are raised after Resultat is set and before the base notification runs.
            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);
            RaisePropertyChanged(() => EstNonConcerne);

            base.OnValeurChanged();

        }
    }
    /// <summary>
    /// Yes/no element used inside CritereMajeurMineurViewModel. It passes true as the third
    /// argument to the CritereOuiNonViewModel constructor.
    /// </summary>
    public class CritereCompositeOuiNonElementViewModel : CritereOuiNonViewModel
    {
        public CritereCompositeOuiNonElementViewModel(int numero, IResultat resultat) : base(numero, resultat, true)
        {
        }
    }


    /// <summary>
    /// Repeats CritereOuiNonNaViewModel, except that ValeurAsString goes through Enum.TryParse, and
    /// OnValeurChanged has no default branch.
    /// </summary>
    public class CritereCompositeOuiNonNaElementViewModel : CritereViewModel<eCritereOuiNonNa>
    {

        public event Action UpdateResultat;

        public CritereCompositeOuiNonNaElementViewModel(int numero, IResultat resultat) : base(numero, resultat)
        {

        }

        public virtual bool EstFaux
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.Faux);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }

            get
            {
                return Valeur == eCritereOuiNonNa.Faux;
            }
        }

        public virtual bool EstVrai
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.Vrai);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.Vrai;
            }
        }
        public virtual bool EstNonConcerne
        {
            set
            {
                if (value == true)
                {
                    UpdateValeur(eCritereOuiNonNa.NonConcerne);
                    RaisePropertyChanged(() => EstFaux);
                    RaisePropertyChanged(() => EstVrai);
                    RaisePropertyChanged(() => EstNonConcerne);
                }
            }
            get
            {
                return Valeur == eCritereOuiNonNa.NonConcerne;
            }
        }


        /// <summary>
        /// The getter returns the stored string unchanged, so it echoes whatever was last assigned
        /// rather than a code derived from Valeur.
        /// </summary>
        override public string ValeurAsString
        {
            set
            {
                base.ValeurAsString = value;
                // Only text that Enum.TryParse accepts for eCritereOuiNonNa changes Valeur.
                // Anything else is kept as text only.
                if (!string.IsNullOrEmpty(value) && Enum.TryParse(value, out eCritereOuiNonNa result))
                {
                    Valeur = result;
                }
            }

            get { return base.ValeurAsString; }
        }


        /// <summary>
        /// Comportement de l'interface / Maj résultat
        /// </summary>
        public IMvxCommand MiseAJourValeurCommand =>
          new MvxCommand<eCritereOuiNonNa>
          (
                (x) =>
                {
                    MiseAJourValeur(x);
                },
                (x) =>
                {
                    return true;
                }
          );


        /// <summary>
        /// Same flow as in CritereOuiNonNaViewModel: assign the value, select the matching flag,
        /// then raise UpdateResultat.
        /// </summary>
        private void MiseAJourValeur(eCritereOuiNonNa valeur)
        {
            Valeur = valeur;

            switch (valeur)
            {
                case eCritereOuiNonNa.Vrai:
                    EstVrai = true;
                    EstFaux = false;
                    EstNonConcerne = false;
                    break;

                case eCritereOuiNonNa.Faux:
                    EstVrai = false;
                    EstFaux = true;
                    EstNonConcerne = false;
                    break;

                case eCritereOuiNonNa.NonConcerne:
                    EstVrai = false;
                    EstFaux = false;
                    EstNonConcerne = true;
                    break;
            }

            UpdateResultat?.Invoke();
        }


        /// <summary>
        /// Like the other tri-state class, this returns a CritereOuiNonViewModel.
        /// </summary>
        public override CritereViewModel DoClone()
        {
            var result = new CritereOuiNonViewModel(Numero, ResultatViewModel, true);

            return result;
        }

        public override void OnSousValeurChanged()
        {
            OnValeurChanged();
        }

        public override void OnValeurChanged()
        {

            // Without a default branch, a value outside the four listed cases leaves Resultat as
            // it was.
            switch (Valeur)
            {
                case eCritereOuiNonNa.NonDefini:
                    Resultat = null;
                    break;

                case eCritereOuiNonNa.Vrai:
                    Resultat = true;
                    break;

                case eCritereOuiNonNa.Faux:
                    Resultat = false;
                    break;

                case eCritereOuiNonNa.NonConcerne:
                    Resultat = false;
                    break;

            }

            RaisePropertyChanged(() => EstVrai);
            RaisePropertyChanged(() => EstFaux);
            RaisePropertyChanged(() => EstNonConcerne);

            base.OnValeurChanged();

        }
    }

}
