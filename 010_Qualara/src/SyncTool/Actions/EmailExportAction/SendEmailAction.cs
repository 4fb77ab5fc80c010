/*
 * Sends the step's configured e-mail, attaching the local files matched by the parameter-expanded
 * file mask. A blank mask sends the mail without attachments; otherwise the mask is resolved in
 * the configured folder, or the current directory when none is set. Unmatched mask entries either
 * abort the step with an error or, with IgnoreMissingFile, are noted in the job result and the
 * matched files are sent. The actual send goes through EmailSender, and its failures are turned
 * into a model error and a job result entry instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Qualara.Core.Contract.Logging;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.EmailExportAction
{
    public class SendEmailAction : BaseAction
    {
        public override string ActionName { get; } = "Send E-mail";

        public SendEmailAction(ModelController modelController) : base(modelController)
        {
            SupportEmail = true;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionExportEmail;
        }

        public override List<ParameterInfo> GetParameters()
        {
            var parameters = base.GetParameters();
            parameters.Add(IgnoreMissingFileParameter());
            return parameters;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // The base step runs first, before settings are read and files resolved.
            base.ProcessInternal(cancellationToken);

            var settings = Model.Settings.GetSelectedStepSettings();

            // export ...
            var exportOptions = settings.ExportCustomSqlOptions;
            // Parameter placeholders are replaced before the blank check, so a mask made only of a
            // parameter that expands to nothing also sends without attachment.
            var fileMask = _modelController.ReplaceParameterValues(exportOptions.LocalFileMask);

            if (string.IsNullOrWhiteSpace(fileMask))
            {
                // no file mask => e-mail without attachment
                Send(settings, Array.Empty<string>());
                return;
            }

            var workingDirectory = string.IsNullOrWhiteSpace(exportOptions.LocalFilePath)
                ? Environment.CurrentDirectory
                : _modelController.ReplaceParameterValues(exportOptions.LocalFilePath);

            var files = LocalFileSet.Resolve(workingDirectory, fileMask);

            // Example: mask entries "a.csv;b.csv" with only a.csv present gives one unmatched
            // entry; without IgnoreMissingFile no mail is sent at all, even though a.csv exists.
            if (files.UnmatchedEntries.Count > 0)
            {
                var unmatchedPattern = string.Join(";", files.UnmatchedEntries);
                var ignoreMissingFile = GetIgnoreMissingFile(settings);

                if (!ignoreMissingFile)
                {
                    var message = $"No e-mail sent: no file matching '{unmatchedPattern}' in '{workingDirectory}'";
                    Model.AddError(message);
                    AddToJobResult(message);
                    return;
                }

                AddToJobResult($"No file matching '{unmatchedPattern}' in '{workingDirectory}' — ignored (IgnoreMissingFile)");

                // With IgnoreMissingFile set and every entry unmatched, the step ends without mail
                // and without an error.
                if (files.Files.Count == 0)
                {
                    AddToJobResult("No e-mail sent: none of the files in LocalFileMask were found");
                    return;
                }
            }

            Send(settings, files.Files);
        }

        private void Send(StepSettings settings, IReadOnlyList<string> attachmentFileNames)
        {
            var emailAddress = settings.ExportCustomSqlOptions.ToEmailAddress;
            // Only file names, not folders, appear in the job result text.
            var attachmentInfo = string.Join(", ", attachmentFileNames.Select(Path.GetFileName));

            try
            {
                new EmailSender().SendEmail(settings, null, null, attachmentFileNames);
                AddToJobResult(attachmentFileNames.Count == 0
                    ? "Email sent successfully without attachment to " + emailAddress
                    : $"Email sent successfully with {attachmentFileNames.Count} attachment(s) ({attachmentInfo}) to {emailAddress}");
            }
            catch (Exception e)
            {
                // The whole exception, including stack trace, goes into the error; the job result
                // line repeats it after the attachment names.
                var message = $"Email could not be sent {e}";
                Model.AddError(message);
                AddToJobResult("Email could not be sent: " + "Attachments " + attachmentInfo + " Error: " + message);
            }
        }
    }
}
