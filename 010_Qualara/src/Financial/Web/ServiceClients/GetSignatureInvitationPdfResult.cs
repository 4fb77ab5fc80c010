/*
 * Result carrying a PDF as a stream, its file name, and a result code.
 */
using System.IO;

namespace Qualara.Financial.Web.ServiceClients
{
    public class GetSignatureInvitationPdfResult
    {
        public string FileName { get; set; }

        public Stream PdfStream { get; set; }

        public GetSignatureInvitationPdfResultCode ResultCode { get; set; }
    }
}
