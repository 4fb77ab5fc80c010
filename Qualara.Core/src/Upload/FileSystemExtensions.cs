/*
 * Adds an ensure-exists helper for directories on any IFileSystem.
 */
namespace Qualara.Core.Upload
{
    public static class FileSystemExtensions
    {
        public static string GetOrCreateDirectory(this IFileSystem fileSystem, string directory)
        {
            if (!fileSystem.DirectoryExists(directory))
            {
                fileSystem.DirectoryCreate(directory);
            }

            // Returns the input path unchanged, so the call can be used inline where the path is
            // needed.
            return directory;
        }
    }
}
