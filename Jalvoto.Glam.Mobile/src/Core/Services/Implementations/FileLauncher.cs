/*
 * Opens a file kept in the app data directory with the device's default handler, and reports
 * through a bool whether the launch went through.
 */
using Jalvoto.Glam.Mobile.Core.Services.Interfaces;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using System.IO;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations;

public class FileLauncher : IFileLauncher
{
  public async Task<bool> OpenFileFromPath(string filename)
  {
    try
    {
      // The name is treated as relative to the app data directory.
      string file = FileSystem.AppDataDirectory + Path.DirectorySeparatorChar + filename;
      if (File.Exists(file))
      {
        await Launcher.OpenAsync(new OpenFileRequest
        {
          File = new ReadOnlyFile(file)
        });
        return true;
      }
      else
      {
        return false;
      }
    }
    catch (Exception)
    {
      // Any exception, such as a failed launch, yields false, the same result as a missing file.
      return false;
    }
  }
}
