/*
 * Opens a file from its path and reports success as a boolean.
 */
using System.Threading.Tasks;

namespace Jalvoto.Glam.Mobile.Core.Services.Interfaces
{
    public interface IFileLauncher
    {
        Task<bool> OpenFileFromPath(string path);
    }
}
