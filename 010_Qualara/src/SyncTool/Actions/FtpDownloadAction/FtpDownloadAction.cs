/*
 * Step action that downloads remote files for the selected step. ProcessInternal runs the base
 * processing and reads the step's ExportCustomSqlOptions. It then picks the FTP or SFTP downloader
 * by FtpType and adds that downloader's trace to the job result.
 */
using System;
using System.Threading;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.FtpDownloadAction
{
    public class FtpDownloadAction : BaseAction
    {
        public override string ActionName => "FTP Download";

        public FtpDownloadAction(ModelController modelController) : base(modelController)
        {
            SupportFtp = true;
            SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionFTPDownload;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            StepSettings settings = Model.Settings.GetSelectedStepSettings();
            var options = settings.ExportCustomSqlOptions;
            // With no host configured, the step does nothing beyond base processing and raises no
            // error.
            if (string.IsNullOrWhiteSpace(options.FtpHost))
            {
                return;
            }
            // A null LocalFilePath falls back to the current directory and passes this check; only
            // an empty or whitespace path throws. The downloaders still receive the original
            // LocalFilePath.
            if (string.IsNullOrWhiteSpace(settings.ExportCustomSqlOptions.LocalFilePath ?? Environment.CurrentDirectory))
            {
                throw new Exception("Source directory be null");
            }
            IDownloadFromFtp manager;
            switch (options.FtpType)
            {
                case FtpType.Ftp:
                {
                    var downloadFromFtp = new DownloadFromFtp(options);
                    manager = downloadFromFtp;
                    break;
                }
                // Any FtpType other than Ftp, including Sftp, uses the SFTP downloader.
                default:
                {
                    var downloadFromSftp = new DownloadFromSftp(options);
                    manager = downloadFromSftp;
                    break;
                }
            }

            var jobResult = manager.Download();
            AddToJobResult(jobResult);
        }
    }
}
