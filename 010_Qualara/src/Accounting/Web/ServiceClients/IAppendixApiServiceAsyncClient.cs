/*
 * Declares the awaitable client contract for appendices and, by extending
 * IAppendixApiServiceClient, also requires whatever that interface declares. Each method takes one
 * request or command object and returns a Task of a Response. The calls book draft entries, change
 * an appendix number, check booking, export and financial-entry state, create the next appendix
 * for a draft, read appendices in several ways, and link incoming email or report attachment
 * changes.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

public interface IAppendixApiServiceAsyncClient : IAppendixApiServiceClient
{
	/// <summary>
	/// The single-appendix and multi-appendix booking calls share the BookDraftEntriesResult type,
	/// so callers can handle both outcomes the same way.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<BookDraftEntriesResult>> BookDraftEntriesForAppendixAsync(BookDraftEntriesForAppendixCommand command);

	[MustUseReturnValue]
	Task<Response<BookDraftEntriesResult>> BookDraftEntriesForAppendixesAsync(BookDraftEntriesForAppendixesCommand command);

	/// <summary>
	/// This wraps a ChangeAppendixNumberResultCode in CommandResult, unlike every other command
	/// here, which returns a plain result type or Unit.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<CommandResult<ChangeAppendixNumberResultCode>>> ChangeAppendixNumberAsync(ChangeAppendixNumberCommand command);

	/// <summary>
	/// Both batch checks return a list of KeyedResult&lt;int, bool&gt;, giving one flag per int
	/// key, instead of the single bool that CheckAppendixExportedToEconomicAsync returns.
	/// </summary>
	[MustUseReturnValue]
	Task<Response<IList<KeyedResult<int, bool>>>> CheckAppendixesAutomaticBookingFailedAsync(CheckAppendixesAutomaticBookingFailedRequest request);

	[MustUseReturnValue]
	Task<Response<IList<KeyedResult<int, bool>>>> CheckAppendixesBookedAsync(CheckAppendixesBookedRequest request);

	[MustUseReturnValue]
	Task<Response<bool>> CheckAppendixExportedToEconomicAsync(CheckAppendixExportedToEconomicRequest request);

	[MustUseReturnValue]
	Task<Response<CheckAppendixHasFinancialEntriesResult>> CheckAppendixHasFinancialEntriesAsync(CheckAppendixHasFinancialEntriesRequest request);

	[MustUseReturnValue]
	Task<Response<CreateAppendixResult>> CreateNextAppendixForDraftAsync(CreateNextAppendixForDraftCommand command);

	[MustUseReturnValue]
	Task<Response<ExportMediaItemAsAppendixAttachmentToEconomicResult>> ExportMediaItemAsAppendixAttachmentToEconomicAsync(ExportMediaItemAsAppendixAttachmentToEconomicCommand command);

	[MustUseReturnValue]
	Task<Response<GetResult<Appendix>>> GetAppendixAsync(GetAppendixRequest request);

	[MustUseReturnValue]
	Task<Response<GetResult<Appendix>>> GetAppendixByNumberAsync(GetAppendixByNumberRequest request);

	[MustUseReturnValue]
	Task<Response<AppendixPageResult>> GetAppendixPageAsync(GetAppendixPageRequest request);

	[MustUseReturnValue]
	Task<Response<GetAppendixSumAmountResult>> GetAppendixSumAmountAsync(GetAppendixSumAmountRequest request);

	[MustUseReturnValue]
	Task<Response<List<KeyedResult<int, AppendixAttachmentInfo>>>> GetFirstPdfAttachmentInfosByAppendixNumbersAsync(GetFirstPdfAttachmentInfosByAppendixNumbersRequest request);

	[MustUseReturnValue]
	Task<Response<LinkIncomingEmailToEntityResult>> LinkIncomingEmailToAppendixAsync(LinkIncomingEmailToAppendixCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> NotifyAppendixSourcesAttachmentsChangedAsync(NotifyAppendixSourcesAttachmentsChangedCommand command);

	[MustUseReturnValue]
	Task<Response<Unit>> StartAppendixSettlementAtBookingAsync(StartAppendixSettlementAtBookingCommand command);
}
