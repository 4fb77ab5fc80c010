/*
 * Implements IFileSystem by passing each call straight to the static System.IO Directory, File,
 * Path and FileInfo APIs, so their exceptions and defaults reach callers unchanged.
 */
using System.Collections.Generic;
using System.IO;

namespace Qualara.Core.Upload
{
    public class FileSystem : IFileSystem
    {
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public DirectoryInfo DirectoryCreate(string path)
        {
            return Directory.CreateDirectory(path);
        }

        public void DirectoryDelete(string path)
        {
            // The true argument deletes all files and subdirectories as well; a missing directory
            // throws instead of being ignored.
            Directory.Delete(path, true);
        }

        public IReadOnlyList<string> GetDirectoryFiles(string path)
        {
            // Returns full paths of the files directly in the folder, not of files in subfolders.
            return Directory.GetFiles(path);
        }

        public string PathCombine(string path1, string path2)
        {
            return Path.Combine(path1, path2);
        }

        public string PathGetFileName(string path)
        {
            return Path.GetFileName(path);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void FileWriteAllBytes(string path, byte[] bytes)
        {
            // Overwrites any existing file at the path.
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        public FileStream FileOpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public void FileDelete(string path)
        {
            File.Delete(path);
        }

        public long GetFileSize(string path)
        {
            // FileInfo.Length throws FileNotFoundException when the file does not exist.
            FileInfo fi = new(path);
            return fi.Length;
        }

        public void MoveFile(string sourcePath, string destinationPath)
        {
            // Move and copy both throw IOException if the destination already exists, since no
            // overwrite is requested.
            File.Move(sourcePath, destinationPath);
        }

        public void CopyFile(string sourcePath, string destinationPath)
        {
            File.Copy(sourcePath, destinationPath);
        }
    }
}
