/*
 * Drives one upload row for a document attached to a parent record: the user picks a local file,
 * sends it to the server, and can then open the stored file or a default template in the system
 * browser. PickFiles stores the chosen FileResult and marks a pending selection. Send reads that
 * file into a FichierDto, posts it to the upload endpoint, clears the selection and records
 * success or failure in ResultatUpload. The display properties FileName, VisualiserIsEnabled and
 * the success and error flags are computed from this shared state, so every step that changes it
 * raises their change notifications by hand.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.DTO;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Mobile.Core.Extension;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using MvvmCross.Commands;
using Serilog;

namespace Jalvoto.Glam.Mobile.Core.ViewModels
{
	public class ElementUploadFileViewModel : BaseViewModel
	{
		/// <summary>
		/// Callback given the server-side file name after a successful upload; may be null.
		/// </summary>
		private Action<string> _action;
		/// <summary>
		/// Name shown when no file is picked; replaced by the server's name after a successful
		/// upload.
		/// </summary>
		private string _fileName;
		private Guid _parentId;
		private FileResult SelectedFile { get; set; }
		private int _ProgressValue;
		private eTypeDocument _typeDocument;
		/// <summary>
		/// Whether a stored file exists to view: set from the constructor's existe flag, and set to
		/// true again at the end of Send.
		/// </summary>
		private bool _VisualiserIsEnabled;
		private bool _IsFileSelected;
		/// <summary>
		/// Null until Send completes, so FichierUploadeErreur and FichierUploadeSucces both start
		/// false; afterwards it is true for a non-null server reply and false otherwise.
		/// </summary>
		private bool? ResultatUpload { get; set; }
		public ElementUploadFileViewModel(eTypeDocument typeDocument, Guid parentId, bool existe, string fileName = null, Action<string> action = null)
		{ 
			_typeDocument = typeDocument;
			_parentId = parentId;   
			_fileName = fileName;
			_action = action;
			this._VisualiserIsEnabled = existe;
		}

		/// <summary>
		/// Filtrage  du type de fichier selon le type de document
		/// </summary>
		/// <param name="typeDocument"></param>
		/// <returns></returns>
		private FilePickerFileType GetFileType(eTypeDocument typeDocument)
		{
			// Ne fonctionne que en mode Windows avec Android environ pour .docx
			if (DeviceInfo.Current.Platform != DevicePlatform.WinUI)
			{
				return null;
			}
			// Image-type documents accept .jpg and .png; every other type falls through to the
			// .docx filter.
			if (typeDocument == eTypeDocument.InformationsCompl || typeDocument == eTypeDocument.Diaporama || typeDocument == eTypeDocument.Album || typeDocument == eTypeDocument.Logo)
			{
				// Only the Windows platform gets an extension filter; on other platforms the
				// picker gets no filter and shows every file.
				return new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
				{
					{ DevicePlatform.WinUI, new[] { ".jpg", ".png" } }
				});
			}
			else
			{
				return new FilePickerFileType(new Dictionary<DevicePlatform, IEnumerable<string>>
				{
					{ DevicePlatform.WinUI, new[] { ".docx" } }
				}); ;
			}
		}

		public IMvxCommand CancelCommand
		{
			get
			{
				// Each read builds a new command instance; the other command properties work the
				// same way.
				return new MvxCommand(Cancel);
			}
		}

		public bool FichierUploadeErreur
		{
			get
			{
				return this.ResultatUpload == false;
			}
		}

		public bool FichierUploadeSucces
		{
			get
			{
				return this.ResultatUpload == true;
			}
		}

		public bool AfficherLienModeleParDefaut
		{
			get
			{
				// Re-evaluated on each read from the document type alone, so the template link
				// shows for the listed types whatever the file state.
				return HasDefaultModel(_typeDocument);
			}
		}

		public string FileName
		{
			get
			{
				// A picked but unsent file takes precedence; once Cancel or Send clears
				// SelectedFile, this falls back to _fileName.
				return this.SelectedFile?.FileName ?? _fileName;
			}
		}

		public string Message
		{
			get
			{
				return "";
			}
		}

		public bool IsFileSelected
		{
			get { return _IsFileSelected; }
			set
			{
				if (_IsFileSelected != value)
				{
					SetProperty(ref _IsFileSelected, value);
				}
			}
		}

		public IMvxCommand PickFilesCommand
		{
			get
			{
				return new MvxAsyncCommand(() =>
					SafeExecuteAsync(async () =>
					{
						await this.PickFiles();           // Appelle la méthode asynchrone PickFiles
					}, "PickFilesCommand"));
			}
		}

		public bool VisualiserIsEnabled
		{
			// Viewing is offered only when a stored file exists and no new pick is pending, so
			// picking a file hides the view link until it is sent or cancelled.
			get { return _VisualiserIsEnabled && IsFileSelected==false; }
			set
			{
				if (_VisualiserIsEnabled != value)
				{
					SetProperty(ref _VisualiserIsEnabled, value);
				}
			}
		}

		public int ProgressValue
		{
			get { return _ProgressValue; }
			set
			{
				if (_ProgressValue != value)
				{
					SetProperty(ref _ProgressValue, value);
				}
			}
		}

		public IMvxCommand SendCommand
		{
			get
			{
				return new MvxAsyncCommand(() =>
					SafeExecuteAsync(async () =>
					{
						await this.Send();           // Appelle la méthode asynchrone Send
					}, "SendCommand"));
			}
		}

		public IMvxCommand VisualiserCommand
		{
			get
			{
				return new MvxAsyncCommand(() =>
					SafeExecuteAsync(async () =>
					{
						await Visualiser(); 
					}, "VisualiserCommand"));
			}
		}

		private void Cancel()
		{
			this.SelectedFile = null;
			this.IsFileSelected = false;
			// FileName, AfficherLienModeleParDefaut and VisualiserIsEnabled are computed, so they
			// need explicit change notifications after SelectedFile and IsFileSelected change.
			this.RaisePropertyChanged(() => this.FileName);
			this.RaisePropertyChanged(() => this.AfficherLienModeleParDefaut);
			this.RaisePropertyChanged(() => this.VisualiserIsEnabled);

		}

		private async Task PickFiles()
		{
			// PickAsync returns null when the user dismisses the picker, which leaves SelectedFile
			// null and the previous name displayed.
			var result = await FilePicker.PickAsync(new PickOptions
			{
				FileTypes = GetFileType(_typeDocument)
			});

			this.SelectedFile = result;

			// Only a real selection sets IsFileSelected; a dismissed picker leaves the flags as
			// they were.
			if( this.SelectedFile != null && this.SelectedFile.FileName !=null)
			{
				this.IsFileSelected = true;
				await this.RaisePropertyChanged(() => this.IsFileSelected);
				await this.RaisePropertyChanged(() => this.AfficherLienModeleParDefaut);
				await this.RaisePropertyChanged(() => this.VisualiserIsEnabled);
			}

			// Raised in both cases because FileName depends on SelectedFile, which was just
			// overwritten.
			await this.RaisePropertyChanged(() => this.FileName);
			
			
		}

		private async Task Send()
		{
			// Without a pick, nothing is sent and the command simply ends.
			if (this.SelectedFile == null)
			{
				return;
			}
			FichierDto fichierDto = new FichierDto
			{
				TypeDocument = _typeDocument,
				NomFichier = this.FileName,
				ParentId = _parentId,
			};

			// The whole file is buffered in memory and sent as a byte array inside the DTO, so the
			// request carries the full file content.
			using (Stream sourceStream = await SelectedFile.OpenReadAsync())
			{
				byte[] data = new byte[] { };
				using (var targetStream = new MemoryStream())
				{
					sourceStream.CopyTo(targetStream);
					data = targetStream.ToArray();  // Convertit le flux mémoire en tableau d'octets
				}
				fichierDto.Data = data;
			}

			// A null reply counts as a failed upload below; exceptions from the client are not
			// caught here and leave Send before any state is reset.
			FichierDto resultFile =
				await ApplicationViewModel.Instance.APIClient.PostAsync<FichierDto, FichierDto>("/api/Fichier/Upload", fichierDto);
			// The selection is cleared whatever the outcome, so the user must pick again to retry.
			this.IsFileSelected = false;
			this.SelectedFile = null;
			this.ResultatUpload = resultFile !=null;
			// On success the server's name replaces _fileName, which FileName now returns because
			// SelectedFile is null.
			if (resultFile != null) _fileName = resultFile.NomFichier;
			// With IsFileSelected already false, VisualiserIsEnabled reads true from here on.
			VisualiserIsEnabled = true;
			await this.RaisePropertyChanged(() => SelectedFile);
			await this.RaisePropertyChanged(() => FichierUploadeSucces);
			await this.RaisePropertyChanged(() => FichierUploadeErreur);
			await this.RaisePropertyChanged(() => VisualiserIsEnabled);
			await this.RaisePropertyChanged(() => FileName);
			this.RaisePropertyChanged(() => AfficherLienModeleParDefaut);


			if (resultFile!=null)
			{
				UserDialogsExtensions.Toast("Le fichier a été uploadé", UserDialogsExtensions.eToastType.Ok);
				// The caller's callback receives the name the server stored, as returned in the
				// reply.
				_action?.Invoke(resultFile.NomFichier);
			}
			else{

				UserDialogsExtensions.Toast("Le fichier n'a pas pu être uploadé", UserDialogsExtensions.eToastType.Warning);
			}
				

		}

		private async Task Visualiser()
		{
			// Opens the stored file through a URL built from the server address, "/api/Fichier"
			// and "{type}/{parentId}"; the boolean result of TryOpenAsync is ignored.
			await Launcher.TryOpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Fichier").UriCombine(_typeDocument.ToString()+"/"+_parentId.ToString()));
		}

		public IMvxCommand VisualiserModeleCommand
		{
			get
			{
				return new MvxAsyncCommand(() =>
					SafeExecuteAsync(async () =>
					{
						await onVisualiserModeleCommand(); 
					}, "VisualiserModeleCommand"));
			}
		}
		private async Task onVisualiserModeleCommand()
		{
			// The template path ends in ModeleParDefaut/{mapped type}/{grid}; for example Synthese
			// gives Resultat/CGA, while Information passes through both mappings unchanged and
			// gives Information/SYNTHESE.
			await Launcher.TryOpenAsync(ApplicationViewModel.Instance.Dns.UriCombine("/api/Document/ModeleParDefaut" + "/" + GetTypeDocument(_typeDocument) + "/" + GetVisiGrille(_typeDocument)));
		}

		/// <summary>
		/// Types that have a default template; any other type returns false and hides the template
		/// link.
		/// </summary>
		bool HasDefaultModel(eTypeDocument typeDocument)
		{
			switch(typeDocument)
			{
				case eTypeDocument.Information:
				case eTypeDocument.CDPA:
				case eTypeDocument.CGA:
				case eTypeDocument.CR:
				case eTypeDocument.Doute:
				case eTypeDocument.Note:
				case eTypeDocument.QuestionnaireAmelioration:
				case eTypeDocument.CroquisSite:
				case eTypeDocument.Radiation:
				case eTypeDocument.Synthese:
				case eTypeDocument.Resultat:
				case eTypeDocument.BDMPage2:
				case eTypeDocument.BDMPage3:
				case eTypeDocument.PlanDeControle:
				case eTypeDocument.Attestation:
				case eTypeDocument.Courrier:
					return true;

				default:
					return false;
			}

		}
		/// <summary>
		/// Maps a document type to the type whose template is served: Synthese uses Resultat, CGA
		/// uses CR, CDPA uses Note and AnnexeVisite uses Annexe; every other type, including the
		/// three listed explicitly, maps to itself.
		/// </summary>
		eTypeDocument GetTypeDocument(eTypeDocument typeDocument)
		{
			switch (typeDocument)
			{
				case eTypeDocument.BDMPage2:
					return eTypeDocument.BDMPage2;
				case eTypeDocument.BDMPage3:
					return eTypeDocument.BDMPage3;
				case eTypeDocument.PlanDeControle:
					return eTypeDocument.PlanDeControle;
				case eTypeDocument.Synthese:
					return eTypeDocument.Resultat;
				case eTypeDocument.CGA:
					return eTypeDocument.CR;
				case eTypeDocument.CDPA:
					return eTypeDocument.Note;
				case eTypeDocument.AnnexeVisite:
					return eTypeDocument.Annexe;
				default:
					return typeDocument;
			}
		}
		
		/// <summary>
		/// Chooses the grid segment of the template path: CGA for CGA, CDPA and Synthese, and
		/// SYNTHESE for every other type.
		/// </summary>
		eGrilleVisite GetVisiGrille(eTypeDocument typeDocument)
		{
			switch (typeDocument)
			{
				case eTypeDocument.CGA:					
				case eTypeDocument.CDPA:
				case eTypeDocument.Synthese:
					return eGrilleVisite.CGA;
				default:
					return eGrilleVisite.SYNTHESE;
			}
		}
	}
}
