/*
 * Declares the blocking client contract for the outgoing payment workflow. It covers generating
 * payments from commands or existing entries, validating invoices, booking and rebooking financial
 * entries, regenerating single payments and batches, creating and marking export files, and paged
 * or summary reads. Every method takes exactly one command or request object and returns a
 * Response carrying a result type, and no member returns Unit.
 */
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IOutgoingPaymentApiServiceClient
    {
        [MustUseReturnValue]
        Response<CreateOutgoingPaymentsExportFileResult> CreateOutgoingPaymentsExportFile(CreateOutgoingPaymentsExportFileCommand command);

        [MustUseReturnValue]
        Response<GenerateOutgoingPaymentResult> GenerateOutgoingPayment(GenerateOutgoingPaymentCommand command);

        [MustUseReturnValue]
        Response<OutgoingPaymentsBookingResult> GenerateOutgoingPaymentFinancialEntries(GenerateOutgoingPaymentFinancialEntriesCommand command);

        [MustUseReturnValue]
        Response<GenerateOutgoingPaymentResult> GenerateOutgoingPaymentFromEntries(GenerateOutgoingPaymentFromEntriesCommand command);

        /// <summary>
        /// Wraps the single payment in GetResult, unlike the other reads, which return dedicated
        /// page, summary or file-content types.
        /// </summary>
        [MustUseReturnValue]
        Response<GetResult<OutgoingPayment>> GetOutgoingPayment(GetOutgoingPaymentRequest request);

        [MustUseReturnValue]
        Response<OutgoingPaymentsFileContentResult> GetOutgoingPaymentsFileContent(GetOutgoingPaymentsFileContentRequest request);

        [MustUseReturnValue]
        Response<OutgoingPaymentsInBatchesSummary> GetOutgoingPaymentsInBatchesSummary(GetOutgoingPaymentsInBatchesSummaryRequest request);

        [MustUseReturnValue]
        Response<OutgoingPaymentPageResult> GetOutgoingPaymentsPage(GetOutgoingPaymentsPageRequest request);

        [MustUseReturnValue]
        Response<GenerateOutgoingPaymentFileResult> MarkOutgoingPaymentsExported(MarkOutgoingPaymentsExportedCommand command);

        [MustUseReturnValue]
        Response<OutgoingPaymentsBookingResult> RebookOutgoingPayments(RebookOutgoingPaymentsCommand command);

        /// <summary>
        /// Regenerating a single payment and regenerating batches return different result types, so
        /// their outcomes are handled separately.
        /// </summary>
        [MustUseReturnValue]
        Response<RegenerateOutgoingPaymentResult> RegenerateOutgoingPayment(RegenerateOutgoingPaymentCommand command);

        [MustUseReturnValue]
        Response<RegenerateOutgoingPaymentBatchResult> RegenerateOutgoingPaymentBatches(RegenerateOutgoingPaymentBatchesCommand command);

        [MustUseReturnValue]
        Response<ValidateInvoicesForOutgoingPaymentResult> ValidateInvoicesForOutgoingPayment(ValidateInvoicesForOutgoingPaymentCommand command);
    }
}
