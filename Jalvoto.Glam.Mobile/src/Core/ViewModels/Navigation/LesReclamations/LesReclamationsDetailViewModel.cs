/*
 * Edits one complaint held in Business through bindable properties. Each setter writes straight to
 * the record and raises a change notification only when the value actually differs. IsProp and
 * IsClient are two views of the single ReclType field, so setting either one rewrites the type the
 * other reads. SaveReclamation picks create or update from the record's ID. Two flags act as tabs
 * and are switched by the two selection commands, and Initialize opens the page on the information
 * tab.
 */
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Implementations;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using MvvmCross.Commands;
using System;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation.LesReclamations
{
    [Navigation("Jalvoto.Glam.Mobile.Forms.Navigation.LesReclamations.LesReclamationsDetailView")]
    public class LesReclamationsDetailViewModel : BaseViewModel<Jalvoto.Glam.Models.Reclamation>
    {
        #region Init
        public async override Task Initialize()
        {
            await base.Initialize();
            // Runs after the base initialization so the tab state is set once the view model is
            // ready; IsSignSelected keeps its default false.
            IsInformationsSelected = true;
        }

        #endregion

        #region Methods
        /// <summary>
        /// An ID equal to Guid.Empty means the record has not been stored yet. A record built by
        /// the list's add command and never saved takes the create branch; a record opened from a
        /// list row takes the update branch.
        /// </summary>
        public async Task SaveReclamation()
        {
            if(Business.ReclamationID == Guid.Empty)
            {
                // Business is replaced by the object the create call returns. If that object
                // carries the new ID, a second save goes to ApiUpdate instead of creating the
                // record again.
                Business = await new ApiServiceImpl<Jalvoto.Glam.Models.Reclamation>().ApiCreate(Business);
            }
            else
            {
                // The update call's result is not kept, so Business stays the same instance after
                // an update.
                await new ApiServiceImpl<Jalvoto.Glam.Models.Reclamation>().ApiUpdate(Business);
            }
        }
        #endregion
        #region PRIVE

        /// <summary>
        /// These fields are worked out again from the complaint type on every getter call; the
        /// setters write the type, so the choice is kept and saved.
        /// </summary>
        bool _IsProp = new bool();
        bool _IsClient = new bool();
        #endregion

        #region PUBLIC
        //Noms/Prenoms/SI 
        public string Noms
        {
            get { return Business.ReclNomClient; }
            set
            {
                if (Business.ReclNomClient != value)
                {
                    Business.ReclNomClient = value;
                    RaisePropertyChanged(() => Noms);
                }
            }
        }

        //Propriétaire ou Client
        public bool IsProp
        {
            // Derived from the complaint type. The client type gives false here and true in
            // IsClient. Every other type, including none, gives the reverse.
            get
            {
                if(Business.ReclType == eReclamationType.Client)
                {
                    _IsProp = false;
                }
                else
                {
                    _IsProp = true;
                }
                return _IsProp; 
            }

            set
            {
                // Compares against the value last stored in the backing field, which the getter
                // refreshes from ReclType on each read.
                if (_IsProp != value)
                {
                    _IsProp = value;
                    // True writes ProprietaireMandataire and false writes Client. Setting IsProp
                    // to false and then reading IsClient gives true.
                    Business.ReclType = value ? eReclamationType.ProprietaireMandataire : eReclamationType.Client;
                    RaisePropertyChanged(() => IsProp);
                }
            }
        }

        //Propriétaire ou Client
        public bool IsClient
        {
            // Mirror of IsProp: true only when ReclType is Client, so a null type reads as false
            // here and as true in IsProp.
            get
            {
                if (Business.ReclType == eReclamationType.Client)
                {
                    _IsClient = true;
                }
                else
                {
                    _IsClient = false; ;
                }
                return _IsClient;
            }

            set
            {
                if (_IsClient != value)
                {
                    _IsClient = value;
                    // The reverse mapping of IsProp's setter. True writes Client and false writes
                    // ProprietaireMandataire.
                    Business.ReclType = value ? eReclamationType.Client : eReclamationType.ProprietaireMandataire;
                    RaisePropertyChanged(() => IsClient);
                }
            }
        }

        //Nature de la réclamation 
        public string Nature
        {
            get { return Business.ReclNature; }
            set
            {
                if (Business.ReclNature != value)
                {
                    Business.ReclNature = value;
                    RaisePropertyChanged(() => Nature);
                }
            }
        }

        //Nature de la réponse apportée 
        public string NatureReponse
        {
            get { return Business.ReclReponseNature; }
            set
            {
                if (Business.ReclReponseNature != value)
                {
                    Business.ReclReponseNature = value;
                    RaisePropertyChanged(() => NatureReponse);
                }
            }
        }

        //Réclamant satisfait de la prise en charge 
        public bool? IsSatisf
        {
            get { return Business.ReclSatisfactionClient; }
            set
            {
                // Nullable comparison: null, true and false are three distinct values, so moving
                // from null to false counts as a change and raises the notification.
                if (Business.ReclSatisfactionClient != value)
                {
                    Business.ReclSatisfactionClient = value;
                    RaisePropertyChanged(() => IsSatisf);
                }
            }
        }

        //Réclamant satisfait de la prise en charge 
        public string Satisfaction
        {
            get { return Business.ReclSatisfactionCommentaires; }
            set
            {
                if (Business.ReclSatisfactionCommentaires != value)
                {
                    Business.ReclSatisfactionCommentaires = value;
                    RaisePropertyChanged(() => Satisfaction);
                }
            }
        }


        //Commentaires/Informations 
        public string Commentaire
        {
            get { return Business.ReclCommentaires; }
            set
            {
                if (Business.ReclCommentaires != value)
                {
                    Business.ReclCommentaires = value;
                    RaisePropertyChanged(() => Commentaire);
                }
            }
        }
        #region Status
        #region IsInformationsSelected
        bool _IsInformationsSelected;
        public bool IsInformationsSelected
        {
            get { return _IsInformationsSelected; }
            set
            {
                if (_IsInformationsSelected != value)
                {
                    SetProperty(ref _IsInformationsSelected, value);
                }
            }
        }
        #endregion

        #region IsSignSelected
        bool _IsSignSelected;
        public bool IsSignSelected
        {
            get { return _IsSignSelected; }
            set
            {
                if (_IsSignSelected != value)
                {
                    SetProperty(ref _IsSignSelected, value);
                }
            }
        }
        #endregion
        #endregion
        #endregion

        #region Commandes

        #region Informations
        public IMvxCommand SelectInformationsCommand =>
        new MvxCommand(SelectInformations);

        /// <summary>
        /// The sign flag is cleared before the information flag is set, so the two tab flags are
        /// never true together at any point.
        /// </summary>
        private void SelectInformations()
        {
            IsSignSelected = false;
            IsInformationsSelected = true;
        }
        #endregion

        #region Sign
        public IMvxCommand SelectSignCommand =>
        new MvxCommand(SelectSign);

        /// <summary>
        /// Same order rule as SelectInformations: the information flag is cleared first, then the
        /// sign flag is set.
        /// </summary>
        private void SelectSign()
        {
            IsInformationsSelected = false;
            IsSignSelected = true;
        }
        #endregion
        #endregion



    }
}
