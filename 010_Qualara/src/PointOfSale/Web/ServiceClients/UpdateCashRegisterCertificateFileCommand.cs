/*
 * Multipart upload command sending a file for the certificate given by CertificateId, with its
 * password, file name and content stream all required.
 */
using System.IO;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Upload;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdateCashRegisterCertificateFileCommand : ICommand, IMultipartUploadCommand
    {
        public required int CertificateId { get; set; }

        public required string CertificatePassword { get; set; }

        public required string FileName { get; set; }

        public required Stream FileRepresentation { get; set; }
    }
}
