/*
 * Step action that uploads local files matching a mask to an FTP or SFTP server and then archives
 * or deletes each uploaded file. ProcessInternal resolves the local directory and mask through
 * parameter substitution and expands them with LocalFileSet. It stops on unmatched mask entries,
 * or only notes them when IgnoreMissingFile is set. Each file is uploaded and then passed to
 * ArchiveOrDeleteUploadedFile, which may also prune old archive files. An upload that throws ends
 * the loop, so later files stay where they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Renci.SshNet;
using ExhaustiveMatching;
using System.IO;

namespace Qualara.SyncTool.Actions.FtpUploadAction
{
    public class FtpUploadAction : BaseAction
    {
        public const string ArchiveSubfolderParameterName = "ArchiveSubfolder";
        public const string ArchiveRetentionDaysParameterName = "ArchiveRetentionDays";

        // Set per run: when several local files match, each keeps its own name on the FTP server.
        private bool _uploadsSeveralFiles;

        public override string ActionName => "FTP Upload";

        /// <summary>
        /// Adds the archive subfolder, archive retention days and ignore-missing-file parameters to
        /// those of the base action.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();
            parameters.Add(new ParameterInfo { ParameterName = ArchiveSubfolderParameterName });
            parameters.Add(new ParameterInfo { ParameterName = ArchiveRetentionDaysParameterName });
            parameters.Add(IgnoreMissingFileParameter());
            return parameters;
        }

        public FtpUploadAction(ModelController modelController) : base(modelController)
        {
            SupportFtp = true;
            SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionFTPUpload;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            StepSettings settings = Model.Settings.GetSelectedStepSettings();
            var options = settings.ExportCustomSqlOptions;
            if (string.IsNullOrWhiteSpace(options.FtpHost))
            {
                return;
            }
            // A blank LocalFilePath means the current directory; otherwise the value goes through
            // _modelController.SetParameters, as the mask does on the next line.
            var localDirectory = string.IsNullOrWhiteSpace(options.LocalFilePath)
                ? Environment.CurrentDirectory : _modelController.SetParameters(options.LocalFilePath);
            var fileMask = _modelController.SetParameters(options.LocalFileMask);
            if (string.IsNullOrWhiteSpace(fileMask))
            {
                throw new Exception("Local file mask cannot be null");
            }

            var resolution = LocalFileSet.Resolve(localDirectory, fileMask);
            // Without IgnoreMissingFile, any unmatched mask entry aborts the step before anything
            // is uploaded, even files that did match. With it, the unmatched entries are joined
            // with semicolons in a note and the matched files are still uploaded.
            if (resolution.UnmatchedEntries.Count > 0)
            {
                var missingEntries = string.Join(";", resolution.UnmatchedEntries);
                if (!GetIgnoreMissingFile(settings))
                {
                    var message = $"Nothing uploaded: no file matching '{missingEntries}' in '{localDirectory}'";
                    Model.AddError(message, null);
                    AddToJobResult(message);
                    return;
                }
                AddToJobResult($"No file matching '{missingEntries}' in '{localDirectory}' — ignored (IgnoreMissingFile)");
            }

            // Computed once before the loop, so every file in this run sees the same value.
            _uploadsSeveralFiles = resolution.Files.Count() > 1;
            foreach (string fullFileName in resolution.Files)
            {
                // Ftp and Sftp are the only handled types; any other value throws through
                // ExhaustiveMatch.
                switch (settings.ExportCustomSqlOptions.FtpType)
                {
                    case FtpType.Ftp:
                        UploadFtpFile(settings, fullFileName);
                        break;
                    case FtpType.Sftp:
                        UploadSftpFile(settings, fullFileName);
                        break;
                    default:
                        throw ExhaustiveMatch.Failed(settings.ExportCustomSqlOptions.FtpType);
                }
                // Runs only when the upload call returned without throwing.
                ArchiveOrDeleteUploadedFile(settings, localDirectory, fullFileName);
            }
        }

        /// <summary>
        /// An archive subfolder takes precedence: the file is moved there and DeleteSource is not
        /// consulted. Without a subfolder, DeleteSource decides whether the file is deleted;
        /// otherwise the file stays in place.
        /// </summary>
        private void ArchiveOrDeleteUploadedFile(StepSettings settings, string directory, string fullFileName)
        {
            string archiveSubfolder = settings.GetParameterValue(ArchiveSubfolderParameterName);
            if (!string.IsNullOrWhiteSpace(archiveSubfolder))
            {
                // The subfolder is resolved relative to the local directory and created if it does
                // not exist.
                string archiveDirectory = Path.Combine(directory, archiveSubfolder);
                Directory.CreateDirectory(archiveDirectory);
                string archived = Path.Combine(archiveDirectory, Path.GetFileName(fullFileName));
                // An earlier archived copy with the same name is deleted first, because File.Move
                // does not overwrite an existing destination.
                if (File.Exists(archived))
                {
                    File.Delete(archived);
                }
                File.Move(fullFileName, archived);
                AddToJobResult("Archived " + Path.GetFileName(fullFileName) + " to " + archiveDirectory);
                // Pruning runs after every archived file, not once per run.
                PruneArchive(settings, archiveDirectory);
                return;
            }
            if (settings.ExportCustomSqlOptions.DeleteSource)
            {
                File.Delete(fullFileName);
            }
        }

        /// <summary>
        /// Deletes top-level files in the archive directory whose last write time is older than the
        /// retention period; a null, zero or negative value turns pruning off. With 7 days, a file
        /// last written 8 days ago is removed and one written 6 days ago is kept.
        /// </summary>
        private void PruneArchive(StepSettings settings, string archiveDirectory)
        {
            int? retentionDays = settings.GetIntParameterValueOrNull(ArchiveRetentionDaysParameterName);
            if (!retentionDays.HasValue || retentionDays.Value <= 0)
            {
                return;
            }
            var cutoff = DateTime.Now.AddDays(-retentionDays.Value);
            foreach (string file in Directory.EnumerateFiles(archiveDirectory))
            {
                if (File.GetLastWriteTime(file) < cutoff)
                {
                    File.Delete(file);
                    AddToJobResult($"Pruned archived file older than {retentionDays} days: {Path.GetFileName(file)}");
                }
            }
        }

        private void UploadFtpFile(StepSettings settings, string fileName)
        {
            using (WebClient client = new WebClient())
            {
                // With several files, each keeps its local name; with a single file,
                // RemoteFileMask after parameter replacement becomes the remote name.
                var remoteFileMask = _uploadsSeveralFiles
                    ? Path.GetFileName(fileName)
                    : _modelController.ReplaceParameterValues(settings.ExportCustomSqlOptions.RemoteFileMask);
                client.Credentials = new NetworkCredential(settings.ExportCustomSqlOptions.FtpUserName, CredentialManager.ResolveIfCredRef(settings.ExportCustomSqlOptions.FtpPassword) ?? string.Empty);
                var remoteFileName = settings.ExportCustomSqlOptions.FtpHost + settings.ExportCustomSqlOptions.RemoteFilePath + remoteFileMask;
                try
                {
                    AddToJobResult("Trying to upload " + fileName + " to " + remoteFileName);
                    byte[] res = client.UploadFile(remoteFileName, "STOR", fileName);
                    var response = System.Text.Encoding.ASCII.GetString(res);
                    AddToJobResult("Upload response " + response);
                    // The reply bytes are decoded as ASCII, and any non-blank reply is treated as
                    // a failure.
                    if (string.IsNullOrWhiteSpace(response))
                    {
                        AddToJobResult("File uploaded successfully: Local " + fileName + " Remote " + remoteFileName);
                    }
                    else
                    {
                        throw new Exception(response);
                    }
                }
                catch (Exception e)
                {
                    // Every failure, including the non-blank reply thrown above, surfaces as one
                    // exception that names the remote URL and carries the original as
                    // InnerException.
                    throw new Exception("Cannot upload to ftp " + remoteFileName, e);
                }
            }
        }

        /// <summary>
        /// Opens a new SFTP connection for each file, uploads the file under RemoteFilePath with
        /// its local name and overwriting enabled, and reports each stage through
        /// Model.Information.
        /// </summary>
        private void UploadSftpFile(StepSettings settings, string fullFileName)
        {
            ExportCustomSqlOptions exportCustomSqlOptions = settings.ExportCustomSqlOptions;
            ConnectionInfo sshCredentials = SftpConnectionFactory.Create(exportCustomSqlOptions);
            string outputFileName = string.Empty;
            try
            {
                using (SftpClient sftpClient = new SftpClient(sshCredentials))
                {
                    Model.Information = Properties.Resource.StatusSftpConnecting;
                    sftpClient.Connect();
                    // When IsConnected is false after Connect, the upload block is skipped without
                    // an exception.
                    if (sftpClient.IsConnected)
                    {
                        Model.Information = Properties.Resource.StatusConnected;
                        using (var fileStream = File.OpenRead(fullFileName))
                        {
                            Model.Information = Properties.Resource.StatusUploadingFile;
                            var fileName = Path.GetFileName(fullFileName);
                            outputFileName = exportCustomSqlOptions.RemoteFilePath;
                            // Appends a slash when it is missing: out plus a.csv gives out/a.csv,
                            // and an empty RemoteFilePath leaves just a.csv.
                            if (!string.IsNullOrEmpty(outputFileName) && !outputFileName.EndsWith("/"))
                            {
                                outputFileName += "/";
                            }
                            outputFileName += fileName;
                            sftpClient.UploadFile(fileStream, outputFileName, true);
                            var jobInfo = $"OutputFileName: {fullFileName} uploaded to host {exportCustomSqlOptions.FtpHost} remote path {outputFileName}";
                            AddToJobResult(jobInfo);
                            Model.Information = jobInfo;
                        }
                    }
                    sftpClient.Disconnect();
                }
            }
            catch (Renci.SshNet.Common.SshConnectionException e)
            {
                // Connection errors go to both the job result and the model error list, while
                // other exceptions go only to the model error list; both are rethrown.
                var error = $"DiscountReason: {e.DisconnectReason}{Environment.NewLine}"
                    + $"Source: {e.Source} Data: {e.Data} Message: {e.Message}{Environment.NewLine}"
                    + $"Message: {e.Message} ";
                AddToJobResult("Upload error" + error);
                Model.AddError(error);
                throw;
            }
            catch (Exception e)
            {
                // outputFileName is still empty here if the failure happened before the remote
                // path was built.
                var error = $"Source: {e.Source} Data: {e.Data} Message: {e.Message}{Environment.NewLine}"
                    + $"OutputFileName: {fullFileName} uploaded to host {exportCustomSqlOptions.FtpHost} remote path {outputFileName}";
                Model.AddError(error);
                throw;
            }
        }
    }
}
