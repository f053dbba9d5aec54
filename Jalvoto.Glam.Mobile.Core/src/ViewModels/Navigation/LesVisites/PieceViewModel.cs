/*
 * Backs the editing screen for one room of a visit. It holds the room's name, type, surface, bed
 * count and habitability, and changes to these are reported through NotifierChangementPiece and/or
 * NotifierChangementContenuVisite to the IResultat passed to the constructor. The type combo boxes
 * drive the rest. Choosing a type sets Type, which discards the cached bed-count list so it is
 * rebuilt for that type. Habitability is then recomputed, and types for which PieceACouchage is
 * false are forced to zero beds. Chapters and criteria come from the same IResultat through
 * LoadCriteres, and EstComplet summarises the chapters when UpdateEstComplet is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using System.Threading.Tasks;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Collections.ObjectModel;
using Syncfusion.Maui.Data;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    /// <summary>
    /// Item type of the Contacts collection, which the constructor fills with three entries.
    /// </summary>
    public class ContactInfo
    {
        public string Type { get; set; }
    }

    /// <summary>
    /// One entry of a room-type combo box: Libelle is the text from ToDisplayNameString and Value
    /// is the type that the entry selects.
    /// </summary>
    public class ElementComboBoxTypePiece
    {
        public String Libelle { get; set; }
        public eTypePiece Value { get; set; }
    }

    public class PieceViewModel : BaseViewModel, IPiece
    {
        #region Class Private

        bool _EstCouchage;
        /// <summary>
        /// Filled lazily by ListeTypePieces on first read and never rebuilt afterwards; the CHR
        /// list below works the same way.
        /// </summary>
        private List<ElementComboBoxTypePiece> _ListeTypePieces;
        private List<ElementComboBoxTypePiece> _ListeTypePiecesCHR;

        /// <summary>
        /// Bed-count choices for the current Type; the Type setter sets it back to null so the next
        /// read of ListeNbCouchage rebuilds it for the new type.
        /// </summary>
        private List<ElementComboBoxNbCouchage> _ListeNbCouchage;

        bool _IsPieceAInspecterSelected;

        ObservableCollection<ChapitreViewModel> _ListeChapitres;


        public string _Nom;


        public bool _EstHabitable;


        public int _NbCouchages;


        public Double _Surface;


        public eTypePiece _Type;

        /// <summary>
        /// One bed-count choice: Libelle is the number as text and Value is the count stored in
        /// NbCouchages.
        /// </summary>
        public class ElementComboBoxNbCouchage
        {
            public String Libelle { get; set; }
            public Int32 Value { get; set; }
        }
        #endregion
        #region IPiece
        public Int32 Id { get; set; }
        public bool EstCouchage
        {
            get => _EstCouchage;
            set => SetProperty(ref _EstCouchage, value);
        }
        /// <summary>
        /// Label for the room list: the user-given name, or the type's display name while Nom is
        /// null; only null falls back, so an empty name is shown empty.
        /// </summary>
        public String NomMenu { get { return Nom ?? Type.ToDisplayNameString(); } }
        public String Nom
        {
            get => _Nom;
            set
            {
                // The guard keeps an unchanged value from raising notifications and from marking
                // the visit content as changed.
                if (_Nom != value)
                {
                    SetProperty(ref _Nom, value);
                    // NomMenu is computed from Nom, so its binding has to be refreshed explicitly.
                    RaisePropertyChanged(() => NomMenu);
                    _resultat.NotifierChangementContenuVisite();
                }
            }
        }
        public bool EstHabitable
        {
            get => _EstHabitable;
            set
            {
                // Besides direct editing, TypePieceSelectionne writes this property after every
                // type chosen from a combo box; an equal value reports nothing.
                if (_EstHabitable != value)
                {
                    SetProperty(ref _EstHabitable, value);
                    _resultat.NotifierChangementPiece(this, true);
                }
            }
        }
        public Int32 NbCouchages
        {
            get => _NbCouchages;
            set
            {
                // Written by NbCouchageSelectionne and by the type combo boxes' reset to zero; an
                // equal value is ignored, so no notification fires.
                if (_NbCouchages != value)
                {
                    SetProperty(ref _NbCouchages, value);
                    _resultat.NotifierChangementPiece(this, true);
                }
            }
        }
        public Double Surface
        {
            get => _Surface;
            set
            {
                // A change affects both the piece and the visit content, and the text form bound
                // through SurfaceString must be refreshed as well.
                if (_Surface != value)
                {
                    SetProperty(ref _Surface, value);
                    RaisePropertyChanged(() => SurfaceString);
                    _resultat.NotifierChangementPiece(this, true);
                    _resultat.NotifierChangementContenuVisite();
                }
            }
        }
        public String SurfaceString
        {
            // ToString uses the current culture, and any dot it produces becomes a comma, so the
            // displayed text always uses a comma as decimal separator.
            get => _Surface.ToString().Replace('.', ',');
            set
            {
                Double test;
                // Dots typed by the user are turned into commas before parsing with the current
                // culture. Text that does not parse is ignored and Surface keeps its old value.
                // Example: "12.5" becomes "12,5", which a comma-decimal culture reads as 12.5.
                if (Double.TryParse(value.Replace('.', ','), out test))
                {
                    Surface = test;
                }
            }
        }
        public eTypePiece Type
        {
            get => _Type;
            set
            {
                // There is no equality guard, so assigning the same type still notifies the result
                // and still clears the bed-count list.
                SetProperty(ref _Type, value);
                _resultat.NotifierChangementPiece(this, true);
                // Vider la liste des nombre de couchages pour la forcer à recalculer
                _ListeNbCouchage = null;
                // NbCouchageSelectionne ignores null, so NbCouchages keeps its value here; the
                // bound control is refreshed by the list notification below.
                NbCouchageSelectionne = null;
                RaisePropertyChanged(() => ListeNbCouchage);
                // Mise à jour du nom pour la liste du haut
                RaisePropertyChanged(() => NomMenu);
            }
        }
        #endregion IPiece
        #region CRITERES
        /// <summary>
        /// Receives every change notification and supplies criteria, chapters, edit rights and
        /// deletion. It is assigned only in the constructor and dereferenced by most setters, so it
        /// must be set before any property is written.
        /// </summary>
        private IResultat _resultat { get;  set; }

        /// <summary>
        /// Liste des éléments de la comboBox type piece
        /// </summary>
        public List<ElementComboBoxTypePiece> ListeTypePieces
        {
            get
            {
                // Built once from eTypePieceEx.GetListeTypePiece, with each type paired with its
                // display name.
                if (_ListeTypePieces == null)
                {
                    _ListeTypePieces = new List<ElementComboBoxTypePiece>();
                    eTypePieceEx
                        .GetListeTypePiece()
                        .ForEach(x => _ListeTypePieces.Add(new ElementComboBoxTypePiece { Libelle = x.ToDisplayNameString(), Value = x }));
                }
                return _ListeTypePieces;
            }
        }
        /// <summary>
        /// Liste des éléments de la comboBox type piece
        /// </summary>
        public List<ElementComboBoxTypePiece> ListeTypePiecesCHR
        {
            get
            {
                // Built once from eTypePieceEx.GetListTypePieceCHR, in the same shape as the
                // general list.
                if (_ListeTypePiecesCHR == null)
                {
                    _ListeTypePiecesCHR = new List<ElementComboBoxTypePiece>();
                    eTypePieceEx
                        .GetListTypePieceCHR()
                        .ForEach(x => _ListeTypePiecesCHR.Add(new ElementComboBoxTypePiece { Libelle = x.ToDisplayNameString(), Value = x }));
                }
                return _ListeTypePiecesCHR;
            }
        }
        public ElementComboBoxTypePiece TypePieceSelectionne
        {
            // Returns null when the current Type is not in the general list, so the combo box then
            // shows no selection.
            get => ListeTypePieces.FirstOrDefault(x => x.Value == Type);
            set
            {
                // Null and reselecting the current type are ignored, so the combo box echoing its
                // own value triggers no notifications.
                if (value != null && Type != value.Value)
                {
                    // Type must be set first. PieceACouchage, HabitableCochable and Habitable all
                    // read it, and its setter discards the old bed-count list, so the lookup at
                    // the end uses the list for the new type.
                    Type = value.Value;
                    RaisePropertyChanged(() => PieceACouchage);
                    RaisePropertyChanged(() => TypePieceSelectionne);
                    RaisePropertyChanged(() => HabitableCochable);
                    EstHabitable = Habitable;

                    // Every bed-count list starts with a 0 entry, so First always finds one.
                    // Example: choosing a type for which PieceACouchage is false sets NbCouchages
                    // to 0.
                    if (!PieceACouchage)
                        NbCouchageSelectionne = ListeNbCouchage.First(x => x.Value == 0);
                }
            }
        }
        public ElementComboBoxTypePiece TypePieceCHRSelectionne
        {
            // Same flow as TypePieceSelectionne, looked up in the CHR list instead; both setters
            // write the same Type.
            get => ListeTypePiecesCHR.FirstOrDefault(x => x.Value == Type);
            set
            {
                if (value != null && Type != value.Value)
                {
                    Type = value.Value;
                    RaisePropertyChanged(() => PieceACouchage);
                    RaisePropertyChanged(() => TypePieceCHRSelectionne);
                    RaisePropertyChanged(() => HabitableCochable);
                    EstHabitable = Habitable;

                    if (!PieceACouchage)
                        NbCouchageSelectionne = ListeNbCouchage.First(x => x.Value == 0);
                }
            }
        }

        public List<ElementComboBoxNbCouchage> ListeNbCouchage
        {
            get
            {
                if (_ListeNbCouchage == null)
                {
                    // Choice ranges: SejourAvecCouchage 0–5, Chambre 0–10, CabineMezzanineAlcove
                    // 0–15, every other type 0–10. The built list is reused until Type changes.
                    switch (Type)
                    {
                        // Cuisine uniquement 5 couchages, 
                        case eTypePiece.SejourAvecCouchage:
                            _ListeNbCouchage = new List<ElementComboBoxNbCouchage>()
                            {
                                new ElementComboBoxNbCouchage(){Libelle = "0",Value = 0},
                                new ElementComboBoxNbCouchage(){Libelle = "1",Value = 1},
                                new ElementComboBoxNbCouchage(){Libelle = "2",Value = 2},
                                new ElementComboBoxNbCouchage(){Libelle = "3",Value = 3},
                                new ElementComboBoxNbCouchage(){Libelle = "4",Value = 4},
                                new ElementComboBoxNbCouchage(){Libelle = "5",Value = 5}
                            };
                            break;
                        case eTypePiece.Chambre:
                            _ListeNbCouchage = new List<ElementComboBoxNbCouchage>()
                            {
                                new ElementComboBoxNbCouchage(){Libelle = "0",Value = 0},
                                new ElementComboBoxNbCouchage(){Libelle = "1",Value = 1},
                                new ElementComboBoxNbCouchage(){Libelle = "2",Value = 2},
                                new ElementComboBoxNbCouchage(){Libelle = "3",Value = 3},
                                new ElementComboBoxNbCouchage(){Libelle = "4",Value = 4},
                                new ElementComboBoxNbCouchage(){Libelle = "5",Value = 5},
                                new ElementComboBoxNbCouchage(){Libelle = "6",Value = 6},
                                new ElementComboBoxNbCouchage(){Libelle = "7",Value = 7},
                                new ElementComboBoxNbCouchage(){Libelle = "8",Value = 8},
                                new ElementComboBoxNbCouchage(){Libelle = "9",Value = 9},
                                new ElementComboBoxNbCouchage(){Libelle = "10",Value = 10}
                            };
                            break;
                        case eTypePiece.CabineMezzanineAlcove:
                            _ListeNbCouchage = new List<ElementComboBoxNbCouchage>()
                            {
                                new ElementComboBoxNbCouchage(){Libelle = "0",Value = 0},
                                new ElementComboBoxNbCouchage(){Libelle = "1",Value = 1},
                                new ElementComboBoxNbCouchage(){Libelle = "2",Value = 2},
                                new ElementComboBoxNbCouchage(){Libelle = "3",Value = 3},
                                new ElementComboBoxNbCouchage(){Libelle = "4",Value = 4},
                                new ElementComboBoxNbCouchage(){Libelle = "5",Value = 5},
                                new ElementComboBoxNbCouchage(){Libelle = "6",Value = 6},
                                new ElementComboBoxNbCouchage(){Libelle = "7",Value = 7},
                                new ElementComboBoxNbCouchage(){Libelle = "8",Value = 8},
                                new ElementComboBoxNbCouchage(){Libelle = "9",Value = 9},
                                new ElementComboBoxNbCouchage(){Libelle = "10",Value = 10},
                                new ElementComboBoxNbCouchage(){Libelle = "11",Value = 11},
                                new ElementComboBoxNbCouchage(){Libelle = "12",Value = 12},
                                new ElementComboBoxNbCouchage(){Libelle = "13",Value = 13},
                                new ElementComboBoxNbCouchage(){Libelle = "14",Value = 14},
                                new ElementComboBoxNbCouchage(){Libelle = "15",Value = 15},
                            };
                            break;
                        default:
                            _ListeNbCouchage = new List<ElementComboBoxNbCouchage>()
                            {

                                new ElementComboBoxNbCouchage(){Libelle = "0",Value = 0},
                                new ElementComboBoxNbCouchage(){Libelle = "1",Value = 1},
                                new ElementComboBoxNbCouchage(){Libelle = "2",Value = 2},
                                new ElementComboBoxNbCouchage(){Libelle = "3",Value = 3},
                                new ElementComboBoxNbCouchage(){Libelle = "4",Value = 4},
                                new ElementComboBoxNbCouchage(){Libelle = "5",Value = 5},
                                new ElementComboBoxNbCouchage(){Libelle = "6",Value = 6},
                                new ElementComboBoxNbCouchage(){Libelle = "7",Value = 7},
                                new ElementComboBoxNbCouchage(){Libelle = "8",Value = 8},
                                new ElementComboBoxNbCouchage(){Libelle = "9",Value = 9},
                                new ElementComboBoxNbCouchage(){Libelle = "10",Value = 10},
                            };
                            break;
                    }
                }

                return _ListeNbCouchage;
            }
        }
        public ElementComboBoxNbCouchage NbCouchageSelectionne
        {
            // Null when NbCouchages is outside the current list. Example: 12 beds kept after
            // switching from CabineMezzanineAlcove to Chambre, whose list stops at 10, since both
            // types keep their bed count.
            get => ListeNbCouchage.FirstOrDefault(x => x.Value == NbCouchages);
            set
            {
                // Null is ignored, so the combo box clearing its selection never changes
                // NbCouchages.
                if (value != null && NbCouchages != value.Value)
                {
                    NbCouchages = value.Value;
                    RaisePropertyChanged(() => NbCouchageSelectionne);
                }
            }
        }
        /// <summary>
        /// Only these three kinds and the CHR room categories keep a bed count; any other kind
        /// chosen through the combo boxes is reset to zero beds.
        /// </summary>
        public bool PieceACouchage => Type == eTypePiece.Chambre ||
                                      Type == eTypePiece.SejourAvecCouchage ||
                                      Type == eTypePiece.CabineMezzanineAlcove ||
                                      eTypePieceEx.GetListTypePieceCHR().Contains(Type);
        /// <summary>
        /// Only for Cuisine is habitability offered to the user as an option.
        /// </summary>
        public bool HabitableCochable => Type == eTypePiece.Cuisine;
        /// <summary>
        /// Default habitability, copied into EstHabitable each time a type is chosen through a
        /// combo box.
        /// </summary>
        public bool Habitable => Type == eTypePiece.Interieur ||
                             Type == eTypePiece.Chambre ||
                             Type == eTypePiece.Sejour;
        public bool IsPieceAInspecterSelected
        {
            get => _IsPieceAInspecterSelected;
            set => SetProperty(ref _IsPieceAInspecterSelected, value);
        }
        public ObservableCollection<ChapitreViewModel> ListeChapitres
        {
            get => _ListeChapitres;
            set
            {
                if (_ListeChapitres != value)
                {
                    SetProperty(ref _ListeChapitres, value);
                    RaisePropertyChanged(() => EstComplet);
                }
            }
        }

        public bool EstComplet
        {
            get
            {
                // With no chapters loaded, the room counts as incomplete. An empty collection
                // counts as complete, because All returns true when there are no items.
                if (ListeChapitres == null)
                    return false;
                return ListeChapitres.All(x => x.EstComplet);
            }
        }

        #endregion CRITERES

        public PieceViewModel(Int32 id, IResultat resultat)
        {
            Id = id;
            _resultat = resultat;
            // The field is written instead of the property so that construction sends no
            // NotifierChangementPiece to the result.
            _EstHabitable = true;
            if (EstCouchage)
            {
                NbCouchages = 1;
            }
            Contacts = new ObservableCollection<ContactInfo>();

            Contacts.Add(new ContactInfo { Type = "A" });
            Contacts.Add(new ContactInfo { Type = "B" });
            Contacts.Add(new ContactInfo { Type = "C" });
        }

        /// <summary>
        /// EstComplet has no backing field and does not observe the chapters, so callers must
        /// invoke this after answers change to refresh its binding.
        /// </summary>
        public void UpdateEstComplet()
        {
            RaisePropertyChanged(() => EstComplet);
        }


        /// <summary>
        /// Permet de savoir si l'utilisateur peut intéragir avec les informations
        /// Pour les visiteurs en mode lecture seule, la valeur sera toujours false
        /// </summary>
        public bool CanEdit
        {
            get { return _resultat.CanEdit; }
        }

        #region COMMANDES
        /// <summary>
        /// Permet d'expand la liste des chapitres en fonction de celui sélectionné
        /// </summary>
        /// <param name="chapitreViewModel"></param>
        public void ExpandChapitre(ChapitreViewModel chapitreViewModel)
        {
            // Accordion toggle: the clicked chapter flips its state and every other chapter
            // closes. The target's own expression is evaluated before its assignment, so clicking
            // an open chapter leaves all of them closed. ListeChapitres must already be loaded.
            ListeChapitres.ForEach(x => x.IsChapitreSelected = x == chapitreViewModel && !chapitreViewModel.IsChapitreSelected);
        }
        /// <summary>
        /// Chargement des critères à passer en fonction de la pièce spécifiée.
        /// Génère la liste des chapitre/critère pour la vue
        /// </summary>
        public void LoadCriteres()
        {
            // Criteria are sorted by Numero before the result builds chapters from them, so the
            // display order follows the numbering.
            List<IInfoCritere> listeCritere = _resultat.GetCriteres(this).OrderBy(x => x.Numero).ToList();
            _resultat.LoadChapitre(listeCritere, this);
        }

        /// <summary>
        /// Permet de mettre à jour l'onglet Pieces à Inspecter en cas de changement d'état de la pièce,
        /// Passage en état "Visitée"
        /// </summary>
        public IMvxCommand SelectOngletPieceAInspecterCommand =>
            new MvxCommand(SelectOngletPieceAInspecter);
        void SelectOngletPieceAInspecter()
        {
            // The result is given this room so it can update the rooms-to-inspect tab.
            _resultat.SelectOngletPieceAInspecter(this);
        }

        /// <summary>
        /// SUppression d'une pièce de la liste des pièces de l'inspection
        /// </summary>
        public IMvxCommand DeletePieceCommand =>
            new MvxAsyncCommand(DeletePiece);

        async Task DeletePiece()
        {
            // The room is removed only when the user confirms; cancelling leaves it in place, and
            // the removal itself is done by the result.
            if (await UserDialogsExtensions.ConfirmAsync("Êtes-vous sûr de vouloir supprimer cette pièce ?"))
            {
                _resultat.SupprimerPiece(this);
            }
        }

        #endregion COMMANDES

        bool _EstModifiable;
        /// <summary>
        /// Stored and notified here only; it is separate from CanEdit, which is read from the
        /// result.
        /// </summary>
        public bool EstModifiable
        {
            get { return _EstModifiable; }
            set { SetProperty(ref _EstModifiable, value); }
        }

        ObservableCollection<ContactInfo> contacts;

        public ObservableCollection<ContactInfo> Contacts
        {
            get => contacts;
            set => SetProperty(ref contacts, value);
        }
    }
}
