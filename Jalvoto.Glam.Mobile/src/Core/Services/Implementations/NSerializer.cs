using Jalvoto.Glam.Models;
using Jalvoto.Glam.Models.Enums;
using Jalvoto.Glam.Models.Extensions;
using Jalvoto.Glam.Mobile.Core.ViewModels;
using Microsoft.Maui.Storage;
using Omu.ValueInjecter;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public static class store
{
  public static string[] GetDirectoryNames(string path)
  {
    // Every path is combined under AppDataDirectory; if the argument is rooted, Path.Combine
    // returns it unchanged.
    return Directory.GetDirectories(Path.Combine(FileSystem.AppDataDirectory, path));
  }


  public static string[] GetFileNames(string path)
  {
    return Directory.GetFiles(Path.Combine(FileSystem.AppDataDirectory, path));
  }
  public static StreamReader OpenFile(string Filepath)
  {
    return new StreamReader(Path.Combine(FileSystem.AppDataDirectory, Filepath));
  }

  public static DateTime GetLastWriteTime(string Filepath)
  {
    return File.GetLastWriteTime(Path.Combine(FileSystem.AppDataDirectory, Filepath));
  }


  public static bool FileExists(string Filepath)
  {
    return File.Exists(Path.Combine(FileSystem.AppDataDirectory, Filepath));
  }

  public static bool DirectoryExists(string path)
  {
    return Directory.Exists(Path.Combine(FileSystem.AppDataDirectory, path));
  }


  public static DirectoryInfo CreateDirectory(string path)
  {
    return Directory.CreateDirectory(Path.Combine(FileSystem.AppDataDirectory, path));
  }

  public static void DeleteFile(string Filepath)
  {
    File.Delete(Path.Combine(FileSystem.AppDataDirectory, Filepath));
  }

  public static StreamWriter CreateFile(string Filepath)
  {
    FileInfo fileInfo = new FileInfo(Path.Combine(FileSystem.AppDataDirectory, Filepath));
    // The directory is already absolute here; it passes through Path.Combine unchanged because
    // that call keeps a rooted path.
    if (!DirectoryExists(fileInfo.Directory.FullName))
      CreateDirectory(fileInfo.Directory.FullName);
    // StreamWriter overwrites an existing file.
    return new StreamWriter(Path.Combine(FileSystem.AppDataDirectory, Filepath));
  }

  public static void CopyFile(string From, string To, bool overwrite)
  {
    File.Copy(Path.Combine(FileSystem.AppDataDirectory, From), Path.Combine(FileSystem.AppDataDirectory, To), overwrite);
  }
}

/// <summary>
///   Serializer mode fichier.
/// </summary>
public static class OfflineSerialization
{
  private const char SEPARATOR = '/';
  private const string PATH_CORBEILLE = "Corbeille";

  /// <summary>
  /// Retourne un objet d'information contenant les infos du fichier.
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="id">The id.</param>
  /// <param name="vmStorage">The storage object.</param>
  /// <returns>InfoFichierViewModel.</returns>
  public static Jalvoto.Glam.Mobile.Core.ViewModels.InfoFichierViewModel GetFileInfo<T>(eTypeFichier typeFichier, Guid id, ISerializableObject vmStorage) where T : class, ISerializableObject, new()
  {
    // pourlecture is true so that, on XP, a file saved with no prefix is still found.
    string path = GetNomFichier(id, vmStorage, true);
    Jalvoto.Glam.Mobile.Core.ViewModels.InfoFichierViewModel infoFichierViewModel = GetFileInfo(typeFichier, path);
    infoFichierViewModel.Business = vmStorage;
    return infoFichierViewModel;
  }

  /// <summary>
  /// Retourne la liste des fichiers qui sont situés dans la corbeille.
  /// </summary>
  /// <returns>List&lt;InfoFichierViewModel&gt;.</returns>
  public static List<Jalvoto.Glam.Mobile.Core.ViewModels.InfoFichierViewModel> GetFilesInTrash()
  {
    // Récupération des fichiers en corbeille.
    List<InfoFichierViewModel> trash = new List<InfoFichierViewModel>();
    if (store.DirectoryExists(PATH_CORBEILLE))
    {
      // GetDirectories and GetFiles list a folder and return full paths, so only the name of
      // each dir and filename is joined to the relative path.
      string baseDir = $@"{PATH_CORBEILLE}/";

      string[] dirs = store.GetDirectoryNames(baseDir);
      foreach (string dir in dirs)
      {
        string path = $@"{baseDir}{Path.GetFileName(dir)}/";
        foreach (string filename in store.GetFileNames(path))
        {
          trash.Add(GetFileInfo(eTypeFichier.Aucun, $@"{path}{Path.GetFileName(filename)}"));
        }
      }
    }
    return trash;
  }

  /// <summary>
  /// Retourne la liste des fichiers de logs.
  /// </summary>
  /// <returns>List&lt;InfoFichierViewModel&gt;.</returns>
  public static List<Jalvoto.Glam.Mobile.Core.ViewModels.InfoFichierViewModel> GetLogFiles()
  {
    // Récupération des fichiers de logs.
    List<InfoFichierViewModel> trash = new List<InfoFichierViewModel>();

    foreach (string filename in Directory.GetFiles(FileSystem.AppDataDirectory, "*.log"))
    {
      trash.Add(GetFileInfo(eTypeFichier.Log, filename));
    }
    return trash;
  }

  /// <summary>
  /// Retourne l'objet d'information sur le fichier.
  /// </summary>
  /// <param name="path">The path.</param>
  /// <returns>InfoFichierViewModel.</returns>
  private static Jalvoto.Glam.Mobile.Core.ViewModels.InfoFichierViewModel GetFileInfo(eTypeFichier typeFichier, string path)
  {
    // The stream is opened only to prove the file can be read; if it cannot, this throws.
    using (var stream = store.OpenFile(path))
    {
      return new InfoFichierViewModel(path, null)
      {
        Type = typeFichier,
        DateMAJ = store.GetLastWriteTime(path)
      };
    }
  }

  /// <summary>
  /// Efface un fichier sérialisé du stockage avec l'extension .json.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <param name="vmStorageObjet"></param>
  public static void DeleteFile(Guid id, ISerializableObject vmStorageObjet)
  {
    string nomFichier = GetNomFichier(id, vmStorageObjet, false);
    if (store.FileExists(nomFichier))
    {
      // The file is copied to the recycle bin before it is deleted, so a failed copy leaves the
      // original in place.
      CopyToTrash(nomFichier);
      store.DeleteFile(nomFichier);
    }

    // The flag is cleared even when no file existed.
    vmStorageObjet.ExisteOffline = false;
  }

  /// <summary>
  /// Files the exists.
  /// </summary>
  /// <param name="nomFichier">The path.</param>
  /// <returns>System.Boolean.</returns>
  public static bool FileExists(string nomFichier)
  {
    return store.FileExists(nomFichier);
  }

  /// <summary>
  /// Creates the file.
  /// </summary>
  /// <param name="path">The path.</param>
  /// <returns>StreamWriter.</returns>
  public static StreamWriter CreateFile(string path)
  {
    string[] paths = path.Split(SEPARATOR);
    // For "Table/abc.xml" this gives "Table"; a path without '/' gives an empty folder name.
    string nomDossier = string.Join(SEPARATOR, paths.Take(paths.Length - 1).ToArray());
    if (!store.DirectoryExists(nomDossier))
      store.CreateDirectory(nomDossier);

    return store.CreateFile(path);
  }

  /// <summary>
  /// Sérialise un objet et l'enregistre dans un fichier.
  /// </summary>
  /// <typeparam name="T">Type de sérialisation.</typeparam>
  /// <param name="id">L'ID de l'objet.</param>
  /// <param name="vmStorage">L' objet à sérialiser.</param>
  public static void Serialize<T>(Guid id, T vmStorage) where T : class, ISerializableObject, new()
  {
    using (StreamWriter txtWriter = store.CreateFile(GetNomFichier(id, vmStorage, false)))
    {
      // OnSerializing runs before the text is produced, so the output includes any state it
      // prepares.
      vmStorage.OnSerializing();
      txtWriter.Write(vmStorage.Serialize<T>());
      // The flag is set only after the write succeeds; if writing throws, it stays unchanged.
      vmStorage.ExisteOffline = true;
    }
  }

  /// <summary>
  /// Sérialise un objet et l'enregistre dans un fichier.
  /// </summary>
  /// <typeparam name="T">Type de sérialisation.</typeparam>
  /// <param name="nomFichier">Le nom du fichier à lire</param>
  /// <param name="vmStorage">L' objet à sérialiser.</param>
  public static void Serialize<T>(string nomFichier, T vmStorage) where T : class, ISerializableObject, new()
  {
    using (StreamWriter txtWriter = store.CreateFile(nomFichier))
    {
      vmStorage.OnSerializing();
      txtWriter.Write(vmStorage.Serialize<T>());
      vmStorage.ExisteOffline = true;
    }
  }

  /// <summary>
  /// Désérialise le contenu d'un fichier json qui correspond à un objet.
  /// </summary>
  /// <typeparam name="T">Type de désérialisation.</typeparam>
  /// <param name="id">L'ID de l'objet.</param>
  /// <param name="vmStorage"></param>
  public static void Deserialize<T>(Guid id, T vmStorage) where T : class, ISerializableObject, new()
  {
    // The loaded object's properties are copied into vmStorage, which the caller keeps.
    vmStorage.InjectFrom(Deserialize<T>(GetNomFichier(id, vmStorage, true)));
  }

  /// <summary>
  /// Désérialise le contenu d'un fichier json qui correspond à un objet.
  /// </summary>
  /// <typeparam name="T">Type de désérialisation.</typeparam>
  /// <param name="nomFichier">Le nom du fichier à désérialiser.</param>
  public static T Deserialize<T>(string nomFichier) where T : class, ISerializableObject, new()
  {
    if (!store.FileExists(nomFichier))
      throw new FileNotFoundException(nomFichier);

    using (StreamReader txtReader = store.OpenFile(nomFichier))
    {
      string xml = txtReader.ReadToEnd();
      // An empty or whitespace-only file is rejected before any parsing is attempted.
      if (string.IsNullOrWhiteSpace(xml))
        throw new InvalidOperationException("Fichier XML vide ou corrompu : " + nomFichier);

      T obj;

      try
      {
        obj = xml.Deserialize<T>();
      }
      catch (Exception exXml)
      {
        // The original exception is kept as InnerException.
        throw new InvalidOperationException("Erreur de désérialisation du fichier : " + nomFichier, exXml);
      }

      if (obj == null)
        throw new InvalidOperationException("Échec de la désérialisation du fichier : " + nomFichier);

      // Marks the object as coming from local storage.
      obj.ExisteOffline = true;
      return obj;
    }
  }

  /// <summary>
  /// Retourne la liste des fichiers contenu dans un répertoire.
  /// </summary>
  /// <param name="tableName">Le dossier contenant les fichiers.</param>
  /// <returns>La liste des noms de fichiers contenus dans un répertoire.</returns>
  public static string[] GetFileNames(string tableName)
  {
    if (!store.DirectoryExists(tableName))
      return new string[] { };

    return store.GetFileNames(tableName);
  }

  /// <summary>
  /// Gets a value indicating whether this instance is win XP.
  /// </summary>
  /// <value><c>true</c> if this instance is win XP; otherwise, <c>false</c>.</value>
  public static bool IsWinXP
  {
    get
    {
      OperatingSystem osInfo = System.Environment.OSVersion;
      // Windows XP is NT version 5.1; on mobile platforms this is false.
      return (osInfo.Platform == PlatformID.Win32NT && osInfo.Version.Major == 5 && osInfo.Version.Minor == 1);
    }
  }

  public static StreamReader GetStream(string path)
  {
    return store.OpenFile(path);
  }

  /// <summary>
  /// Delete les fichiers de logs.
  /// </summary>
  public static void DeleteLogFiles()
  {
    foreach (string filename in Directory.GetFiles(FileSystem.AppDataDirectory, "*.log"))
    {
      store.DeleteFile(filename);
    }
  }

  /// <summary>
  /// Copie les fichiers sérialisés dans le répertoire de la corbeille.
  /// Cela afin de récupérer les suppressions dans les fichiers.
  /// </summary>
  /// <param name="id"></param>
  /// <param name="vmStorage"></param>
  public static void CopyToTrash<T>(Guid id, ISerializableObject vmStorage) where T : class, ISerializableObject, new()
  {
    CopyToTrash(GetNomFichier(id, vmStorage, false));
  }

  /// <summary>
  /// Copie les fichiers sérialisés dans le répertoire de la corbeille.
  /// Cela afin de récupérer les suppressions dans les fichiers.
  /// </summary>
  /// <param name="filename"></param>
  public static void CopyToTrash(string filename)
  {
    string concat = Path.GetDirectoryName(filename);
    string destNameFilename;

    if (!string.IsNullOrEmpty(concat))
    {
      // The recycle bin mirrors the source folder, for example "Table/x.xml" goes to
      // "Corbeille/Table/x.xml".
      string newPath = $@"{PATH_CORBEILLE}/{concat}";
      if (!store.DirectoryExists(newPath))
      {
        store.CreateDirectory(newPath);
      }
      destNameFilename = $@"{newPath}/{Path.GetFileName(filename)}";
    }
    else
    {
      destNameFilename = $@"{PATH_CORBEILLE}/{Path.GetFileName(filename)}";
    }
    // Overwriting means the bin keeps only the most recent copy of each file.
    store.CopyFile(filename, destNameFilename, true);
  }

  /// <summary>
  /// Obtient le nom du fichier lié à un objet.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <param name="pourlecture"></param>
  /// <returns>string.</returns>
  private static string GetNomFichier(Guid id, ISerializableObject vmStorage, bool pourlecture = false)
  {
    string nomFichier = null;

    string prefix = vmStorage.Prefix;
    if (!string.IsNullOrEmpty(prefix))
      prefix = prefix.Replace("-", "") + "-";

    if (IsWinXP) // Pour win XP uniquement :
    {
      if (pourlecture)
      {
        nomFichier = GetNomFichier(id, vmStorage, "");
        if (!FileExists(nomFichier))
        {
          nomFichier = null;
        }
      }
      else
      {
        // On XP, writing always uses the name without a prefix.
        prefix = string.Empty;
      }
    }

    if (string.IsNullOrEmpty(nomFichier))
    {
      nomFichier = GetNomFichier(id, vmStorage, prefix);
    }

    return nomFichier;
  }

  /// <summary>
  /// Obtient le nom du fichier lié à un objet.
  /// </summary>
  /// <param name="id">The id.</param>
  /// <returns>string.</returns>
  private static string GetNomFichier(Guid id, ISerializableObject vmStorage, string prefix)
  {
    // For example TableName "Visite", prefix "AB-" and a Guid give "Visite/AB-<32 hex
    // digits>.xml".
    return
        string.Format("{0}{1}{2}{3}.xml",
              vmStorage.TableName, '/',
              prefix,
              id.ToString().Replace("-", "")
          );
  }
}
