/*
 * Downloads files from a plain FTP server into a local directory. Download lists the configured
 * remote directory and filters the returned names through a Windows-style wildcard mask, which
 * FindFilesPatternToRegex turns into a regex. It then fetches each match in turn through the
 * private per-file Download and, when configured, deletes the remote copy afterwards. All
 * connection settings are copied once from ExportCustomSqlOptions in the constructor. Every step
 * adds to a trace string that is returned to the caller, and a file that fails throws and stops
 * the remaining downloads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Common;
using NLog;

namespace Qualara.SyncTool.Actions.FtpDownloadAction
{
    public class DownloadFromFtp : IDownloadFromFtp
    {
        /// <summary>
        /// Turns a file mask such as *.csv into an anchored, case-insensitive regex that imitates
        /// how Windows file search treats three-character extensions.
        /// </summary>
        internal static class FindFilesPatternToRegex
        {
            private static readonly Regex HasQuestionMarkRegEx = new Regex(@"\?", RegexOptions.Compiled);
            /// <summary>
            /// Rejects /, :, &lt;, &gt;, | and the double quote; backslash is not in this set.
            /// </summary>
            private static readonly Regex IllegalCharactersRegex = new Regex("[" + @"\/:<>|" + "\"]", RegexOptions.Compiled);
            /// <summary>
            /// Matches when the trimmed mask has at least one character before a final dot and a
            /// non-empty run without dots after it; group 1 captures that extension.
            /// </summary>
            private static readonly Regex CatchExtensionRegex = new Regex(@"^\s*.+\.([^\.]+)\s*$", RegexOptions.Compiled);
            private static readonly string NonDotCharacters = @"[^.]*";
            /// <summary>
            /// Throws ArgumentNullException for a null mask and ArgumentException for a blank or
            /// illegal one, so a bad RemoteFileMask fails the whole download after listing but
            /// before any file is fetched.
            /// </summary>
            public static Regex Convert(string pattern)
            {
                if (pattern == null)
                {
                    throw new ArgumentNullException();
                }
                pattern = pattern.Trim();
                if (pattern.Length == 0)
                {
                    throw new ArgumentException("Pattern is empty.");
                }
                if (IllegalCharactersRegex.IsMatch(pattern))
                {
                    throw new ArgumentException("Pattern contains illegal characters.");
                }
                bool hasExtension = CatchExtensionRegex.IsMatch(pattern);
                bool matchExact = false;
                // A ? anywhere forces exact matching; otherwise only a mask whose extension is
                // exactly three characters gets the looser Windows-style match.
                if (HasQuestionMarkRegEx.IsMatch(pattern))
                {
                    matchExact = true;
                }
                else if (hasExtension)
                {
                    matchExact = CatchExtensionRegex.Match(pattern).Groups[1].Length != 3;
                }
                string regexString = Regex.Escape(pattern);
                // After Regex.Escape, * and ? appear as \* and \?, and these two replacements turn
                // them into .* and . respectively.
                regexString = "^" + Regex.Replace(regexString, @"\\\*", ".*");
                regexString = Regex.Replace(regexString, @"\\\?", ".");
                if (!matchExact && hasExtension)
                {
                    // Lets a three-character extension also match longer extensions that contain
                    // no further dot: *.txt becomes ^.*\.txt[^.]*$, which matches a.txt and a.txt1
                    // but not a.txt.bak, while *.json stays exactly ^.*\.json$.
                    regexString += NonDotCharacters;
                }
                regexString += "$";
                return new Regex(regexString, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            }
        }
        /// <summary>
        /// The password goes through CredentialManager.ResolveIfCredRef, and a null result becomes
        /// an empty string; a null RemoteFilePath becomes an empty path.
        /// </summary>
        public DownloadFromFtp(ExportCustomSqlOptions options)
        {
            _ftpHostName = options.FtpHost;
            _destinationPath = options.RemoteFilePath ?? "";
            _ftpUserName = options.FtpUserName;
            _ftpPassword = CredentialManager.ResolveIfCredRef(options.FtpPassword) ?? string.Empty;
            _pattern = options.RemoteFileMask;
            _localDirectory = options.LocalFilePath;
            _deleteSource = options.DeleteSource;
        }

        private readonly string _ftpHostName;
        private readonly string _ftpPassword;
        private readonly bool _deleteSource;
        private readonly string _localDirectory;
        private readonly string _ftpUserName;
        private readonly string _pattern;
        private readonly string _destinationPath;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Returns the accumulated trace. An invalid URI is rethrown wrapped with the remote path,
        /// but exceptions from the listing request itself propagate unchanged.
        /// </summary>
        public string Download()
        {
            var traceInformation = "";
            // Listing joins host and path with the same root slash as the per-file download below.
            var remoteFilePath = _ftpHostName + (_ftpHostName.LastOrDefault() != '/' ? "/" : "") + _destinationPath;
            traceInformation += "Remote " + remoteFilePath;
            FtpWebRequest ftpRequest;
            try
            {
                ftpRequest = (FtpWebRequest)WebRequest.Create(remoteFilePath);
            }
            catch (Exception e)
            {
                throw new Exception("Invalid remote path " + remoteFilePath, e);
            }
            ftpRequest.Credentials = new NetworkCredential(_ftpUserName, _ftpPassword);
            ftpRequest.UsePassive = true;
            ftpRequest.UseBinary = true;
            ftpRequest.KeepAlive = true;
            // NLST listing returns one name per line, and each line, even a blank one, becomes a
            // candidate file name.
            ftpRequest.Method = WebRequestMethods.Ftp.ListDirectory;
            FtpWebResponse ftpResponse = ftpRequest.GetResponse() as FtpWebResponse;
            if (ftpResponse == null)
            {
                throw new Exception(remoteFilePath + ": Response is not a valid ftp web response!");
            }
            Stream responseStream = ftpResponse.GetResponseStream();
            List<string> remoteFileNames = new List<string>();
            try
            {
                using (StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8))
                {
                    while (!streamReader.EndOfStream)
                    {
                        var line = streamReader.ReadLine() ?? string.Empty;
                        traceInformation += Environment.NewLine + "Remote file: " + line;
                        remoteFileNames.Add(line);
                        _logger.Info("Remote file " + line);
                    }
                }
            }
            finally
            {
                // Closes the listing stream and response even when reading fails, before any
                // per-file request is made.
                if (responseStream != null)
                {
                    responseStream.Close();
                }
                ftpResponse.Close();
            }

            // Matching keeps the server's order, so files are downloaded in listing order.
            var downloadFiles = FindFilesEmulator(_pattern, remoteFileNames.ToArray());
            traceInformation += Environment.NewLine + "Matching pattern " + _pattern;
            foreach (var downloadFile in downloadFiles)
            {
                traceInformation += Environment.NewLine + "Matched file " + downloadFile;
                traceInformation += Download(downloadFile);
                traceInformation += Environment.NewLine + "Downloaded successfully";
            }
            return traceInformation;
        }

        /// <summary>
        /// Builds the full remote URL from host, directory and file name, copies the file into the
        /// local directory and, when configured, deletes the remote copy.
        /// </summary>
        private string Download(string fileName)
        {
            string traceInformation = "";
            bool addRootSlashToSource = _ftpHostName.LastOrDefault() != '/';
            // concatenate source file path
            var sourceFilePath = _ftpHostName + (addRootSlashToSource ? "/" : "") + _destinationPath;
            bool addSlashToSource = sourceFilePath.LastOrDefault() != '/';
            sourceFilePath = sourceFilePath + (addSlashToSource ? "/" : "") + fileName;
            FtpWebRequest ftpReq = (FtpWebRequest)WebRequest.Create(sourceFilePath);
            ftpReq.Method = WebRequestMethods.Ftp.DownloadFile;
            ftpReq.Credentials = new NetworkCredential(_ftpUserName, _ftpPassword);
            ftpReq.UsePassive = true;
            ftpReq.UseBinary = true;
            try
            {
                FtpWebResponse ftpResp = (FtpWebResponse)ftpReq.GetResponse();
                Stream stream = ftpResp.GetResponseStream();
                if (stream == null)
                {
                    throw new Exception("Cannot download file " + sourceFilePath + " to " + fileName);
                }
                try
                {
                    var localFileName = ResolveLocalFilePath(_localDirectory, fileName);
                    traceInformation += "Downloading " + sourceFilePath + " to file " + localFileName;
                    // File.Create overwrites any existing local file with the same name.
                    using (var fileStream = File.Create(localFileName))
                    {
                        stream.CopyTo(fileStream);
                    }
                }
                finally
                {
                    stream.Close();
                    ftpResp.Close();
                }

                // Deletion uses a new request and runs only after the local copy is written and
                // the download response is closed, so a failed download leaves the remote file in
                // place.
                if (_deleteSource)
                {
                    traceInformation += Environment.NewLine + "Trying to delete remote file " + sourceFilePath;
                    ftpReq = (FtpWebRequest)WebRequest.Create(sourceFilePath);
                    ftpReq.Credentials = new NetworkCredential(_ftpUserName, _ftpPassword);
                    ftpReq.Method = WebRequestMethods.Ftp.DeleteFile;
                    ftpResp = (FtpWebResponse)ftpReq.GetResponse();
                    ftpResp.Close();
                    traceInformation += Environment.NewLine + "Remote file deleted " + sourceFilePath;
                }
            }
            catch (Exception e)
            {
                // The original exception is embedded as text in the message together with the
                // trace so far, not passed as InnerException.
                throw new Exception($"Download failed for remote path {sourceFilePath}. Exception: {e} {Environment.NewLine}{traceInformation}");
            }
            return traceInformation;
        }

        /// <summary>
        /// Rejects remote names that escape the local directory. With directory C:\in, the name
        /// ..\x gives the relative path ..\x and is rejected, as are names that resolve to the
        /// directory itself and results rooted on another drive. A null directory is treated as the
        /// current directory.
        /// </summary>
        private static string ResolveLocalFilePath(string localDirectory, string fileName)
        {
            var localFileName = Path.Combine(localDirectory ?? "", fileName);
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
        /// Applies the same mask conversion to any array of names and returns the matches in input
        /// order.
        /// </summary>
        public string[] FindFilesEmulator(string pattern, string[] names)
        {
            var matchingNames = new List<string>();
            var regEx = FindFilesPatternToRegex.Convert(pattern);
            foreach (var name in names)
            {
                if (regEx.IsMatch(name))
                {
                    matchingNames.Add(name);
                }
            }

            return matchingNames.ToArray();
        }
    }
}
