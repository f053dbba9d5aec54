/*
 * Wraps one Reclamation as a row of the complaints list, and each property reads straight through
 * to that record on every access, so the row holds no copy of its own. Instances are built by
 * LesReclamationsViewModel.LoadReclamations, one for each complaint the API returns. The modify
 * command opens the detail page and passes it this row's record.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;
using static Jalvoto.Glam.Mobile.Core.Extension.UserDialogsExtensions;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesReclamations
{
    public class ElementListeReclamationsViewModel : BaseViewModel
    {

        LesReclamationsViewModel Parent;
        Reclamation Reclamation;
        /// <summary>
        /// Stores the owning list view model and the record given by the list loader, with no
        /// validation. A null reclamation makes every property getter below throw on first read.
        /// </summary>
        public ElementListeReclamationsViewModel(LesReclamationsViewModel parent, Reclamation reclamation)
        {
            Parent = parent;
            Reclamation = reclamation;
        }

        public DateTime? Date => Reclamation.ReclDateReception;
        public eReclamationType? Type => Reclamation.ReclType;

        public string PropMand => "J'ai pas trouvé où c'était dans la bdd";

        public string Nature => Reclamation.ReclNature;

        public string By => Reclamation.ReclReponsePrisEnCharge;

        public DateTime? AnswerDate => Reclamation.ReclDateReponse;

        public string AnswerKind => Reclamation.ReclReponseNature;

        public bool? SatisfCheck => Reclamation.ReclSatisfactionClient;

        public string Satisfaction => Reclamation.ReclSatisfactionCommentaires;

        public string Commentaire => Reclamation.ReclCommentaires;

        /// <summary>
        /// The getter builds a new MvxAsyncCommand on every read, so a view gets a fresh command
        /// object each time it binds.
        /// </summary>
        public IMvxCommand ModifierReclamationCommand =>
            new MvxAsyncCommand(ModifierReclamationAsync);

        /// <summary>
        /// The wrapped record is the navigation parameter. The detail page's save therefore sees
        /// this record's non-empty ReclamationID and takes its update branch.
        /// </summary>
        Task ModifierReclamationAsync() => SafeExecuteAsync(async () =>
        {
            await ApplicationViewModel.Instance.Navigate<LesReclamationsDetailViewModel, Reclamation>(Reclamation);
        });

        public IMvxCommand SupprimerReclamationCommand =>
               new MvxCommand(SupprimerReclamation);

        void SupprimerReclamation() => UserDialogsExtensions.Toast("A implémenter : supprimer ", eToastType.Information);
    }
}
