/*
 * Builds and sends one HTML e-mail over SMTP using the export options of a step's settings. The
 * single-file overload wraps its optional attachment into a collection and calls the collection
 * overload, which adds each attachment, splits the semicolon-separated To and Bcc lists, connects,
 * authenticates only when credentials are given, and sends. Exceptions from MailKit are not caught
 * here and reach the caller.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Extensions;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace Qualara.SyncTool.Actions.EmailExportAction
{
    public class EmailSender
    {
        public void SendEmail(StepSettings settings, string overwriteDefaultSubject = null, string overwriteDefaultBody = null, string attachmentFileName = null)
        {
            // A null file name becomes an empty list, so the mail goes out with no attachment.
            SendEmail(
                settings,
                overwriteDefaultSubject,
                overwriteDefaultBody,
                attachmentFileName is null ? new string[0] : new[] { attachmentFileName }
            );
        }

        public void SendEmail(StepSettings settings, string overwriteDefaultSubject, string overwriteDefaultBody, IReadOnlyCollection<string> attachmentFileNames)
        {
            // export (not import) ...
            var exportOptions = settings.ExportCustomSqlOptions;

            var smtpServer = exportOptions.SmtpServer;
            var secureSocketOptions = SecureSocketOptions.Auto;

            // A missing or non-numeric port leaves port at 0, which is passed to Connect
            // unchanged.
            int.TryParse(exportOptions.Port, out int port);

            string user = exportOptions.SmtpUser;
            var password = CredentialManager.ResolveIfCredRef(exportOptions.SmtpPassword);

            var builder = new BodyBuilder();

            foreach (var attachmentFileName in attachmentFileNames)
            {
                builder.Attachments.Add(attachmentFileName);
            }

            // The override replaces the configured body entirely; null falls back to the
            // configured HTML body.
            builder.HtmlBody = overwriteDefaultBody ?? exportOptions.Body;

            // Create the e-mail                 
            var message = new MimeMessage();

            message.From.Add(new MailboxAddress("QUALARA SyncTool", exportOptions.FromEmailAddress));

            foreach( var toEmail in (exportOptions.ToEmailAddress??"").Split(';').WhereNotNullOrEmpty() )
            {
                message.To.Add(new MailboxAddress("", toEmail.Trim()));
            }
            foreach (var bccEmail in (exportOptions.BccEmailAddress ?? "").Split(';').WhereNotNullOrEmpty() )
            {
                message.Bcc.Add(new MailboxAddress("", bccEmail.Trim()));
            }

            message.Subject = overwriteDefaultSubject ?? exportOptions.Subject;
            message.Body = builder.ToMessageBody();

            var smtpClient = new SmtpClient();

            try
            {
                smtpClient.Connect(smtpServer, port, secureSocketOptions);

                // Both user and password must be non-blank; if either is missing the mail is sent
                // unauthenticated.
                if (!string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(password))
                {
                    smtpClient.Authenticate(user, password);
                }

                smtpClient.Send(message);
                smtpClient.Disconnect(true);
            }
            finally
            {
                // Runs on success and failure alike, so the connection is released even when
                // Connect, Authenticate or Send throws.
                smtpClient?.Dispose();
            }
        }
    }
}
