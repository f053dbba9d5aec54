/*
 * Part of the CHR visit result view model. It groups a visit's criteria into chapters for each
 * room, opens the shared help or comment panel for one criterion, and hands criterion status
 * changes to the CMoteurCHR singleton. It also holds the long run of criterion properties, the
 * commands that open the furniture, owner and admin-tracking screens, and the save path. When
 * changes are pending (IsMajEnCours), a confirm dialog runs before leaving the screen and may call
 * SaveBusiness. SaveBusiness runs the bed, person and room checks, adjusts the final-version flag
 * and checks the forms. It then serialises the visit, sends it to VisiteManager, clears
 * IsMajEnCours and refreshes the visit.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites
{
    public partial class ResultatVisiteCHRViewModel : BaseViewModel<Jalvoto.Glam.Models.Visite>, IResultat
    {

        #region Fonctionnel




        /// <summary>
        /// Rebuilds the chapter list of one piece from a flat set of criteria. The piece is cast to
        /// PieceViewModel, and each chapter is built with that piece and this view model as the
        /// result.
        /// </summary>
        public void LoadChapitre(IEnumerable<IInfoCritere> criteres,
                                                 IPiece piece)
        {
            var chapitres = new List<ChapitreViewModel>();
            var pieceVM = piece as PieceViewModel;
         
                 

            // One chapter is made per distinct (Chapitre, NumeroChapitre) pair, because anonymous
            // types compare by value on all their members. Example: criteria tagged ("A",2),
            // ("B",1) and ("A",2) give two chapters, ("A",2) and ("B",1).
            criteres.Select(x => new { x.Critere.Chapitre, x.Critere.NumeroChapitre })
                    .Distinct()
                    .ToList()
                    .ForEach(x => chapitres.Add(new ChapitreViewModel(pieceVM, this)
                    {
                        Libelle = x.Chapitre,
                        NumeroChapitre = x.NumeroChapitre,

                    }));

            // Each chapter gets a fresh criteria list, so a second call does not add to an earlier
            // list.
            chapitres.ForEach(x => {
                                              x.ListeCriteres = new List<CritereViewModel>();
                                              // Criteria are matched on the chapter number only,
                                              // not the label. Every chapter therefore receives
                                              // each criterion carrying its number, in input
                                              // order, even when two labels share a number.
                                              criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre).ForEach(c => x.ListeCriteres.Add((c as CritereViewModel)));
                                           });

            // Chapters are published sorted by NumeroChapitre, whatever order they first appeared
            // in. Example: ("A",2) then ("B",1) ends up as B before A. Each call gives the piece a
            // new ObservableCollection instance rather than changing the old one.
            pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(chapitres.OrderBy(x => x.NumeroChapitre));
          
        }


        #region Critère De Type Commentaire


        /// <summary>
        /// Opens the shared entry panel in help mode, with the help text on and the comment text
        /// off. OpenSaisieCommentaire sets the same three flags with the opposite text pair, so
        /// whichever ran last decides what the panel shows.
        /// </summary>
        public void OpenSaisieAide(IInfoCritere critereViewModel)
        {
            // Remembers which criterion the panel is open for, so later reads of
            // CurrentCritereViewModel refer to this one.
            CurrentCritereViewModel = critereViewModel as CritereViewModel;
               

            TexteAideVisible            = true;
            TexteCommentaireVisible     = false;
            IsSaisieCommentaireVisible  = true;
        }


        /// <summary>
        /// Opens the same panel in comment mode and loads the text to edit. Example: if the
        /// criterion has a Parent whose CommentairesIndependant is false, the parent's Commentaire
        /// is shown. With no parent, or a parent whose comments are independent, the criterion's
        /// own Commentaire is used.
        /// </summary>
        public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
        {

            CurrentCritereViewModel = critereViewModel as CritereViewModel;
            // Help is hidden before the comment text is chosen, so the panel never shows both at
            // once.
            TexteAideVisible        = false;
            //Récupération du bon commentaire (parent si commentaires non indépendants)
            TexteCommentaire = (       CurrentCritereViewModel.Parent != null
                                    && CurrentCritereViewModel.Parent.CommentairesIndependant == false) ? CurrentCritereViewModel.Parent.Commentaire : CurrentCritereViewModel.Commentaire;




            // The visibility flags are set only after TexteCommentaire has been filled, so the
            // panel opens with the chosen text already in place.
            TexteCommentaireVisible = true;
            IsSaisieCommentaireVisible = true;
        }

        #endregion


        /// <summary>
        /// Empty handler: a change of sub-value number does nothing in this view model.
        /// </summary>
        public void OnSousValeurChanged(int numero)
        {

        }



        /// <summary>
        /// Does no work itself. It passes this view model as the result to the CMoteurCHR
        /// singleton, together with the criterion and its previous status.
        /// </summary>
        public void TraiterChangementStatut(IInfoCritere critere, eStatutCritere ancienStatut)
        {
            CMoteurCHR.Instance.TraiterChangementStatut(this, critere, ancienStatut);
        }

        /// <summary>
        /// Reports every piece as visible, whatever piece or result is passed.
        /// </summary>
        public bool PieceVisible(IPiece piece, IResultat res)
        {
            return true;
        }

        /// <summary>
        /// Performs no composite calculation. calculEffectue is always set to false and the return
        /// is always false, whatever criteria or modeET are given, so a caller that checks
        /// calculEffectue sees that nothing was computed.
        /// </summary>
        public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
        {
            calculEffectue = false;
            return false;
        }

        /// <summary>
        /// From here on these are plain auto-properties, each typed with the criterion view model
        /// shown. Assigning one makes no RaisePropertyChanged call in this view model.
        /// </summary>
        public CritereCommunVideViewModel C001 { get; set; }

        public CritereCommunVideViewModel C002 { get; set; }

        public CritereCommunVideViewModel C003 { get; set; }

        public CritereCommunVideViewModel C004 { get; set; }

        public CritereCommunVideViewModel C005 { get; set; }

        public CritereCommunOuiNonViewModel C006 { get; set; }

        public CritereCommunOuiNonViewModel C007 { get; set; }

        public CritereCommunOuiNonViewModel C008 { get; set; }

        public CritereCommunOuiNonViewModel C009 { get; set; }

        public CritereCommunOuiNonViewModel C010 { get; set; }

        public CritereCommunOuiNonViewModel C011 { get; set; }

        public CritereCommunOuiNonViewModel C012 { get; set; }

        public CritereCommunOuiNonViewModel C013 { get; set; }

        public CritereCommunOuiNonViewModel C014 { get; set; }

        public CritereCommunOuiNonViewModel C015 { get; set; }

        public CritereCommunOuiNonViewModel C016 { get; set; }

        public CritereCommunOuiNonViewModel C017 { get; set; }

        public CritereCommunOuiNonViewModel C018 { get; set; }

        public CritereCommunOuiNonViewModel C019 { get; set; }

        public CritereCommunComboViewModel C020 { get; set; }

        public CritereCommunComboViewModel C021 { get; set; }

        public CritereCommunOuiNonViewModel C022 { get; set; }

        public CritereCommunOuiNonViewModel C023 { get; set; }

        public CritereCommunOuiNonViewModel C024 { get; set; }

        public CritereCommunOuiNonViewModel C025 { get; set; }

        public CritereCommunOuiNonViewModel C026 { get; set; }

        public CritereCommunOuiNonViewModel C027 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C028 { get; set; }

        public CritereCommunOuiNonViewModel C029 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C030 { get; set; }

        public CritereCommunOuiNonViewModel C031 { get; set; }

        public CritereCommunVideViewModel C032 { get; set; }

        public CritereCommunVideViewModel C033 { get; set; }

        public CritereCommunVideViewModel C034 { get; set; }

        public CritereCommunVideViewModel C035 { get; set; }

        public CritereCommunVideViewModel C036 { get; set; }

        public CritereCommunOuiNonViewModel C037 { get; set; }

        public CritereCommunOuiNonViewModel C038 { get; set; }

        public CritereCommunOuiNonViewModel C039 { get; set; }

        public CritereCommunOuiNonViewModel C040 { get; set; }

        public CritereCommunOuiNonViewModel C041 { get; set; }

        public CritereCommunOuiNonViewModel C042 { get; set; }

        public CritereCommunOuiNonViewModel C043 { get; set; }

        public CritereCommunOuiNonViewModel C044 { get; set; }

        public CritereCommunOuiNonViewModel C045 { get; set; }

        public CritereCommunOuiNonViewModel C046 { get; set; }

        public CritereCommunOuiNonViewModel C047 { get; set; }

        public CritereCommunOuiNonViewModel C048 { get; set; }

        public CritereCommunOuiNonViewModel C049 { get; set; }

        public CritereCommunOuiNonViewModel C050 { get; set; }

        public CritereCommunComboViewModel C051 { get; set; }

        public CritereCommunComboViewModel C052 { get; set; }

        public CritereCommunOuiNonViewModel C053 { get; set; }

        public CritereCommunOuiNonViewModel C054 { get; set; }

        public CritereCommunOuiNonViewModel C055 { get; set; }

        public CritereCommunOuiNonViewModel C056 { get; set; }

        public CritereCommunOuiNonViewModel C057 { get; set; }

        public CritereCommunOuiNonViewModel C058 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C059 { get; set; }

        public CritereCommunOuiNonViewModel C060 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C061 { get; set; }

        public CritereCommunOuiNonViewModel C062 { get; set; }

        public CritereCommunVideViewModel C063 { get; set; }

        public CritereCommunVideViewModel C064 { get; set; }

        public CritereCommunVideViewModel C065 { get; set; }

        public CritereCommunVideViewModel C066 { get; set; }

        public CritereCommunVideViewModel C067 { get; set; }

        public CritereCommunOuiNonViewModel C068 { get; set; }

        public CritereCommunOuiNonViewModel C069 { get; set; }

        public CritereCommunOuiNonViewModel C070 { get; set; }

        public CritereCommunOuiNonViewModel C071 { get; set; }

        public CritereCommunOuiNonViewModel C072 { get; set; }

        public CritereCommunOuiNonViewModel C073 { get; set; }

        public CritereCommunOuiNonViewModel C074 { get; set; }

        public CritereCommunOuiNonViewModel C075 { get; set; }

        public CritereCommunOuiNonViewModel C076 { get; set; }

        public CritereCommunOuiNonViewModel C077 { get; set; }

        public CritereCommunOuiNonViewModel C078 { get; set; }

        public CritereCommunOuiNonViewModel C079 { get; set; }

        public CritereCommunOuiNonViewModel C080 { get; set; }

        public CritereCommunOuiNonViewModel C081 { get; set; }

        public CritereCommunComboViewModel C082 { get; set; }

        public CritereCommunComboViewModel C083 { get; set; }

        public CritereCommunOuiNonViewModel C084 { get; set; }

        public CritereCommunOuiNonViewModel C085 { get; set; }

        public CritereCommunOuiNonViewModel C086 { get; set; }

        public CritereCommunOuiNonViewModel C087 { get; set; }

        public CritereCommunOuiNonViewModel C088 { get; set; }

        public CritereCommunOuiNonViewModel C089 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C090 { get; set; }

        public CritereCommunOuiNonViewModel C091 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C092 { get; set; }

        public CritereCommunOuiNonViewModel C093 { get; set; }

        public CritereCommunVideViewModel C094 { get; set; }

        public CritereCommunVideViewModel C095 { get; set; }

        public CritereCommunVideViewModel C096 { get; set; }

        public CritereCommunVideViewModel C097 { get; set; }

        public CritereCommunVideViewModel C098 { get; set; }

        public CritereCommunOuiNonViewModel C099 { get; set; }

        public CritereCommunOuiNonViewModel C100 { get; set; }

        public CritereCommunOuiNonViewModel C101 { get; set; }

        public CritereCommunOuiNonViewModel C102 { get; set; }

        public CritereCommunOuiNonViewModel C103 { get; set; }

        public CritereCommunOuiNonViewModel C104 { get; set; }

        public CritereCommunOuiNonViewModel C105 { get; set; }

        public CritereCommunOuiNonViewModel C106 { get; set; }

        public CritereCommunOuiNonViewModel C107 { get; set; }

        public CritereCommunOuiNonViewModel C108 { get; set; }

        public CritereCommunOuiNonViewModel C109 { get; set; }

        public CritereCommunOuiNonViewModel C110 { get; set; }

        public CritereCommunOuiNonViewModel C111 { get; set; }

        public CritereCommunOuiNonViewModel C112 { get; set; }

        public CritereCommunComboViewModel C113 { get; set; }

        public CritereCommunComboViewModel C114 { get; set; }

        public CritereCommunOuiNonViewModel C115 { get; set; }

        public CritereCommunOuiNonViewModel C116 { get; set; }

        public CritereCommunOuiNonViewModel C117 { get; set; }

        public CritereCommunOuiNonViewModel C118 { get; set; }

        public CritereCommunOuiNonViewModel C119 { get; set; }

        public CritereCommunOuiNonViewModel C120 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C121 { get; set; }

        public CritereCommunOuiNonViewModel C122 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C123 { get; set; }

        public CritereCommunOuiNonViewModel C124 { get; set; }

        public CritereCommunOuiNonViewModel C125 { get; set; }

        public CritereCommunOuiNonViewModel C126 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C127 { get; set; }

        public CritereCommunOuiNonViewModel C128 { get; set; }

        public CritereCommunOuiNonViewModel C129 { get; set; }

        public CritereCommunOuiNonViewModel C130 { get; set; }

        public CritereCommunOuiNonViewModel C131 { get; set; }

        public CritereCommunOuiNonViewModel C132 { get; set; }

        public CritereCommunOuiNonViewModel C133 { get; set; }

        public CritereCommunOuiNonViewModel C134 { get; set; }

        public CritereCommunOuiNonViewModel C135 { get; set; }

        public CritereCommunOuiNonViewModel C136 { get; set; }

        public CritereCommunOuiNonViewModel C137 { get; set; }

        public CritereCommunOuiNonViewModel C138 { get; set; }

        public CritereCommunOuiNonViewModel C139 { get; set; }

        public CritereCommunOuiNonViewModel C140 { get; set; }

        public CritereCommunOuiNonViewModel C141 { get; set; }

        public CritereCommunOuiNonViewModel C142 { get; set; }

        public CritereCommunOuiNonViewModel C143 { get; set; }

        public CritereCommunOuiNonViewModel C144 { get; set; }

        public CritereCommunOuiNonViewModel C145 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C146 { get; set; }

        public CritereCommunOuiNonViewModel C147 { get; set; }

        public CritereCommunOuiNonViewModel C148 { get; set; }

        public CritereCommunOuiNonViewModel C149 { get; set; }

        public CritereCommunOuiNonViewModel C150 { get; set; }

        public CritereCommunOuiNonViewModel C151 { get; set; }

        public CritereCommunOuiNonViewModel C152 { get; set; }

        public CritereCommunOuiNonViewModel C153 { get; set; }

        public CritereCommunOuiNonViewModel C154 { get; set; }

        public CritereCommunOuiNonViewModel C155 { get; set; }

        public CritereCommunOuiNonViewModel C156 { get; set; }

        public CritereCommunOuiNonViewModel C157 { get; set; }

        public CritereCommunOuiNonViewModel C158 { get; set; }

        public CritereCommunOuiNonViewModel C159 { get; set; }

        public CritereCommunOuiNonViewModel C160 { get; set; }

        public CritereCommunOuiNonViewModel C161 { get; set; }

        public CritereCommunOuiNonViewModel C162 { get; set; }

        public CritereCommunOuiNonViewModel C163 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C164 { get; set; }

        public CritereCommunOuiNonViewModel C165 { get; set; }

        public CritereCommunOuiNonViewModel C166 { get; set; }

        public CritereCommunOuiNonViewModel C167 { get; set; }

        public CritereCommunOuiNonViewModel C168 { get; set; }

        public CritereCommunCompositeOuiNonViewModel C169 { get; set; }

        public CritereCommunOuiNonViewModel C170 { get; set; }

        public CritereCommunOuiNonViewModel C171 { get; set; }

        public CritereCommunOuiNonViewModel C172 { get; set; }

        /// <summary>
        /// From here the properties use CritereOuiNonViewModel, CritereCompositeOuiNonViewModel and
        /// CritereVideViewModel instead of the Commun variants used above.
        /// </summary>
        public CritereOuiNonViewModel C173 { get; set; }

        public CritereOuiNonViewModel C174 { get; set; }

        public CritereOuiNonViewModel C175 { get; set; }

        public CritereCompositeOuiNonViewModel C176 { get; set; }

        public CritereVideViewModel C177 { get; set; }

        public CritereOuiNonViewModel C178 { get; set; }

        public CritereOuiNonViewModel C179 { get; set; }

        public CritereCompositeOuiNonViewModel C180 { get; set; }

        public CritereOuiNonViewModel C181 { get; set; }

        public CritereOuiNonViewModel C182 { get; set; }

        public CritereOuiNonViewModel C183 { get; set; }

        public CritereOuiNonViewModel C184 { get; set; }

        public CritereOuiNonViewModel C185 { get; set; }

        public CritereOuiNonViewModel C186 { get; set; }

        public CritereOuiNonViewModel C187 { get; set; }

        public CritereOuiNonViewModel C188 { get; set; }

        public CritereOuiNonViewModel C189 { get; set; }

        public CritereOuiNonViewModel C190 { get; set; }

        public CritereOuiNonViewModel C191 { get; set; }

        public CritereOuiNonViewModel C192 { get; set; }

        public CritereOuiNonViewModel C193 { get; set; }

        public CritereOuiNonViewModel C194 { get; set; }

        public CritereOuiNonViewModel C195 { get; set; }

        public CritereOuiNonViewModel C196 { get; set; }

        public CritereOuiNonViewModel C197 { get; set; }

        public CritereOuiNonViewModel C198 { get; set; }

        public CritereOuiNonViewModel C199 { get; set; }

        public CritereOuiNonViewModel C200 { get; set; }

        public CritereOuiNonViewModel C201 { get; set; }

        public CritereCompositeOuiNonViewModel C202 { get; set; }

        public CritereCompositeOuiNonViewModel C203 { get; set; }

        public CritereCompositeOuiNonViewModel C204 { get; set; }

        public CritereCompositeOuiNonViewModel C205 { get; set; }

        public CritereCompositeOuiNonViewModel C206 { get; set; }

        public CritereCompositeOuiNonViewModel C207 { get; set; }

        public CritereCompositeOuiNonViewModel C208 { get; set; }

        public CritereCompositeOuiNonViewModel C209 { get; set; }

        public CritereCompositeOuiNonViewModel C210 { get; set; }

        public CritereCompositeOuiNonViewModel C211 { get; set; }

        public CritereCompositeOuiNonViewModel C212 { get; set; }

        public CritereCompositeOuiNonViewModel C213 { get; set; }

        public CritereCompositeOuiNonViewModel C214 { get; set; }

        public CritereCompositeOuiNonViewModel C215 { get; set; }

        public CritereCompositeOuiNonViewModel C216 { get; set; }

        public CritereCompositeOuiNonViewModel C217 { get; set; }

        public CritereCompositeOuiNonViewModel C218 { get; set; }

        public CritereCompositeOuiNonViewModel C219 { get; set; }

        public CritereOuiNonViewModel C220 { get; set; }

        public CritereOuiNonViewModel C221 { get; set; }

        public CritereOuiNonViewModel C222 { get; set; }

        public CritereOuiNonViewModel C223 { get; set; }

        public CritereOuiNonViewModel C224 { get; set; }

        public CritereOuiNonViewModel C225 { get; set; }

        public CritereOuiNonViewModel C226 { get; set; }

        public CritereOuiNonViewModel C227 { get; set; }

        public CritereOuiNonViewModel C228 { get; set; }

        public CritereOuiNonViewModel C229 { get; set; }

        public CritereOuiNonViewModel C230 { get; set; }

        public CritereOuiNonViewModel C231 { get; set; }

        public CritereOuiNonViewModel C232 { get; set; }

        public CritereOuiNonViewModel C233 { get; set; }

        public CritereVideViewModel C234 { get; set; }

        public CritereOuiNonViewModel C235 { get; set; }

        public CritereOuiNonViewModel C236 { get; set; }

        public CritereOuiNonViewModel C237 { get; set; }

        public CritereOuiNonViewModel C238 { get; set; }

        public CritereOuiNonViewModel C239 { get; set; }

        public CritereOuiNonViewModel C240 { get; set; }

        public CritereOuiNonViewModel C241 { get; set; }

        public CritereVideViewModel C242 { get; set; }

        public CritereVideViewModel C243 { get; set; }


        /// <summary>
        /// Returns true when nothing is pending or when the user declines to save. When the user
        /// accepts, it returns the result of SaveBusiness. Example: IsMajEnCours is true, the user
        /// confirms, and the room check fails, so SaveBusiness returns false and so does this
        /// method.
        /// </summary>
        async Task<bool> ConfirmNavigationOnglet()
        {
            var navigation = true;
            // Uniquement si les données ont été modifié
            if (IsMajEnCours)
            {
                // The dialog appears only while IsMajEnCours is set. SaveBusiness clears that flag
                // after a successful save, so a second call right after shows no dialog.
                if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
                {
                    // On sauvegarde

                    navigation = navigation && await SaveBusiness();

                }
            }


            return navigation;
        }

        /// <summary>
        /// Every read of this getter builds a new MvxCommand; nothing is cached between reads.
        /// </summary>
        public IMvxCommand NavigateFicheMeubleCommand
        {
            get
            {
                return new MvxCommand(OnNavigateFicheMeuble);
            }
        }

        /// <summary>
        /// Ouverture 
        /// </summary>
        async void OnNavigateFicheMeuble()
        {
            // Runs the save prompt first. The furniture detail screen then opens with the current
            // Meuble whatever the prompt returned, because the bool result is not checked.
            await ConfirmNavigationOnglet();
            

             await ApplicationViewModel.Instance
                                        .Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
     
            


        }


        /// <summary>
        /// Same pattern as NavigateFicheMeubleCommand: a new command on each read, wired to the
        /// owner navigation.
        /// </summary>
        public IMvxCommand NavigateFicheProprietaireCommand
        {
            get
            {
                return new MvxCommand(OnNavigateFicheProprietaire);
            }
        }

        async void OnNavigateFicheProprietaire()
        {
            await ConfirmNavigationOnglet();
           
        

          // Opens the contact detail for Meuble.Proprietaire, or for Meuble.Mandataire when
          // Proprietaire is null.
          await ApplicationViewModel.Instance
                                    .Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
            


        }

        public IMvxCommand SuiviAdminClickCommand
        {
            get
            {
                return new MvxCommand(SuiviAdminClick);
            }
        }

        /// <summary>
        /// Same prompt-first order as the navigation handlers. It then shows the admin tracking
        /// panel by setting IsSuiviAdminVisible, instead of navigating away.
        /// </summary>
        async void SuiviAdminClick()
        {
            await ConfirmNavigationOnglet();

              IsSuiviAdminVisible =  true;
            
        }


        /// <summary>
        /// After the base size handling, re-raises change notifications for the three menu name
        /// properties. Anything bound to NomMenuGeneralites, NomMenuPieces and NomMenuEspacesCommun
        /// then re-reads them after a resize.
        /// </summary>
        public override void SizeAllocatedChanged(double width, double height)
        {
            base.SizeAllocatedChanged(width, height);

            RaisePropertyChanged(() => NomMenuGeneralites);
            RaisePropertyChanged(() => NomMenuPieces);             
            RaisePropertyChanged(() => NomMenuEspacesCommun);
        }


        #endregion


        #region Commande 

        /// <summary>
        /// A new command on each read that runs OnEnregistrer.
        /// </summary>
        public IMvxCommand EnregistrerCommand
        {
            get
            {
                return new MvxCommand(OnEnregistrer);
            }
            
        }

        public string SuiviAdmin_DateCreation
        {
            get
            {
                // Returns an empty string when the visit has no creation date.
                if (VisiteViewModel.Visite.VisiDateCreation.HasValue)
                {
                    // Day and month are always two digits, followed by a four-digit year. The "/"
                    // in a .NET custom format is replaced by the current culture's date separator,
                    // so the separator may not be a slash on every device.
                    return VisiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy");
                }

                return "";
            }
        }

        #endregion



        async void OnEnregistrer()
        {
            // The bool from SaveBusiness is dropped here. The user only learns of a failure from
            // the toasts SaveBusiness shows.
            await SaveBusiness();  
        }


        /// <summary>
        /// On compte tous les "couchages" existants et on les compare à la capacité demandée
        /// </summary>
        void ValiderCoherenceCouchage()
        {
            // Adds up NbCouchages over every piece in _pieces.
            int nbCouchages = _pieces.Sum(x => x.NbCouchages);

            // Only a warning: the method returns nothing and never stops the save. Example: pieces
            // with 2, 3 and 4 beds give 9, so a requested capacity of 8 shows the toast, while a
            // capacity of 9 or more does not.
            if (!(nbCouchages <= VisiteViewModel.Visite.VisiCapaciteDemandee))
            {               
                UserDialogsExtensions.Toast("Capacité totale incohérente avec le nombre de couchages saisi.", UserDialogsExtensions.eToastType.Warning);
            }
        }


        /// <summary>
        /// Max personnes pour CHR = 15
        /// </summary>

        bool ValiderNombrePersonnes()
        {

            // The limit is inclusive: 15 passes, 16 shows the warning and returns false.
            // SaveBusiness then stops before anything is serialised or sent.
            if (VisiteViewModel.Visite.VisiCapaciteDemandee > 15)
            {
                UserDialogsExtensions.Toast("Attention, vous avez dépassé la limite de 15 personnes dans la structure.", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Convertir un type de piece en nombre de chambre
        /// </summary>
        /// <param name="TypePiece"></param>
        /// <returns></returns>
        private int GetNbChambreFromType(eTypePiece TypePiece)
        {
            // Weights each room type for the room-count check. Dortoir_6 and Chambre count 1,
            // ChambreAccesMarche and ChambreRDC count 2, Dortoir_6a15 and DortoirMoins15 count 3.
            // Any other type counts 0 and never adds to the total.
            switch (TypePiece) {
                case eTypePiece.Dortoir_6:
                case eTypePiece.Chambre:
                    return 1;
                case eTypePiece.ChambreAccesMarche:
                case eTypePiece.ChambreRDC:
                    return 2;
                case eTypePiece.Dortoir_6a15:
                case eTypePiece.DortoirMoins15:
                    return 3;
                default: return 0;
            }

        }


        bool ValiderNombreChambres()
        {
            // The weighted total may reach 5. Example: two Chambre (1 + 1) plus one Dortoir_6a15
            // (3) gives 5, which passes. One more Chambre makes 6, which shows the warning and
            // blocks the save.
            if (_pieces.Sum(x => GetNbChambreFromType(x.Type)) > 5)
            {
                UserDialogsExtensions.Toast("Vous avez dépassé la limite de 5 chambres autorisées.", UserDialogsExtensions.eToastType.Warning);
                return false;
            }

            return true;
        }

        #region Base

        public override async Task<bool> SaveBusiness()
        {

            // The order matters. The bed check only warns, while the person and room checks can
            // stop the save. All three run before FormulaireOK, so their toasts appear first. Any
            // early return leaves IsMajEnCours set, so the pending-changes prompt still appears
            // later.
            ValiderCoherenceCouchage();

            if (!ValiderNombrePersonnes()) return false;

            if (!ValiderNombreChambres()) return false;


            //Vérifier si les deux cas sont réunis

            // Statut = Finalisé
            // Version Finale = Oui
            if (VisiteViewModel.Visite.VisiVersionFinale == true)
            {
                // A visit that is both final-version and Finalisée has its final-version flag
                // cleared before saving. A final-version visit with any other status keeps the
                // flag.
                if (VisiteViewModel.Visite.VisiStatut == eStatutVisite.Finalisée)
                {
                    VisiteViewModel.Visite.VisiVersionFinale = false;
                }
            }

            //Validation des formulaires
            if (!this.FormulaireOK)
            {

                // The save stops here without serialising, so the visit's data stays as it was
                // before the call.
                UserDialogsExtensions.Toast("Certaines informations n'ont pas été correctement remplies",
                                            UserDialogsExtensions.eToastType.Warning);

                return false;
            }

            // Serialisation runs only after every check above has passed, and right before the
            // manager call, so the Visite that is sent carries the view model's current data.
            VisiteViewModel.SerialiserDonnees(true);

            // BusyContent holds the progress text while the manager call is awaited and is set
            // back to null once the call returns.
            ApplicationViewModel.Instance.BusyContent = "Enregistrement en cours...";

            var visiteResult = await VisiteManager.Enregistrer(VisiteViewModel.Visite);

          
                // Mise à jour de l'ID uniquement
                VisiteViewModel.Visite.VisiteID = visiteResult.VisiteID;
          
      
                ApplicationViewModel.Instance.BusyContent = null;
            
            // Clearing the flag stops ConfirmNavigationOnglet from prompting again. The updated
            // Visite, now carrying the returned VisiteID, is then passed to ActualiserVisite.
            IsMajEnCours = false;

            ActualiserVisite(VisiteViewModel.Visite);

            return true;
        }

        #endregion

        /// <summary>
        /// Vérifie si la date de visite a bien été saisie
        /// </summary>
        /// <returns></returns>
        private bool ValiderSaisieDateVisite()
        {
            // A null or empty DateVisite blocks the grid export with a warning. A string of only
            // spaces passes, because IsNullOrEmpty does not trim.
            if (string.IsNullOrEmpty(DateVisite))
            {
                UserDialogsExtensions.Toast("La date de visite est obligatoire", UserDialogsExtensions.eToastType.Warning);
                return false;
            }
            return true;
        }

        #region Commande 

        public IMvxCommand EditerGrilleControle
        {
            get
            {
                // The async lambda is wrapped in a plain MvxCommand, so the command returns before
                // the browser has opened.
                return new MvxCommand(async () => {

                    //Verification saisie date de visite
                    if (ValiderSaisieDateVisite())
                    {

                        // The address is built by appending the document path and then the visit's
                        // ID to the Dns base with UriCombine. It opens in the system-preferred
                        // browser, and only once the date check has passed.
                        await Browser.OpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/GrilleControleCHR").UriCombine(VisiteViewModel.Visite.VisiteID.ToString()), BrowserLaunchMode.SystemPreferred);
                    }
                });
            }
        }

        /// <summary>
        /// Evaluated on every read, and nothing in this view model raises a change event for it.
        /// </summary>
        public bool EstSynchronisable => LaVisite.MeubleID != Guid.Empty; // si le meuble dispose d'1 identifiant alors il est synchronisable
        #endregion




    }
}
