/*
 * Plain record for one attachment row, used for both source data and existing destination
 * attachments.
 */
namespace Qualara.SyncTool.Actions.FinancialAppendixAttachmentImportAction;

public class ExternalFinancialAppendixAttachment
{
    public string AltAppendixNumber { get; set; }
    public string AttachmentName { get; set; }
    public string AttachmentFilePath { get; set; }
}
