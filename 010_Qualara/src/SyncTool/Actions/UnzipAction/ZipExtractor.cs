/*
 * Extracts every archive in a folder that matches a mask, in case-insensitive name order, through
 * a lazy iterator that yields a log line after each extraction and each deletion. ResolveZipFiles
 * picks the archives and ResolveTargetDirectory decides where each one goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace Qualara.SyncTool.Actions.UnzipAction;

/// <summary>
/// Default <see cref="IZipExtractor"/> based on <see cref="ZipFile"/>.
/// </summary>
public class ZipExtractor : IZipExtractor
{
    /// <summary>
    /// Because of yield return, nothing here runs until the caller starts enumerating, not even the
    /// folder and match checks.
    /// </summary>
    public IEnumerable<string> ExtractAll(string sourceFolder,
        string fileMask,
        string destinationFolder,
        bool overwriteExisting,
        bool deleteZipAfterExtract)
    {
        if (!Directory.Exists(sourceFolder))
        {
            throw new DirectoryNotFoundException($"Folder not found: '{sourceFolder}'.");
        }

        var zipFiles = ResolveZipFiles(sourceFolder, fileMask);
        if (zipFiles.Count == 0)
        {
            throw new FileNotFoundException($"No zip file found in '{sourceFolder}' matching '{fileMask}'.");
        }

        // When no explicit destination is provided, extract next to the zip and do not
        // create a sub folder.
        var useSubfolderPerZip = zipFiles.Count > 1 && !string.IsNullOrWhiteSpace(destinationFolder);

        foreach (var zipFile in zipFiles)
        {
            // Example: a.zip and b.zip with destination D go to D\a and D\b; a single archive goes
            // straight into D; with no destination, both go into the source folder.
            var targetDirectory = ResolveTargetDirectory(zipFile, sourceFolder, destinationFolder, useSubfolderPerZip);
            Directory.CreateDirectory(targetDirectory);

            // If this throws, for example when overwriteExisting is false and a file already
            // exists, the archive is not deleted and later archives are not processed.
            ZipFile.ExtractToDirectory(zipFile, targetDirectory, overwriteExisting);
            yield return $"Extracted '{zipFile}' to '{targetDirectory}'.";

            if (deleteZipAfterExtract)
            {
                File.Delete(zipFile);
                yield return $"Deleted '{zipFile}'.";
            }
        }
    }

    private static string ResolveTargetDirectory(string zipFile, string sourceFolder, string destinationFolder, bool useSubfolderPerZip)
    {
        if (string.IsNullOrWhiteSpace(destinationFolder))
        {
            return sourceFolder;
        }

        if (!useSubfolderPerZip)
        {
            return destinationFolder;
        }

        return Path.Combine(destinationFolder, Path.GetFileNameWithoutExtension(zipFile));
    }

    private static List<string> ResolveZipFiles(string sourceFolder, string fileMask)
    {
        // A blank mask falls back to "*.zip", and only the top folder is searched.
        var mask = string.IsNullOrWhiteSpace(fileMask) ? "*.zip" : fileMask;
        return Directory.EnumerateFiles(sourceFolder, mask)
            .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
            .ToList();
    }
}
