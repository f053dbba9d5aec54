/*
 * Static file helpers that resolve every path against the app data directory with Path.Combine, so
 * callers pass relative names such as Visite/AB-123.xml. Because Path.Combine returns a rooted
 * second argument unchanged, absolute paths also pass through as they are.
 */
using System;
using System.IO;
using Xamarin.Essentials;

namespace Jalvoto.Glam.Mobile.Core.Services.Implementations
{
    public static class store
    {
        public static string[] GetDirectoryNames(string path)
        {
            // Returns full paths, not bare names; GetFileNames below does the same.
            return Directory.GetDirectories(Path.Combine(FileSystem.AppDataDirectory, path));
        }

        public static string[] GetFileNames(string path)
        {
            return Directory.GetFiles(Path.Combine(FileSystem.AppDataDirectory, path));
        }

        public static StreamReader OpenFile(string Filepath)
        {
            // Opens for reading; the StreamReader constructor throws if the file is missing.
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
            var f = new FileInfo(Path.Combine(FileSystem.AppDataDirectory, Filepath));
            // f.Directory.FullName is absolute, so the combine inside DirectoryExists and
            // CreateDirectory leaves it unchanged.
            if (!DirectoryExists(f.Directory.FullName))
                CreateDirectory(f.Directory.FullName);

            // StreamWriter replaces an existing file's content, and the caller owns and disposes
            // the writer.
            return new StreamWriter(Path.Combine(FileSystem.AppDataDirectory, Filepath));
        }
        
        public static void CopyFile(string From, string To, bool overwrite)
        {
            // Both ends are resolved against the app data directory; with overwrite false, an
            // existing destination makes File.Copy throw.
            File.Copy(Path.Combine(FileSystem.AppDataDirectory, From), Path.Combine(FileSystem.AppDataDirectory, To), overwrite);
        }

    }
}
