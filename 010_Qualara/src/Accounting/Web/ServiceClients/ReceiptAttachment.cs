/*
 * File name, MIME type and media item id of a receipt's attachment.
 */
using Qualara.Core.Contract.Api.Audit;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ReceiptAttachment 
    {
        public string FileName { get; set; }
        public int MediaItemId { get; set; }
        public string MimeType { get; set; }
    }
}
