/*
 * Declares a single async call that takes a path and returns a bool result.
 */
namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface IFileLauncher
    {
        Task<bool> OpenFileFromPath(string path);
    }
}
