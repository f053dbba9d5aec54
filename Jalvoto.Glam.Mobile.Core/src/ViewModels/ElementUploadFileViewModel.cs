/*
 * Drives one upload widget. The user picks a file of the allowed kind, can cancel it or send it to
 * the server, can open the stored copy, and can open a default template for some document types.
 * PickFiles stores the chosen FileResult in SelectedFile and sets IsFileSelected. That flag hides
 * the Visualiser button and FileName reads its text from SelectedFile. Send reads the whole file
 * into a FichierDto and posts it. It then clears the selection, records the outcome in
 * ResultatUpload, re-enables Visualiser and reports the server's file name through the optional
 * callback. Several displayed properties are computed, so each state change raises their
 * notifications by hand.
 */
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
    /// <summary>
    /// Holds the state of a single upload slot, identified by the document type and the parent id
    /// passed to the constructor.
    /// </summary>
    public class ElementUploadFileViewModel : Base.BaseViewModel
    {
        /// <summary>
        /// Action à exécuter lorsque qu'un document est uploadé
        /// </summary>
        private Action<string> _action;
        /// <summary>
        /// Nom du fichier (partie visuelle du widget
        /// </summary>
        private string _fileName;
        /// <summary>
        /// id de l'objet passant (GlobalId
        /// </summary>
        private Guid _parentId;
        /// <summary>
        /// valeur pour la progressBar
        /// </summary>
        private int _ProgressValue;

        /// <summary>
        /// Type de document à upload
        /// </summary>
        private eTypeDocument _typeDocument;
        /// <summary>
        /// Indicateur d'activation du bouton visualiser
        /// </summary>
        private bool _VisualiserIsEnabled;

        /// <summary>
        /// True from a successful pick until Cancel or Send clears it; while true,
        /// VisualiserIsEnabled reads false whatever its backing field holds.
        /// </summary>
        private bool _IsFileSelected;

        /// <summary>
        /// existe seeds the Visualiser button, so a slot whose document is already stored can be
        /// opened before any upload; action is invoked only after a successful Send.
        /// </summary>
        public ElementUploadFileViewModel(eTypeDocument typeDocument, Guid parentId, bool existe, string fileName = null, Action<string> action = null)
        {
            _typeDocument = typeDocument;
            _parentId = parentId;
            _fileName = fileName;
            _action = action;
            this._VisualiserIsEnabled = existe;
        }

        /// <summary>
        /// Retour le filtre de type de fichier a afficher
        /// </summary>
        /// <param name="typeDocument"></param>
        /// <returns></returns>
        private FilePickerFileType GetFileType(eTypeDocument typeDocument)
        {
            // Filters are declared for UWP, Android and iOS; other platforms get no extension
            // list from this method.
            switch (typeDocument)
            {
                // The four image types accept only JPEG and PNG, given per platform as an
                // extension, a MIME type or a uniform type identifier.
                case eTypeDocument.Logo:
                case eTypeDocument.PhotoFR:
                case eTypeDocument.PhotoUK:
                case eTypeDocument.PhotoXX:
                    return new FilePickerFileType(
                        new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            { DevicePlatform.UWP, new[] { ".jpg", ".png"  } },
                            { DevicePlatform.Android, new[] { "image/jpeg", "image/png" } },
                            { DevicePlatform.iOS, new[] { "public.jpeg", "public.png" } }
                        });
                // Every other type, including the PDF-named grid types, is limited to Word .docx
                // files.
                default:
                    return new FilePickerFileType(
                        new Dictionary<DevicePlatform, IEnumerable<string>>
                        {
                            { DevicePlatform.UWP, new[] { ".docx" } },
                            { DevicePlatform.Android, new[] { "application/vnd.openxmlformats-officedocument.wordprocessingml.document" } },
                            { DevicePlatform.iOS, new[] { "org.openxmlformats.wordprocessingml.document" } }
                        });
            }
        }

        /// <summary>
        /// Bouton annuler
        /// </summary>
        public IMvxCommand CancelCommand
        {
            get
            {
                // Each read of a command property builds a new MvxCommand instance.
                return new MvxCommand(Cancel);
            }
        }

        /// <summary>
        /// Widget visible si le fichier a été uploadé en erreur
        /// </summary>
        public bool FichierUploadeErreur
        {
            get
            {
                // ResultatUpload is null until the first Send, so this and FichierUploadeSucces
                // are both false before any upload.
                return ResultatUpload == false;
            }
        }

        /// <summary>
        /// Widget visible si le fichier a été uplodé avec succès
        /// </summary>
        public bool FichierUploadeSucces
        {
            get
            {
                return this.ResultatUpload == true;
            }
        }

        /// <summary>
        /// indique si on affiche le bouton permettant de voir le modèle par défaut
        /// </summary>
        public bool AfficherLienModeleParDefaut
        {
            get
            {
                // Computed from the fixed document type, so it only changes when a notification is
                // raised for it.
                return HasDefaultModel(_typeDocument);
            }
        }

        /// <summary>
        /// nom du fichier selectionné
        /// </summary>
        public string FileName
        {
            get
            {
                // Null when nothing is selected, which is also the state right after Cancel or
                // Send.
                return this.SelectedFile?.FileName;
            }
        }

        public string Message
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Fichier selectionné
        /// </summary>
        public bool IsFileSelected
        {
            get
            {
                return _IsFileSelected;
            }
            set
            {
                // Comparing first skips SetProperty when the value is unchanged; SetProperty
                // raises the IsFileSelected notification.
                if (this._IsFileSelected != value)
                {
                    SetProperty(ref _IsFileSelected, value);
                }
            }
        }

        /// <summary>
        /// PickFiles
        /// </summary>
        public IMvxCommand PickFilesCommand
        {
            get
            {
                // The command wraps an async lambda, so exceptions from the picker surface in that
                // lambda, not at the caller.
                return new MvxCommand(async () => await PickFiles());
            }
        }

        /// <summary>
        /// Affichage du bouton Visualiser
        /// </summary>
        public bool VisualiserIsEnabled
        {
            get
            {
                // Computed from two fields, so callers must raise its notification after either
                // IsFileSelected or the backing field changes.
                return _VisualiserIsEnabled && !IsFileSelected;
            }
            set
            {
                // Compares the backing field, not the computed getter result, so setting true
                // while a file is selected stores true but still reads false.
                if (this._VisualiserIsEnabled != value)
                {
                    SetProperty(ref _VisualiserIsEnabled, value);
                }
            }
        }

        /// <summary>
        /// Valeur progressBar
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return _ProgressValue;
            }
            set
            {
                if (this._ProgressValue != value)
                {
                    SetProperty(ref _ProgressValue, value);
                }
            }
        }

        /// <summary>
        /// Envoyer le fichier
        /// </summary>
        public IMvxCommand SendCommand
        {
            get
            {
                return new MvxCommand(async () => await Send());
            }
        }

        /// <summary>
        /// Visualiser un fichier
        /// </summary>
        public IMvxCommand VisualiserCommand
        {
            get
            {
                return new MvxCommand(async () => await Visualiser());
            }
        }

        /// <summary>
        /// Résultat de l'upload
        /// </summary>
        private bool? ResultatUpload { get; set; }

        /// <summary>
        /// fichier sélectionné
        /// </summary>
        private FileResult SelectedFile { get; set; }

        /// <summary>
        /// Annuler
        /// </summary>
        private void Cancel()
        {
            // Drops the selection; the button state and file name are computed, so their
            // notifications are raised explicitly afterwards.
            SelectedFile = null;
            this.IsFileSelected = false;
            this.RaisePropertyChanged(() => FileName);
            this.RaisePropertyChanged(() => AfficherLienModeleParDefaut);
            this.RaisePropertyChanged(() => VisualiserIsEnabled);
        }

        /// <summary>
        /// pick files
        /// </summary>
        /// <returns></returns>
        private async Task PickFiles()
        {
            // The picker returns null when the user dismisses it, and that null replaces any
            // earlier selection.
            var result = await FilePicker.PickAsync(new PickOptions { FileTypes = GetFileType(_typeDocument) });
            this.SelectedFile = result;
            // IsFileSelected is only set when a file with a name came back; a dismissed picker
            // leaves the flag as it was.
            if (this.SelectedFile != null && this.SelectedFile.FileName != null)
            {
                this.IsFileSelected = true;
                await RaisePropertyChanged(() => this.IsFileSelected);
                await RaisePropertyChanged(() => this.AfficherLienModeleParDefaut);
                await RaisePropertyChanged(() => this.VisualiserIsEnabled);
            }
            // Raised in every case so the displayed name follows SelectedFile, including when the
            // picker returned null.
            await RaisePropertyChanged(() => this.FileName);
        }

        /// <summary>
        /// Envoyer le fichier
        /// </summary>
        /// <returns></returns>
        private async Task Send()
        {
            // Without a selection there is nothing to read, and no state or notification changes.
            if (SelectedFile == null)
                return;
            // The DTO is built while SelectedFile is still set, because FileName reads from it and
            // is null once the selection is cleared below.
            var file = new FichierDto()
            {
                TypeDocument = _typeDocument,
                NomFichier = FileName,
                ParentId = _parentId
            };
            // The whole file is copied into a byte array in memory before posting, so the request
            // body holds the complete content.
            using (var stream = await SelectedFile.OpenReadAsync())
            {
                var data = new byte[0];
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    data = memory.ToArray();
                }
                file.Data = data;
            }
            // A null result is treated as a failed upload and drives the warning branch below.
            var resultFile = await ApplicationViewModel.Instance.APIClient.PostAsync<FichierDto, FichierDto>("/api/Fichier/Upload", file);
            //Réinitialise les infos de l'upload
            this.IsFileSelected = false;
            this.SelectedFile = null;
            // True for success, false for failure; this is what moves both result widgets out of
            // their initial hidden state.
            this.ResultatUpload = (resultFile != null);
            // Set after IsFileSelected is cleared, so the computed VisualiserIsEnabled reads true
            // once notified.
            this.VisualiserIsEnabled = true;
            await RaisePropertyChanged(() => this.SelectedFile);
            await RaisePropertyChanged(() => this.FichierUploadeSucces);
            await RaisePropertyChanged(() => this.FichierUploadeErreur);
            await RaisePropertyChanged(() => this.VisualiserIsEnabled);
            await RaisePropertyChanged(() => this.FileName);
            this.RaisePropertyChanged(() => AfficherLienModeleParDefaut);

            // Only a successful upload runs the callback, and it passes the file name returned by
            // the server rather than the picked name.
            if (resultFile != null)
            {
                UserDialogsExtensions.Toast("Le fichier a été uploadé", UserDialogsExtensions.eToastType.Ok);
                _action?.Invoke(resultFile.NomFichier);
            }
            else
            {
                UserDialogsExtensions.Toast("Le fichier n'a pas pu être uploadé", UserDialogsExtensions.eToastType.Warning);
            }
        }

        /// <summary>
        /// Visualiser le fichier
        /// </summary>
        /// <returns></returns>
        private async Task Visualiser()
        {
            // The URL is built from the server address, then /api/Fichier, then the document
            // type's enum name and the parent id, and opened outside the app.
            await Launcher.TryOpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Fichier").UriCombine($"{_typeDocument}/{_parentId}"));
        }

        /// <summary>
        /// visuales un modele par défaut
        /// </summary>
        public IMvxCommand VisualiserModeleCommand
        {
            get
            {
                return new MvxCommand(async () => await onVisualiserModeleCommand());
            }
        }

        /// <summary>
        /// Gère l'action au clic sur le bouton visulaiser modèle
        /// </summary>
        /// <returns></returns>
        private async Task onVisualiserModeleCommand()
        {
            // Path segments are the mapped document type and the grid value. Tracing Visite_PDFFR
            // gives ModeleParDefaut/Visite_PDFXX/GrilleVisite, and CGA_FR gives
            // ModeleParDefaut/CGA_FR/NoGrille.
            await Launcher.TryOpenAsync(ApplicationViewModel.Instance.Dns.UriCombine(
                    $"{"/api/Document/ModeleParDefaut"}" +
                    $"/{GetTypeDocument(_typeDocument)}" +
                    $"/{GetVisiGrille(_typeDocument)}"
                ));
        }

        /// <summary>
        /// indique sii un document est par défaut
        /// </summary>
        /// <param name="typeDocument"></param>
        /// <returns></returns>
        private bool HasDefaultModel(eTypeDocument typeDocument)
        {
            // Decides whether the default-template link is shown. The command itself does not
            // check this list.
            switch (typeDocument)
            {
                case eTypeDocument.GrilleConsentimentPDFFR:
                case eTypeDocument.GrilleConsentimentPDFUK:
                case eTypeDocument.GrillePositionnementECG_PDFFR:
                case eTypeDocument.GrillePositionnementECG_PDFUK:
                case eTypeDocument.GrilleTestGlycemie_PDFFR:
                case eTypeDocument.GrilleTestGlycemie_PDFUK:
                case eTypeDocument.LegalViseFR:
                case eTypeDocument.LegalViseUK:
                case eTypeDocument.LegalViseXX:
                case eTypeDocument.GrilleConsentiment:
                case eTypeDocument.GrilleConsentimentBis:
                case eTypeDocument.Visite_PDFFR:
                case eTypeDocument.Visite_PDFUK:
                case eTypeDocument.Visite_PDFXX:
                case eTypeDocument.CGA_FR:
                case eTypeDocument.CGA_UK:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Obtient le type de document
        /// </summary>
        /// <param name="typeDocument"></param>
        /// <returns></returns>
        private eTypeDocument GetTypeDocument(eTypeDocument typeDocument)
        {
            // Maps a type to the one whose template is requested. Types not listed here map to
            // themselves.
            switch (typeDocument)
            {
                case eTypeDocument.LegalViseFR:
                    return eTypeDocument.LegalViseFR;
                case eTypeDocument.LegalViseUK:
                    return eTypeDocument.LegalViseUK;
                case eTypeDocument.LegalViseXX:
                    return eTypeDocument.LegalViseXX;
                case eTypeDocument.Visite_PDFFR:
                    // The French visit PDF is served from the Visite_PDFXX template.
                    return eTypeDocument.Visite_PDFXX;
                case eTypeDocument.GrilleConsentiment:
                    // GrilleConsentiment requests the French consent PDF template, and
                    // GrilleConsentimentBis the French ECG positioning one.
                    return eTypeDocument.GrilleConsentimentPDFFR;
                case eTypeDocument.GrilleConsentimentBis:
                    return eTypeDocument.GrillePositionnementECG_PDFFR;
                case eTypeDocument.GrilleTestGlycemie_PDFXX:
                    // This case maps GrilleTestGlycemie_PDFXX, a type absent from HasDefaultModel,
                    // to GrillePositionnementECG_PDFXX.
                    return eTypeDocument.GrillePositionnementECG_PDFXX;
                default:
                    return typeDocument;
            }
        }

        /// <summary>
        /// obtient l'identifiant de la grille pour la 
        /// </summary>
        /// <param name="typeDocument"></param>
        /// <returns></returns>
        private eGrilleVisite GetVisiGrille(eTypeDocument typeDocument)
        {
            // Only these three types ask for the visit grid. Everything else, including the types
            // remapped above, sends NoGrille.
            switch (typeDocument)
            {
                case eTypeDocument.GrilleConsentiment:
                case eTypeDocument.GrilleConsentimentBis:
                case eTypeDocument.Visite_PDFFR:
                    return eGrilleVisite.GrilleVisite;

                default:
                    return eGrilleVisite.NoGrille;
            }
        }
    }
}
