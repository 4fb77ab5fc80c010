/*
 * Declares the awaitable client contract for outgoing payments. It covers generating payments and
 * financial entries, validating invoices, regenerating single payments or batches, rebooking,
 * creating and marking exports, and reading pages, summaries and file content. It extends
 * IOutgoingPaymentApiServiceClient, so implementers must supply both forms of every operation.
 * Each Task-returning method takes the same parameter type as its blocking twin and yields the
 * same Response payload.
 */
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients
{
    public interface IOutgoingPaymentApiServiceAsyncClient : IOutgoingPaymentApiServiceClient
    {
        [MustUseReturnValue]
        Task<Response<CreateOutgoingPaymentsExportFileResult>> CreateOutgoingPaymentsExportFileAsync(CreateOutgoingPaymentsExportFileCommand command);

        [MustUseReturnValue]
        Task<Response<GenerateOutgoingPaymentResult>> GenerateOutgoingPaymentAsync(GenerateOutgoingPaymentCommand command);

        /// <summary>
        /// Returns OutgoingPaymentsBookingResult, the same type as RebookOutgoingPaymentsAsync, so
        /// both booking paths report in one shape.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<OutgoingPaymentsBookingResult>> GenerateOutgoingPaymentFinancialEntriesAsync(GenerateOutgoingPaymentFinancialEntriesCommand command);

        /// <summary>
        /// Yields the same GenerateOutgoingPaymentResult as GenerateOutgoingPaymentAsync and
        /// differs from it only in its command type.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GenerateOutgoingPaymentResult>> GenerateOutgoingPaymentFromEntriesAsync(GenerateOutgoingPaymentFromEntriesCommand command);

        [MustUseReturnValue]
        Task<Response<GetResult<OutgoingPayment>>> GetOutgoingPaymentAsync(GetOutgoingPaymentRequest request);

        [MustUseReturnValue]
        Task<Response<OutgoingPaymentsFileContentResult>> GetOutgoingPaymentsFileContentAsync(GetOutgoingPaymentsFileContentRequest request);

        [MustUseReturnValue]
        Task<Response<OutgoingPaymentsInBatchesSummary>> GetOutgoingPaymentsInBatchesSummaryAsync(GetOutgoingPaymentsInBatchesSummaryRequest request);

        [MustUseReturnValue]
        Task<Response<OutgoingPaymentPageResult>> GetOutgoingPaymentsPageAsync(GetOutgoingPaymentsPageRequest request);

        /// <summary>
        /// Returns a GenerateOutgoingPaymentFileResult rather than Unit, so marking payments
        /// exported gives the caller data to read.
        /// </summary>
        [MustUseReturnValue]
        Task<Response<GenerateOutgoingPaymentFileResult>> MarkOutgoingPaymentsExportedAsync(MarkOutgoingPaymentsExportedCommand command);

        [MustUseReturnValue]
        Task<Response<OutgoingPaymentsBookingResult>> RebookOutgoingPaymentsAsync(RebookOutgoingPaymentsCommand command);

        [MustUseReturnValue]
        Task<Response<RegenerateOutgoingPaymentResult>> RegenerateOutgoingPaymentAsync(RegenerateOutgoingPaymentCommand command);

        [MustUseReturnValue]
        Task<Response<RegenerateOutgoingPaymentBatchResult>> RegenerateOutgoingPaymentBatchesAsync(RegenerateOutgoingPaymentBatchesCommand command);

        [MustUseReturnValue]
        Task<Response<ValidateInvoicesForOutgoingPaymentResult>> ValidateInvoicesForOutgoingPaymentAsync(ValidateInvoicesForOutgoingPaymentCommand command);
    }
}
