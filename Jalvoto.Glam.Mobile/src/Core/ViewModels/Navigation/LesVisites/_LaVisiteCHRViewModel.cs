/*
 * Backs a visit result screen for criteria grouped by room and chapter. GetCriteres turns a list
 * of criterion indexes into a list of criteria, resolving common criteria to their copy for one
 * room. LoadChapitre then groups that list into chapter view models stored on the room. The help
 * and comment methods set CurrentCritereViewModel and the visibility flags that drive one shared
 * entry panel, and status changes are handed to the CMoteurCHR singleton. The navigation and menu
 * commands first call ConfirmNavigationOnglet, which may prompt for and run SaveBusiness when
 * IsMajEnCours reports pending changes.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Moteur;
using Jalvoto.Glam.Moteur.Models;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesMeubles;
using Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesProprietaires;
using MvvmCross.Commands;
using Syncfusion.Maui.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesVisites;

public partial class ResultatVisiteCHRViewModel : BaseViewModel<Visite>, IResultat
{
    /// <summary>
    /// Builds the criteria for one room from indexes into Criteres, and its output is the kind of
    /// list LoadChapitre expects.
    /// </summary>
    public List<IInfoCritere> GetCriteres(IPiece piece, List<int> extracteur)
    {
        // A null index list yields a new empty list rather than null, so callers can enumerate the
        // result without a check.
        if (extracteur == null)
            return [];

        var result = new List<IInfoCritere>();
        // Indexes are read in ascending order whatever the input order, and duplicates are not
        // removed: [5, 2, 5] visits 2, then 5, then 5, adding the criterion for 5 twice.
        foreach (var x in extracteur.OrderBy(i => i))
        {
            // Each index is used directly as a position in Criteres, so it must lie within that
            // collection's range.
            var critere = Criteres?[x] as CritereViewModel;
            // A common criterion is replaced by its room-specific instance. Any other criterion
            // goes into the result as it is.
            if (critere.EstCommun)
            {
                // A null from GetCriterePiece means this room has no instance of the common
                // criterion, and that index adds nothing to the result.
                var c = critere.GetCriterePiece(piece as PieceViewModel);
                if(c != null) 
                {
                    // The room copy is given the common criterion's definition, so LoadChapitre
                    // can read Chapitre and NumeroChapitre through c.Critere.
                    c.Critere = critere.Critere;
                    result.Add(c);
                }
            }
            else
            {
                result.Add(critere);
            }
        }
        return result; ;
    }

    /// <summary>
    /// Rebuilds the chapter list of a room from a criteria list, replacing whatever ListeChapitres
    /// held before.
    /// </summary>
    public void LoadChapitre(IEnumerable<IInfoCritere> criteres, IPiece piece)
    {
        var listeChapitres = new List<ChapitreViewModel>();
        // The same room view model goes to every chapter's constructor, together with this result,
        // and finally receives the chapter collection.
        PieceViewModel pieceVM = piece as PieceViewModel;

        // Distinct on the anonymous type compares both members by value, so criteria carrying (A,
        // 1), (A, 1) and (B, 2) give two chapters, A numbered 1 and B numbered 2.
        criteres.Select(x => new
        {
            x.Critere.Chapitre,
            x.Critere.NumeroChapitre
        }).Distinct().ToList().ForEach(x => listeChapitres.Add(new ChapitreViewModel(pieceVM, this) { Libelle = x.Chapitre, NumeroChapitre = x.NumeroChapitre }));

        // on ajoute les criteres correspondant à la pièce à chaque chapitre
        listeChapitres.ForEach(x =>
        {
            // Each chapter starts with a new empty list, so criteria from an earlier load do not
            // carry over.
            x.ListeCriteres = new List<CritereViewModel>();
            // Criteria are matched to a chapter by NumeroChapitre alone and keep the order they
            // had in the input, for example the ascending index order produced by GetCriteres.
            criteres.Where(c => c.Critere.NumeroChapitre == x.NumeroChapitre).ForEach(c => x.ListeCriteres.Add(c as CritereViewModel));
        });

        // Chapters are sorted by number before being wrapped, so chapters numbered 3, 1, 2 are
        // shown as 1, 2, 3. Assigning a new ObservableCollection replaces the previous one instead
        // of changing it in place.
        pieceVM.ListeChapitres = new ObservableCollection<ChapitreViewModel>(listeChapitres.OrderBy(x => x.NumeroChapitre));
    }

    /// <summary>
    /// Opens the shared entry panel in help mode for the given criterion.
    /// </summary>
    public void OpenSaisieAide(IInfoCritere critereViewModel)
    {
        // The criterion becomes CurrentCritereViewModel, which the panel works on until another
        // Open call changes it.
        CurrentCritereViewModel = critereViewModel as CritereViewModel;
        TexteAideVisible = true;
        TexteCommentaireVisible = false;
        // The same flag shows the panel in both modes. TexteAideVisible and
        // TexteCommentaireVisible choose which content it shows.
        IsSaisieCommentaireVisible = true;
    }

    /// <summary>
    /// Opens the shared entry panel in comment mode, loading the comment text to edit into
    /// TexteCommentaire.
    /// </summary>
    public void OpenSaisieCommentaire(IInfoCritere critereViewModel)
    {
        CurrentCritereViewModel = critereViewModel as CritereViewModel;
        TexteAideVisible = false;
        // When the criterion has a parent whose comments are not independent, the parent's comment
        // is shown, so all children of that parent show one shared text. Otherwise the criterion's
        // own comment is used.
        TexteCommentaire = CurrentCritereViewModel.Parent != null && !CurrentCritereViewModel.Parent.CommentairesIndependant ? CurrentCritereViewModel.Parent.Commentaire : CurrentCritereViewModel.Commentaire;
        TexteCommentaireVisible = true;
        IsSaisieCommentaireVisible = true;
    }

    public void OnSousValeurChanged(int numero)
    {
    }

    // fonction appelée lors d'une modification de l'état d'un critère
    public void TraiterChangementStatut(IInfoCritere critere, Jalvoto.Glam.Models.Enums.eStatutCritere ancienStatut)
    {
        // Passes this result to the engine singleton together with the critere and its previous
        // status, so the engine can compare the old status with the new one and act on this
        // result's criteria.
        CMoteurCHR.Instance.TraiterChangementStatut(this, critere, ancienStatut);
    }

    public bool PieceVisible(IPiece piece, IResultat res)
    {
        // Returns true whatever the room and result passed in, so no room is hidden by this
        // result.
        return true;
    }

    public bool CalculerValeurCompositeReel(IInfoCritere critereParent, IInfoCritere<bool>[] criteres, out bool calculEffectue, bool modeET = true)
    {
        // Whatever the inputs, calculEffectue comes back false and the return value is false,
        // which tells callers that no composite value was computed here.
        calculEffectue = false;
        return false;
    }

    /// <summary>
    /// Properties C001 to C172 are typed with the CritereCommun view model classes, and C173 to
    /// C243 with the Critere classes that have no Commun prefix.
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

    //------------------------------------------------------------------------------
    #region Secteurs

    private async Task<bool> ConfirmNavigationOnglet()
    {
        // Returns true unless a save was attempted and failed. With no pending update, or when the
        // user declines the prompt, nothing is saved and the result stays true.
        bool navigation = true;
        if (IsMajEnCours)
        {
            // enregistrement du calcul si besoin avant de critiquer les données

            if (await UserDialogsExtensions.ConfirmEnregistrementNavigationAsync())
            {
                // The &= keeps a false from SaveBusiness, so a failed save makes the method return
                // false.
                navigation &= await SaveBusiness();
            }
        }

        return navigation;
    }

    //------------------------------------------------------------------------------
    #region Commande Refcliquer Generalités

    #region OnNavigateFicheMeubleCommand

    public IMvxCommand NavigateFicheMeubleCommand
    {
        // Each read of the property builds a new MvxAsyncCommand bound to the same handler.
        get { return new MvvmCross.Commands.MvxAsyncCommand(OnNavigateFicheMeubleAsync); }
    }

    /// <summary>
    /// Runs inside SafeExecuteAsync, so the save prompt and the navigation share its wrapping.
    /// </summary>
    private Task OnNavigateFicheMeubleAsync()
    {

        return SafeExecuteAsync(async () =>
        {
            // The prompt and any save are awaited first, so they finish before the furniture
            // detail page opens.
            await ConfirmNavigationOnglet();
            // The current Meuble is the navigation parameter for the detail view model.
            await ApplicationViewModel.Instance.Navigate<LesMeublesDetailViewModel, Meuble>(Meuble);
        });
    }
    #endregion //OnNavigateFicheMeubleCommand

    #region OnNavigateFicheProprietaireCommand

    /// <summary>
    /// Like the furniture command, this property returns a new command object on every read.
    /// </summary>
    public IMvxCommand NavigateFicheProprietaireCommand
    {
        get { return new MvvmCross.Commands.MvxAsyncCommand(OnNavigateFicheProprietaireAsync); }
    }

    /// <summary>
    /// Follows the same order as the furniture command: confirmation first, then navigation to the
    /// contact detail.
    /// </summary>
    private Task OnNavigateFicheProprietaireAsync()
    {

        return SafeExecuteAsync(async () =>
        {
            await ConfirmNavigationOnglet();
            // Opens the owner's contact, or the Mandataire contact when Proprietaire is null.
            await ApplicationViewModel.Instance.Navigate<LesProprietairesDetailViewModel, Contact>(Meuble.Proprietaire ?? Meuble.Mandataire);
        });
    }
    #endregion //OnNavigateFicheProprietaireCommand
    #endregion //Menu Commande Refcliquer Generalités
    //------------------------------------------------------------------------------
    #endregion //Secteurs
    //------------------------------------------------------------------------------
    #region Clic sur le menu SuiviAdmin

    public IMvxCommand SuiviAdminClickCommand
    {
        // A new command is built on each read, and it runs SuiviAdminClickAsync.
        get { return new MvvmCross.Commands.MvxAsyncCommand(SuiviAdminClickAsync); }
    }

    private Task SuiviAdminClickAsync()
    {
        // The admin follow-up panel is only shown after the save prompt and any save triggered by
        // it have finished.
        return SafeExecuteAsync(async () =>
        {
            await ConfirmNavigationOnglet();


            // Nothing is navigated to here. The panel is shown by setting this flag.
            IsSuiviAdminVisible = true;
        });
    }

    #endregion //Clic sur le menu SuiviAdmin

    //------------------------------------------------------------------------------
    #region Commandes
    //--------------------------------------------------------------------------
    #region Deplacer
    public override void SizeAllocatedChanged(double width, double height)
    {
        // The base handling runs before the notifications, so bindings re-read the three menu
        // names after the new size has been processed.
        base.SizeAllocatedChanged(width, height);

        RaisePropertyChanged(() => NomMenuGeneralites);
        RaisePropertyChanged(() => NomMenuPieces);
        RaisePropertyChanged(() => NomMenuEspacesCommun);
    }
    #endregion Clic sur le menu Generalites


    //--------------------------------------------------------------------------
    #region Commande sauveagrde Md afficher
    public IMvxCommand EnregistrerCommand
    {
        get
        {
            // Each read yields a new command that runs OnEnregistrerAsync.
            return new MvvmCross.Commands.MvxAsyncCommand(OnEnregistrerAsync);
        }
    }

    /// <summary>
    /// Gives the creation date of the visit as day, month and a four-digit year, or an empty string
    /// when no date is set.
    /// </summary>
    public string SuiviAdmin_DateCreation
    {
        get
        {
            if (VisiteViewModel.Visite.VisiDateCreation.HasValue)
            {
                // In a .NET custom format the "/" is the current culture's date separator, so the
                // character shown between the parts depends on the culture.
                return VisiteViewModel.Visite.VisiDateCreation.Value.ToString("dd/MM/yyyy");
            }
            else
            {
                return "";
            }
        }
    }

    /// <summary>
    /// Saves without any confirmation prompt, inside the same SafeExecuteAsync wrapping as the
    /// other commands.
    /// </summary>
    private Task OnEnregistrerAsync()
    {
        return SafeExecuteAsync(async () =>
        {
            // The boolean returned by SaveBusiness is not used by this command.
            await SaveBusiness();
        });
    }
    #endregion
    #endregion

    // -----------------------------------------------------------------------------
    #region Contrôles visuels

    private void ValiderCoherenceCouchage()
    {
        // controle sur capacité
        var nbCouchTotal = _pieces.Sum(x => x.NbCouchages);

        // Total bed places across all rooms must not exceed the requested capacity. Rooms with 3
        // and 2 places against a capacity of 4 give 5 > 4 and a warning, while a total of exactly
        // 4 passes. Only a toast is shown, and nothing is blocked or returned.
        if (!(nbCouchTotal <= VisiteViewModel.Visite.VisiCapaciteDemandee))
        {
            UserDialogsExtensions.Toast("Capacité totale incohérente avec le nombre de couchages saisi.", UserDialogsExtensions.eToastType.Warning);
        }
    }

    /// <summary>
    /// On force a ne pas dépasser les 15 personnes, ce qui semble être le max possible pour ce genre de meuble
    /// </summary>
    private bool ValiderNombrePersonnes()
    {
        // A capacity of 15 passes and returns true. A capacity of 16 shows the warning toast and
        // returns false.
        if (VisiteViewModel.Visite.VisiCapaciteDemandee > 15)
        {
            UserDialogsExtensions.Toast("Attention, vous avez dépassé la limite de 15 personnes dans la structure.", UserDialogsExtensions.eToastType.Warning);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Attribue le nombre de chambres en super carré selon le type de pièce
    /// </summary>
    private int GetNbChambreFromType(eTypePiece TypePiece)
    {
        // Suites are counted by their number of bedrooms whatever their number of bathrooms: a
        // double room gives 1, a two-bedroom suite 2 and a three-bedroom suite 3.
        switch (TypePiece)
        {
            case eTypePiece.ChambreDouble:
                return 1;
            case eTypePiece.Suite2Chambres1SalleDeBain:
            case eTypePiece.Suite2Chambres2SallesDeBain:
                return 2;
            case eTypePiece.Suite3Chambres1SalleDeBain:
            case eTypePiece.Suite3Chambres2SallesDeBain:
                return 3;
            // Any other room type, including types added to the enum later, counts as zero
            // bedrooms.
            default: 
                return 0;
        }
    }
    #endregion

}
