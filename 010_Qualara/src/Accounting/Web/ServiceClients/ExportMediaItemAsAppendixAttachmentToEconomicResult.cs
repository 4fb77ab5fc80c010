/*
 * Outcome of attaching a media item in Economic: a success flag, a message and a result code.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ExportMediaItemAsAppendixAttachmentToEconomicResult
{
    public bool IsSuccess { get; set; }
    public string Message { get; set; }
    public ExportMediaItemAsAppendixAttachmentToEconomicResultCode ResultCode { get; set; }
}
