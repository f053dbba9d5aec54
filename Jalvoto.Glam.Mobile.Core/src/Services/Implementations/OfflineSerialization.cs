/*
 * Keeps view-model objects offline as XML files, one folder per table, and makes every file call
 * through the store helper, which resolves relative paths against the app data directory.
 * GetNomFichier builds each name from TableName, an optional Prefix and the hyphen-free id, with a
 * Windows XP variant without the prefix. Writes call OnSerializing then Serialize and set
 * ExisteOffline. Reads either return a new object or copy its values into a given one. Deleting
 * first copies the file into a Corbeille folder that mirrors the table folders, which the trash
 * listing reads back.
 */
using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.Models.Exceptions;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using MvvmCross.Logging;
using Omu.ValueInjecter;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public static class OfflineSerialization
    {
        /// <summary>
        /// Joins the hand-built relative paths, such as Table/file.xml.
        /// </summary>
        private const char SEPARATOR = '/';

        private const string PATH_CORBEILLE = "Corbeille";

        /// <summary>
        /// The name is resolved in read mode, so on Windows XP the unprefixed file is tried first;
        /// vmStorage is attached as the info's Business object.
        /// </summary>
        public static InfoFichierViewModel GetFileInfo<T>(eTypeFichier typeFichier, Guid id, ISerializableObject vmStorage) where T : class,ISerializableObject, new()
        {
            var filename = GetNomFichier(id, vmStorage, true);
            var fileinfo = GetFileInfo(typeFichier, filename);
            fileinfo.Business = vmStorage;
            return fileinfo;
        }

        public static List<InfoFichierViewModel> GetFilesInTrash()
        {
            var listInfo = new List<InfoFichierViewModel>();
            if (store.DirectoryExists(PATH_CORBEILLE))
            {
                var trash = PATH_CORBEILLE + SEPARATOR;
                var tables = store.GetDirectoryNames(trash);
                foreach (var table in tables)
                {
                    var path = trash + Path.GetFileName(table) + SEPARATOR;
                    var filenames = store.GetFileNames(path);
                    foreach (var filename in filenames)
                    {
                        listInfo.Add(GetFileInfo(eTypeFichier.ArticleCollecte, path + Path.GetFileName(filename)));
                    }
                }
            }
            return listInfo;
        }

        public static List<InfoFichierViewModel> GetLogFiles()
        {
            var listInfo = new List<InfoFichierViewModel>();
            // These paths are absolute, and Path.Combine inside store keeps a rooted second part
            // as is, so they still resolve.
            var filenames = Directory.GetFiles(FileSystem.AppDataDirectory, "*.log");
            foreach (var filename in filenames)
            {
                listInfo.Add(GetFileInfo(eTypeFichier.ArticleCollecte, filename));
            }
            return listInfo;
        }
        private static InfoFichierViewModel GetFileInfo(eTypeFichier typeFichier, string path)
        {
            // Opening the file first makes a missing path throw here, where File.GetLastWriteTime
            // alone would return a placeholder time for an absent file.
            using (store.OpenFile(path))
            {
                var dateMAJ = store.GetLastWriteTime(path);
                return new InfoFichierViewModel(path, null) { Type = typeFichier, DateMAJ = dateMAJ };
            }
        }

        public static void DeleteFile(Guid id, ISerializableObject vmStorageObjet)
        {
            // The name is resolved in write mode. The file is copied to the trash before deletion,
            // and ExisteOffline is cleared even when no file existed.
            var filename = GetNomFichier(id, vmStorageObjet, false);
            if (store.FileExists(filename))
            {
                CopyToTrash(filename);
                store.DeleteFile(filename);
            }
            vmStorageObjet.ExisteOffline = false;
        }

        public static bool FileExists(string nomFichier)
        {

            return store.FileExists(nomFichier);
        }

        public static StreamWriter CreateFile(string path)
        {
            // The directory is everything before the last separator, so Visite/AB-123.xml gives
            // Visite. A name with no separator gives an empty string, which resolves to the app
            // data directory itself.
            var array = path.Split(SEPARATOR);
            var directory = string.Join(SEPARATOR.ToString(), array.Take(array.Length - 1).ToArray());
            if (!store.DirectoryExists(directory))
                store.CreateDirectory(directory);

            return store.CreateFile(path);
        }

        public static void Serialize<T>(Guid id, T vmStorage) where T : class,ISerializableObject, new()
        {
            // OnSerializing runs before the XML is produced, and ExisteOffline is set only after
            // the write returns, so a failed write leaves the flag unchanged.
            using (var stream = CreateFile(GetNomFichier(id, vmStorage)))
            {
                vmStorage.OnSerializing();
                var xml = vmStorage.Serialize();
                stream.Write(xml);
                vmStorage.ExisteOffline = true;
            }
        }

        public static void Serialize<T>(string nomFichier, T vmStorage) where T : class, ISerializableObject, new()
        {
            // The given name is used as is, with no prefix or Windows XP handling;
            // store.CreateFile still creates a missing folder.
            using (var stream = store.CreateFile(nomFichier))
            {
                vmStorage.OnSerializing();
                var xml = vmStorage.Serialize();
                stream.Write(xml);
                vmStorage.ExisteOffline = true;
            }
        }

        /// <summary>
        /// The loaded object's properties are copied into vmStorage; a missing file is reported
        /// through the exception.
        /// </summary>
        public static void Deserialize<T>(Guid id, T vmStorage) where T : class, ISerializableObject, new()
        {
            // Read mode: on Windows XP the unprefixed file is tried first, falling back to the
            // prefixed name when it is absent.
            var nomFichier = GetNomFichier(id, vmStorage, true);
            vmStorage.InjectFrom(Deserialize<T>(nomFichier));
        }

        public static T Deserialize<T>(string nomFichier) where T : class, ISerializableObject, new()
        {
            if (!store.FileExists(nomFichier))
                throw new FileNotFoundException(nomFichier);

            using (var stream = store.OpenFile(nomFichier))
            {
                var retour = (stream.ReadToEnd()).Deserialize<T>();
                // Anything loaded from disk is flagged as existing offline.
                retour.ExisteOffline = true;
                return retour;
            }
        }

        public static string[] GetFileNames(string tableName)
        {
            // A missing table folder yields an empty array. Otherwise the entries are full paths,
            // as the store returns them.
            if (!store.DirectoryExists(tableName))
                return new string[] { };
            return store.GetFileNames(tableName);
        }

        public static bool IsWinXP
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                // True only for the Windows NT family at version 5.1; anywhere else this is false
                // and GetNomFichier keeps the prefix.
                if (os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor == 1) return true;

                return false;
            }
        }

        public static StreamReader GetStream(string path)
        {
            return store.OpenFile(path);
        }

        public static void DeleteLogFiles()
        {
            var filenames = Directory.GetFiles(FileSystem.AppDataDirectory, "*.log");
            foreach (var filename in filenames)
            {
                store.DeleteFile(filename);
            }
        }

        public static void CopyToTrash<T>(Guid id, ISerializableObject vmStorage) where T : class,ISerializableObject, new()
        {
            CopyToTrash(GetNomFichier(id, vmStorage, false));
        }

        public static void CopyToTrash(string filename)
        {
            // The trash mirrors the source folder: Visite/AB-123.xml is copied to
            // Corbeille/Visite/AB-123.xml, that folder is created if needed, and an earlier
            // trashed copy is overwritten.
            var directory = Path.GetDirectoryName(filename);
            string trashPath;
            if (!string.IsNullOrEmpty(directory))
            {
                var trashDirectory = PATH_CORBEILLE + SEPARATOR + directory;
                if (!store.DirectoryExists(trashDirectory))
                    store.CreateDirectory(trashDirectory);

                trashPath = trashDirectory + SEPARATOR + Path.GetFileName(filename);
            }
            else
            {
                trashPath = PATH_CORBEILLE + SEPARATOR + Path.GetFileName(filename);
            }
            store.CopyFile(filename, trashPath, true);
        }

        /// <summary>
        /// A prefix loses its hyphens and gains a trailing one, so Prefix A-B with table Visite
        /// gives Visite/AB-&lt;id&gt;.xml. On Windows XP, reading keeps the unprefixed
        /// Visite/&lt;id&gt;.xml only if it exists and otherwise falls back to the prefixed name,
        /// while writing always drops the prefix.
        /// </summary>
        private static string GetNomFichier(Guid id, ISerializableObject vmStorage, bool pourlecture = false)
        {
            string filename = null;
            string prefix = vmStorage.Prefix;
            if (!string.IsNullOrEmpty(prefix))
                prefix = prefix.Replace("-", "") + "-";

            //for Windows XP
            if (IsWinXP)
            {
                if (pourlecture)
                {
                    filename = GetNomFichier(id, vmStorage, "");
                    if (!FileExists(filename))
                        filename = null;
                }
                else
                {
                    prefix = string.Empty;
                }
            }

            if (string.IsNullOrEmpty(filename))
                filename = GetNomFichier(id, vmStorage, prefix);
            return filename;
        }

        private static string GetNomFichier(Guid id, ISerializableObject vmStorage, string prefix)
        {
            // With hyphens stripped the Guid is 32 hexadecimal digits; with an empty prefix the
            // name is Table/<digits>.xml.
            return string.Format("{0}{1}{2}{3}.xml", vmStorage.TableName, SEPARATOR, prefix, id.ToString().Replace("-", ""));
        }
    }
}
