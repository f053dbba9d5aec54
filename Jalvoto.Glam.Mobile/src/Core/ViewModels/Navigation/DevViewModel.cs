/*
 * Supports a developer screen. It exposes the app-data path, a sample signature upload element and
 * a command that throws on purpose. It also has a command that moves XML files out of an
 * IsolatedStorage folder into per-type folders under the app-data directory.
 */
using Jalvoto.Glam.Models.Enums;
using MvvmCross.Commands;
using System;
using Jalvoto.Glam.Mobile.Core.Attributes;
using Jalvoto.Glam.Mobile.Core.ViewModels.Base;
using Jalvoto.Glam.Models.DTO;
using Microsoft.Maui.Storage;
using System.Threading.Tasks;
using MvvmCross;
using System.IO;
using System.Linq;

namespace Jalvoto.Glam.Mobile.Core.ViewModels.Navigation
{
    /// <summary>
    /// Has no members; it is the type argument given to BaseViewModel below.
    /// </summary>
    public class Dev
    {

    }

    [Navigation("Jalvoto.Glam.Mobile.Forms.Pages.DevView")]
    public partial class DevViewModel : BaseViewModel<Dev>
    {
        public DevViewModel()
        {
            var ok = ApplicationViewModel.Instance.Settings;
        }

        /// <summary>
        /// Read from MAUI FileSystem on each get, so it shows the folder that the migration below
        /// writes into.
        /// </summary>
        public string AppDataDirectory { get => FileSystem.AppDataDirectory; }

        /// <summary>
        /// A new command is built on each property read, and its work is wrapped in
        /// SafeExecuteAsync with the command name passed alongside.
        /// </summary>
        public IMvxCommand RecuperModeDeconnecterCommand => new MvxAsyncCommand(async () => await SafeExecuteAsync(async () =>
        {
            await RecupererIsolatedStorage();
        },nameof(RecuperModeDeconnecterCommand)));

        ElementUploadFileViewModel _SignatureFileUpload;

        /// <summary>
        /// Built on the first read with a Signature document type, an empty Guid and the text
        /// "test"; later reads return that same instance.
        /// </summary>
        public ElementUploadFileViewModel SignatureFileUpload
        {
            get
            {
                if (_SignatureFileUpload == null)
                    _SignatureFileUpload = new ElementUploadFileViewModel(eTypeDocument.Signature, Guid.Empty, true, "test", async (fichier) => await OnUpload());
                return _SignatureFileUpload;
            }
        }

        private Task OnUpload()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws inside a plain MvxCommand, outside SafeExecuteAsync, unlike the other command
        /// here.
        /// </summary>
        public IMvxCommand TestErreurCommand => new MvxCommand(() =>
        {
            throw new Exception("Test Erreur");
        });

        /// <summary>
        /// Creates the four target folders, then walks every .xml under IsolatedStorage, newest
        /// first. Each file is copied into the app-data folder that has the same name as its own
        /// parent folder, unless a file is already there. The original is then moved to Corbeille,
        /// or deleted when Corbeille already holds that name. Example:
        /// IsolatedStorage/x/Visite/a.xml is copied to Visite/a.xml, and the original ends up in
        /// Corbeille/a.xml.
        /// </summary>
        private async Task RecupererIsolatedStorage()
        {
            // Creation des dossiers
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Meuble"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Contact"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Visite"));
            Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, "Corbeille"));



            // recup des fichiers
            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(FileSystem.AppDataDirectory, "IsolatedStorage"));
            // Because files are taken newest first, when two files share a parent folder name and
            // a file name, the newest is copied and the older ones find the target already
            // present.
            foreach (var fi in dirInfo.GetFiles("*.xml", SearchOption.AllDirectories).OrderByDescending(x => x.CreationTime).ToList())
            {
                var xmlFilePath = Path.Combine(FileSystem.AppDataDirectory, fi.Directory.Name, fi.Name);
                if (!File.Exists(xmlFilePath))
                    File.Copy(fi.FullName, xmlFilePath);

                if (!File.Exists(Path.Combine(FileSystem.AppDataDirectory, "Corbeille", fi.Name)))
                    fi.MoveTo(Path.Combine(FileSystem.AppDataDirectory, "Corbeille", fi.Name));
                else
                    fi.Delete();
            }
        }

    }
}
