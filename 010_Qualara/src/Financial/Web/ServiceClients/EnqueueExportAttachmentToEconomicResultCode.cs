/*
 * Result codes for enqueueing an attachment export, numbered 1 to 5.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum EnqueueExportAttachmentToEconomicResultCode 
    {
        Success = 1,
        AlreadyExported,
        AppendixNumberNotDefined,
        FileTypeNotSupported,
        AppendixNotExportedToEconomic
    }
}
