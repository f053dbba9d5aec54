/*
 * Backs a developer page. It exposes the app data folder path, a lazily built signature upload
 * element, a command that throws a test exception, and a command that moves XML files out of an
 * IsolatedStorage folder under the app data directory. That move creates four fixed subfolders and
 * copies each XML file into the subfolder named after its parent directory. It then moves the
 * original into Corbeille, or deletes it when Corbeille already holds that name. Dev is an empty
 * type used only as the generic argument of the base view model.
 */
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Blocs;
using Jalvoto.Glam.Models.Enums;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
	public class Dev
	{
		public Dev()
		{

		}
	}

	[Navigation("Jalvoto.Glam.Mobile.Forms.Pages.DevView")]
	public class DevViewModel : BaseViewModel<Dev>
	{
		/// <summary>
		/// Built on the first read of SignatureFileUpload and reused after that.
		/// </summary>
		ElementUploadFileViewModel _SignatureFileUpload;

		public DevViewModel()
		{
			var settings = ApplicationViewModel.Instance.Settings;

		}

		/// <summary>
		/// Exposes the platform app data folder, the same root that RecupererIsolatedStorage works
		/// under.
		/// </summary>
		public string AppDataDirectory
		{
			get
			{
				return FileSystem.AppDataDirectory;
			}
		}

		/// <summary>
		/// Each read of this property creates a new command instance.
		/// </summary>
		public IMvxCommand RecuperModeDeconnecterCommand => new MvxCommand(() => RecupererIsolatedStorage());

		public ElementUploadFileViewModel SignatureFileUpload
		{
			get
			{
				if (_SignatureFileUpload == null)
				{
					_SignatureFileUpload = new ElementUploadFileViewModel(
						eTypeDocument.Signature,
						default,
						true,
						"test",
						async (fichier) => await OnUpload()
						);
				}
				return _SignatureFileUpload;
			}
		}
		/// <summary>
		/// Executing it throws an exception carrying a fixed message.
		/// </summary>
		public IMvxCommand TestErreurCommand => new MvxCommand(() => throw new Exception("Test Erreur"));

		private Task OnUpload()
		{
			throw new NotImplementedException();
		}

		private void RecupererIsolatedStorage()
		{
			// Creates the folders before the loop so that copies into them and moves into
			// Corbeille have a target; CreateDirectory does nothing when a folder already exists.
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Meuble"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Contact"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Visite"));
			Directory.CreateDirectory(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille"));

			// Searches every level below IsolatedStorage, newest first, so when two files share a
			// name the newest is copied and older ones find the target already taken.
			var Fichier = new DirectoryInfo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "IsolatedStorage")).GetFiles("*.xml", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).ToList();

			foreach (var FileInfo in Fichier)
			{
				// Keeps only the immediate parent folder name, so a file at
				// IsolatedStorage/a/Visite/x.xml lands in Visite/x.xml.
				var filePath = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, FileInfo.Directory.Name, FileInfo.Name);
				if (!File.Exists(filePath))
				{
					File.Copy(FileInfo.FullName, filePath);
				}

				// The original leaves IsolatedStorage either way: it is moved into Corbeille the
				// first time a name appears and deleted when Corbeille already holds that name.
				if (!File.Exists(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille", FileInfo.Name)))
				{
					FileInfo.MoveTo(Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, "Corbeille", FileInfo.Name));
				}
				else
				{
					FileInfo.Delete();
				}
			}
		}
	}
}
