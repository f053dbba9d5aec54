/*
 * Wraps one Classement record as a bindable row whose properties read from and write straight to
 * that record, with each setter raising change notifications only when the new value differs. The
 * chosen type (ClassType) drives the rest: LesTypes offers a sorted, filtered subset of the
 * application-wide thesaurus types, LesClassements lists cached thesaurus entries of the current
 * type, and Valeur shows either the chosen entry's label or the free text in ClassValeur. Deleting
 * hands the row back to the owning LesMeublesDetailViewModel to remove.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles
{
    public class ClassementElementListe : BaseViewModel<Meuble>
    {
        /// <summary>
        /// Edits made through this view model land on the object passed to the constructor, not on
        /// a copy.
        /// </summary>
        public readonly Classement Classement;
        private readonly LesMeublesDetailViewModel Parent;

        public ClassementElementListe(LesMeublesDetailViewModel parent, Classement classement)
        {
            Classement = classement;
            Parent = parent;
        }

        public Tuple<string, eThesaurus> TypeSelectionne
        {
            get
            {
                // FirstOrDefault yields null when ClassType matches none of the six types kept by
                // LesTypes.
                return LesTypes.FirstOrDefault(x => (int) x.Item2 == Classement.ClassType);
            }
            set
            {
                if (Classement.ClassType != (int)value.Item2)
                {
                    Classement.ClassType = (int)value.Item2;
                    // ThesaurusID is cleared before the notifications below, so bindings
                    // refreshed by them never see the old listed value; a
                    // value from the previous type would not belong to the new one.
                    Classement.ThesaurusID = null;
                    // Every property below depends on ClassType or ThesaurusID, so each is
                    // re-announced after a type change.
                    RaisePropertyChangedWithTrace(() => TypeSelectionne);
                    RaisePropertyChanged(() => TypeAsString);
                    RaisePropertyChanged(() => LesClassements);
                    RaisePropertyChanged(() => AvecListe);
                    RaisePropertyChanged(() => SansListe);
                    RaisePropertyChanged(() => EstPrefecture);
                    RaisePropertyChanged(() => ClassementSelectionne);
                    RaisePropertyChanged(() => Valeur);
                }
            }
        }

        /// <summary>
        /// If ClassType is null, AvecListe is true and SansListe false, since null never equals an
        /// int here.
        /// </summary>
        public bool AvecListe { get => Classement.ClassType != (int) eThesaurus.SansListe; }
        public bool SansListe { get => Classement.ClassType == (int)eThesaurus.SansListe; }
        public bool EstPrefecture { get => Classement.ClassType == (int)eThesaurus.Prefecture; }

        /// <summary>
        /// Unlike TypeSelectionne, First has no default, so this needs ClassType to match one of
        /// LesTypes.
        /// </summary>
        public string TypeAsString => LesTypes.First(t => (int)t.Item2 == Classement.ClassType).Item1;

        public CInfoThesaurus ClassementSelectionne
        {
            get
            {
                // Looks up the selected entry among those of the current type only, giving null
                // when none carries this id.
                return LesClassements.FirstOrDefault(x => x.ThesaurusID == Classement.ThesaurusID);
            }
            set
            {
                if (Classement.ThesaurusID != value.ThesaurusID)
                {
                    Classement.ThesaurusID = (int) value.ThesaurusID;
                    RaisePropertyChangedWithTrace(() => ClassementSelectionne);
                }
            }
        }

        public string Valeur
        {
            get
            {
                // Falls back to the free text when no entry is chosen or the current type has no
                // cached entries, for example a SansListe row.
                if(!Classement.ThesaurusID.HasValue || !LesClassements.Any())
                {
                    return ClassValeur;
                }

                // With an id set and a non-empty list, First requires that id to be among the
                // current type's entries.
                return LesClassements.First(t => t.ThesaurusID == Classement.ThesaurusID.Value).ThesLibelle ;
            }
        }

        public string DateAsString
        {
            get
            {
                if(Classement.ClassDate == null)
                {
                    return String.Empty;
                }

                // Day and month are zero-padded with a four-digit year, whatever the device
                // culture.
                return Classement.ClassDate.Value.ToString("dd/MM/yyyy");

            }
        }

        public string ClassValeur
        {
            get
            {
                return Classement.ClassValeur;
            }
            set
            {
                if (Classement.ClassValeur != value)
                {
                    Classement.ClassValeur = value;
                    RaisePropertyChanged(
                        () => ClassValeur);
                    // Valeur is re-announced because it shows ClassValeur whenever no thesaurus
                    // entry is chosen.
                    RaisePropertyChangedWithTrace(
                        () => Valeur);
                }
            }
        }

        public DateTime? ClassDate
        {
            get
            {
                return Classement.ClassDate;
            }
            set
            {
                if (Classement.ClassDate != value)
                {
                    Classement.ClassDate = value;
                    RaisePropertyChangedWithTrace(() => ClassDate);
                    // DateAsString is derived from ClassDate, so its bound text must refresh too.
                    RaisePropertyChanged(() => DateAsString);
                }
            }
        }

        public string ClassNumero
        {
            get
            {
                return Classement.ClassNumero;
            }
            set
            {
                if (Classement.ClassNumero != value)
                {
                    Classement.ClassNumero = value;
                    RaisePropertyChangedWithTrace(() => ClassNumero);
                }
            }
        }

        public bool ClassAbroge
        {
            get
            {
                return Classement.ClassAbroge;
            }
            set
            {
                if (Classement.ClassAbroge != value)
                {
                    Classement.ClassAbroge = value;
                    RaisePropertyChangedWithTrace(() => ClassAbroge);
                }
            }
        }

        public List<Tuple<string, eThesaurus>> LesTypes
        {
            get
            {
                // Only these six types are offered; any other type in the application-wide list is
                // dropped.
                var typesThesaurus = new List<eThesaurus>
                {
                    eThesaurus.Prefecture,
                    eThesaurus.Protections,
                    eThesaurus.Classements,
                    eThesaurus.Proprietaire,
                    eThesaurus.SansListe,
                    eThesaurus.AutorisationTemporaire
                };


                // Sorted by label (Item1), and rebuilt on every read, so each access allocates a
                // new list reflecting the current app-wide data.
                var types = ApplicationViewModel.Instance.LesTypesThesaurus
                    .Where(tp => typesThesaurus.Any(t => t == tp.Item2))
                    .OrderBy(p => p.Item1);

                return types.ToList();
            }
        }

        /// <summary>
        /// Recomputed from the cache on each access; both ThesType and ClassType are read through
        /// .Value, so each must hold a value here.
        /// </summary>
        public List<CInfoThesaurus> LesClassements =>
            CacheManager
                .Cache
                .LesThesaurus
                .Where(oTh => oTh.ThesType.Value == Classement.ClassType.Value)
                .OrderBy(p => p.ThesLibelle).ToList();
        #region Commandes    
        public IMvxCommand SupprimerClassement
        {
            // A new command object is created on every read of this property.
            get => new MvxCommand(() => onSupprimerClassement());
        }  

        private void onSupprimerClassement()
        {
            // Removal is left entirely to the parent; this row does not alter its own Classement.
            Parent.Remove(this);
        }
        #endregion
    }
}
