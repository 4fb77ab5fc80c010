/*
 * Wraps directory, path and file operations behind an interface so that file work can be replaced.
 * FileOpenRead returns a FileStream, which is IDisposable, so callers should dispose it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Qualara.Core.Upload
{
    public interface IFileSystem
    {
        bool DirectoryExists(string path);

        DirectoryInfo DirectoryCreate(string path);

        void DirectoryDelete(string path);

        IReadOnlyList<string> GetDirectoryFiles(string path);

        string PathCombine(string path1, string path2);

        /// <summary>
        /// By the nullable annotation, a non-null path yields a non-null file name.
        /// </summary>
        [return: NotNullIfNotNull("path")]
        string PathGetFileName(string path);

        bool FileExists(string path);

        void FileWriteAllBytes(string path, byte[] bytes);

        FileStream FileOpenRead(string path);

        void FileDelete(string path);

        long GetFileSize(string path);

        void MoveFile(string sourcePath, string destinationPath);

        void CopyFile(string sourcePath, string destinationPath);
    }
}
