/*
 * Outcome of booking draft entries: a result code, per-appendix validation results, a nullable
 * booking operation id, the export targets reached, and two Optional lists of export and
 * export-validation errors.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients
{
	public class BookDraftEntriesResult
    {
        public IReadOnlyList<ValidateAppendixResult> AppendixResults { get; set; }

        public int? BookingOperationId { get; set; }

        public IReadOnlyList<AccountingEntriesExportTarget> ExportedTo { get; set; }
        public Optional<IList<DraftEntriesExportErrorInfo>> ExportErrors { get; set; }
        public Optional<IList<DraftEntriesExportErrorInfo>> ExportValidationErrors { get; set; }
        public BookDraftEntriesResultCode ResultCode { get; set; }
    }
}
