/*
 * Downloads files from an SFTP server with SSH.NET, using a connection that SftpConnectionFactory
 * builds from ExportCustomSqlOptions. Download connects and lists the remote directory. For each
 * regular file whose name fits the mask, it copies the file into the local directory and deletes
 * the remote file afterwards when configured. The trace it returns lists every regular file it
 * saw, whether or not it matched.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Renci.SshNet;

namespace Qualara.SyncTool.Actions.FtpDownloadAction
{
    public class DownloadFromSftp : IDownloadFromFtp
    {
        private readonly ConnectionInfo _connectionInfo;
        private readonly string _localDirectory;
        private readonly bool _deleteSource;
        private readonly string _destinationPath;
        private readonly string _remoteFileMask;

        public DownloadFromSftp(ExportCustomSqlOptions options)
        {
            _connectionInfo = SftpConnectionFactory.Create(options);
            _destinationPath = options.RemoteFilePath ?? "";
            _localDirectory = options.LocalFilePath;
            _deleteSource = options.DeleteSource;
            _remoteFileMask = options.RemoteFileMask;
        }

        public string Download()
        {
            using (var sftp = new SftpClient(_connectionInfo))
            {
                sftp.Connect();
                var files = sftp.ListDirectory(_destinationPath);
                var traceInformation = "";
                foreach (var file in files)
                {
                    // Entries that are not regular files, such as directories, are skipped.
                    if (file.IsRegularFile)
                    {
                        // The directory and name are joined with one slash: path in and file a.csv
                        // give in/a.csv, and an empty path gives /a.csv.
                        var sourceFilePath = _destinationPath + "/" + file.Name;
                        traceInformation += sourceFilePath + Environment.NewLine;
                        // A blank mask downloads every regular file.
                        if (string.IsNullOrWhiteSpace(_remoteFileMask) || MatchesPattern(sourceFilePath, _remoteFileMask))
                        {
                            var localFileName = ResolveLocalFilePath(_localDirectory, file.Name);
                            using (var fileStream = File.Create(localFileName))
                            {
                                sftp.DownloadFile(sourceFilePath, fileStream);
                                // Deletion follows a completed DownloadFile call and happens
                                // before the local stream is closed; an exception from either ends
                                // the whole run.
                                if (_deleteSource)
                                {
                                    sftp.DeleteFile(sourceFilePath);
                                }
                            }
                        }
                    }
                }
                sftp.Disconnect();
                return traceInformation;
            }
        }

        /// <summary>
        /// Same containment check as the FTP downloader, except that a null localDirectory reaches
        /// Path.Combine, which throws ArgumentNullException.
        /// </summary>
        private static string ResolveLocalFilePath(string localDirectory, string fileName)
        {
            var localFileName = Path.Combine(localDirectory, fileName);
            var baseDirectory = Path.GetFullPath(string.IsNullOrEmpty(localDirectory) ? "." : localDirectory);
            var relativePath = Path.GetRelativePath(baseDirectory, Path.GetFullPath(localFileName));
            if (relativePath == "." || relativePath == ".."
                || relativePath.StartsWith(".." + Path.DirectorySeparatorChar)
                || relativePath.StartsWith(".." + Path.AltDirectorySeparatorChar)
                || Path.IsPathRooted(relativePath))
            {
                throw new InvalidOperationException($"Remote file name '{fileName}' resolves outside of local directory '{localDirectory}'");
            }
            return localFileName;
        }

        /// <summary>
        /// Plain case-insensitive glob on the file name only, where * matches any run of characters
        /// and ? matches one character. There is no special handling of three-character extensions,
        /// so *.txt does not match a.txt1.
        /// </summary>
        private static bool MatchesPattern(string fullPath, string pattern)
        {
            var fileName = Path.GetFileName(fullPath);
            var regex = "^" + Regex.Escape(pattern).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";
            return Regex.IsMatch(fileName, regex, RegexOptions.IgnoreCase);
        }
    }
}
