/*
 * Represents one row of the country list and wraps a Thesaurus entry. The label and code are
 * read-only. Visible writes straight into the wrapped Thesaurus and marks the row as changed. The
 * save command sends that same Thesaurus object through an ApiThesaurus manager and clears the
 * changed flag afterwards.
 */
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using System;
using Jalvoto.Glam.Mobile.Core.Services.Manager.Implementations;
using Jalvoto.Glam.Mobile.Core.Services.Manager;
using Jalvoto.Glam.Mobile.Core.Extension;
using System.Threading.Tasks;
using MvvmCross.Commands;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.Admin.LesProduitsBoutique
{
    public class ElementListePaysViewModel : BaseViewModel
    {
        #region Constructeur
        /// <summary>
        /// The parent is kept but not read anywhere in the code shown. Each row creates its own
        /// ApiThesaurus instance.
        /// </summary>
        public ElementListePaysViewModel(LesPaysViewModel parent, Thesaurus thesaurus)
        {
            Parent = parent;
            Thesaurus = thesaurus;
            ThesaurusManager = new ApiThesaurus();
        }
        #endregion

        #region Variables
        private IThesaurusManager ThesaurusManager;
        private LesPaysViewModel Parent;
        private Thesaurus Thesaurus;
        private bool _HasChanged;

        public string Libelle { get { return Thesaurus.ThesLibelle; } }

        public string Code { get { return Thesaurus.ThesCode; } }

        /// <summary>
        /// A null ThesVisible reads as false.
        /// </summary>
        public bool Visible { get { return Thesaurus.ThesVisible ?? false; } 
            set
            {
                // The comparison is made against the nullable value. If ThesVisible is null and
                // false is assigned, null differs from false, so the field becomes false and the
                // row is marked as changed even though the getter already showed false.
                if (Thesaurus.ThesVisible != value)
                {
                    Thesaurus.ThesVisible = value;
                    HasChanged = true;
                    RaisePropertyChanged(() => Visible);
                }
            }
        }



        /// <summary>
        /// There is no equality check, so every assignment raises a notification, including false
        /// over false.
        /// </summary>
        public bool HasChanged {
            get
            {
                return _HasChanged;
            }
            set
            {
                _HasChanged = value;
                RaisePropertyChanged(() => HasChanged);
            }
        }
        #endregion


        #region Méthodes

        private async Task SaveThesaurus()
        {
            UserDialogsExtensions.ShowLoading("Enregistrement");
            await ThesaurusManager.Enregistrer(Thesaurus);
            await UserDialogsExtensions.EndingLoading();
        }


        #endregion

        #region Commandes

        public IMvxCommand EnregistrerThesaurusCommand
        {
            get
            {
                return new MvxAsyncCommand(() => SafeExecuteAsync(async () => await ModifierThesaurus(), "EnregistrerThesaurusCommand"));
            }
        }
        /// <summary>
        /// HasChanged is cleared only after the save completes. If Enregistrer throws, the next
        /// line is not reached and the row stays marked as changed.
        /// </summary>
        private async Task ModifierThesaurus()
        {
            await SaveThesaurus();
            HasChanged = false;

        }
        #endregion

    }
}
