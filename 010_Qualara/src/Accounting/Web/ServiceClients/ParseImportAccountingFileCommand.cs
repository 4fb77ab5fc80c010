/*
 * Command to parse an uploaded import accounting file sent as Base64 text, with its file name and
 * whether the first row is a header.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using System.Text;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ParseImportAccountingFileCommand : ICommandWithResult<ParseImportAccountingFileResult>
    {
        /// <summary>
        /// Encoding is Optional and may be left unset; the result lists parsed columns and entries.
        /// </summary>
        public Optional<ParseImportAccountingFileEncodingKind> Encoding { get; set; }
        public required string FileContentBase64 { get; set; }
        public required string FileName { get; set; }
        public required bool IncludesHeader { get; set; }
    }
}
