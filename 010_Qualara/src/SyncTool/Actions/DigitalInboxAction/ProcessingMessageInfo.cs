/*
 * Bundles one message's local file, email, parsed invoice and duplicate identifiers with a text
 * log that ToString returns.
 */
using Qualara.Communication.Web.ServiceClients;
using System;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class ProcessingMessageInfo
    {
        public string LocalFile { get; set; }
        public IncomingEmailMessage EmailMessage { get; set; }
        public ParsedPdfResult ParsedPdfResult { get; set; }
        public string DuplicateInvoiceIdentifiers { get; set; }
        public string LogInfo;
        /// <summary>
        /// Each entry ends with a newline; concatenation treats a null LogInfo as empty.
        /// </summary>
        public void AppendToLogInfo(string logInfo)
        {
            LogInfo += logInfo + Environment.NewLine;
        }
        public override string ToString()
        {
            return LogInfo + Environment.NewLine;
        }
    }
}
