/*
 * Gives point-of-sale code typed calls to the server's settlement operations. Each operation
 * appears twice: an awaitable method that returns the sender's Task, and a blocking method that
 * returns the deserialized result. Both methods of a pair send the same request or command object
 * under the segments "pos", "settlement" and one operation name. Every call, reads included, is a
 * POST through the _httpSender inherited from WebClient. Only the blocking methods log failures,
 * as warnings, and each then rethrows the original exception.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.PointOfSale.Web.ServiceClients;

/// <summary>
/// One object implements both the async and the blocking client interface. The base is closed over
/// the async interface, and that is why Service below has that type.
/// </summary>
internal class SettlementApiServiceClient :
	WebClient<ISettlementApiServiceAsyncClient>,
	ISettlementApiServiceAsyncClient,
	ISettlementApiServiceClient
{
	/// <summary>
	/// The constructor hands configuration, logger and sender straight to the base. The _log and
	/// _httpSender fields used by every method here come from that base, not from this class.
	/// </summary>
	public SettlementApiServiceClient(
		WebClientConfiguration config,
		ILog<SettlementApiServiceClient> log,
		IHttpSender httpSender)
		: base(config, log, httpSender)
	{

	}

	/// <summary>
	/// Returning this makes the base's Service view and this client the same instance, so no
	/// separate proxy object exists.
	/// </summary>
	public override ISettlementApiServiceAsyncClient Service => this;

	/// <summary>
	/// This method is not declared async, so the sender's task is returned as is. An exception that
	/// PostAsync throws before it produces a task reaches the caller at once. Failures inside the
	/// task show up only when the caller awaits it, and neither kind is logged here.
	/// </summary>
	public Task<Response<int>> CreateSettlementAsync( CreateSettlementCommand command )
	{
		var task = _httpSender.PostAsync<Response<int>>(command, "pos", "settlement", "createSettlement");
		task.ConfigureAwait(false);

		return task;
	}

	/// <summary>
	/// The int inside the Response envelope is passed back exactly as deserialized; this method
	/// never inspects it.
	/// </summary>
	public Response<int> CreateSettlement( CreateSettlementCommand command )
	{
		try
		{
			return _httpSender.Post<Response<int>>(command, "pos", "settlement", "createSettlement");
		}
		catch (Exception e)
		{
			// The warning is written before the rethrow, so a failed create is recorded here and
			// still reaches the caller's own handling.
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// The discard result code sits directly in the Response envelope. The restart, retry and
	/// update operations further down wrap their codes in CommandResult instead.
	/// </summary>
	public Task<Response<DiscardSettlementResultCode>> DiscardSettlementAsync(DiscardSettlementCommand command)
	{
		var task = _httpSender.PostAsync<Response<DiscardSettlementResultCode>>(command, "pos", "settlement", "discardSettlement");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<DiscardSettlementResultCode> DiscardSettlement(DiscardSettlementCommand command)
	{
		try
		{
			return _httpSender.Post<Response<DiscardSettlementResultCode>>(command, "pos", "settlement", "discardSettlement");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// This existence check is a read, yet it still goes out as a POST with the request object as
	/// its body, the same as the commands.
	/// </summary>
	public Task<Response<bool>> GetIsUnsettledItemsExistsAsync(GetIsUnsettledItemsExistsRequest request)
	{
		var task = _httpSender.PostAsync<Response<bool>>(request, "pos", "settlement", "getIsUnsettledItemsExists");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<bool> GetIsUnsettledItemsExists(GetIsUnsettledItemsExistsRequest request)
	{
		try
		{
			return _httpSender.Post<Response<bool>>(request, "pos", "settlement", "getIsUnsettledItemsExists");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// This is the only operation here that expects a ResponseList rather than a Response. Each
	/// element is a KeyedResult pairing an int key with a Settlement. Both forms must name this
	/// same generic type, because it drives deserialization.
	/// </summary>
	public Task<ResponseList<KeyedResult<int, Settlement>>> GetProblemSettlementsAsync(GetProblemSettlementsRequest request)
	{
		var task = _httpSender.PostAsync<ResponseList<KeyedResult<int, Settlement>>>(request, "pos", "settlement", "getProblemSettlements");
		task.ConfigureAwait( false );

		return task;
	}

	public ResponseList<KeyedResult<int, Settlement>> GetProblemSettlements(GetProblemSettlementsRequest request)
	{
		try
		{
			return _httpSender.Post<ResponseList<KeyedResult<int, Settlement>>>(request, "pos", "settlement", "getProblemSettlements");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// GetResult&lt;Settlement&gt; wraps the settlement inside the envelope.
	/// GetSettlementByIdentifier returns the same type through a different operation name, so
	/// callers can handle both results alike.
	/// </summary>
	public Task<Response<GetResult<Settlement>>> GetSettlementAsync(GetSettlementRequest request)
	{
		var task = _httpSender.PostAsync<Response<GetResult<Settlement>>>(request, "pos", "settlement", "getSettlement");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<GetResult<Settlement>> GetSettlement(GetSettlementRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<Settlement>>>(request, "pos", "settlement", "getSettlement");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	public Task<Response<GetResult<SettlementAccountingFlowRelation>>> GetSettlementAccountingFlowRelationAsync(GetSettlementAccountingFlowRelationRequest request)
	{
		var task = _httpSender.PostAsync<Response<GetResult<SettlementAccountingFlowRelation>>>(request, "pos", "settlement", "getSettlementAccountingFlowRelation");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<GetResult<SettlementAccountingFlowRelation>> GetSettlementAccountingFlowRelation(GetSettlementAccountingFlowRelationRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<SettlementAccountingFlowRelation>>>(request, "pos", "settlement", "getSettlementAccountingFlowRelation");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// This page of accounting flow relations comes back as a dedicated page result type inside a
	/// single Response, not as a ResponseList.
	/// </summary>
	public Task<Response<SettlementAccountingFlowRelationPageResult>> GetSettlementAccountingFlowRelationPageAsync(GetSettlementAccountingFlowRelationPageRequest request)
	{
		var task = _httpSender.PostAsync<Response<SettlementAccountingFlowRelationPageResult>>(request, "pos", "settlement", "getSettlementAccountingFlowRelationPage");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<SettlementAccountingFlowRelationPageResult> GetSettlementAccountingFlowRelationPage(GetSettlementAccountingFlowRelationPageRequest request)
	{
		try
		{
			return _httpSender.Post<Response<SettlementAccountingFlowRelationPageResult>>(request, "pos", "settlement", "getSettlementAccountingFlowRelationPage");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// Only the request type and the operation name differ from GetSettlementAsync; the result type
	/// is identical.
	/// </summary>
	public Task<Response<GetResult<Settlement>>> GetSettlementByIdentifierAsync(GetSettlementByIdentifierRequest request)
	{
		var task = _httpSender.PostAsync<Response<GetResult<Settlement>>>(request, "pos", "settlement", "getSettlementByIdentifier");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<GetResult<Settlement>> GetSettlementByIdentifier(GetSettlementByIdentifierRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<Settlement>>>(request, "pos", "settlement", "getSettlementByIdentifier");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	public Task<Response<GetResult<SettlementModel>>> GetSettlementModelAsync(GetSettlementModelRequest request)
	{
		var task = _httpSender.PostAsync<Response<GetResult<SettlementModel>>>(request, "pos", "settlement", "getSettlementModel");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<GetResult<SettlementModel>> GetSettlementModel(GetSettlementModelRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<SettlementModel>>>(request, "pos", "settlement", "getSettlementModel");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// The precondition result arrives wrapped in GetResult, like the other single-item reads in
	/// this class.
	/// </summary>
	public Task<Response<GetResult<SettlementPrecondition>>> GetSettlementPreconditionAsync(GetSettlementPreconditionRequest request)
	{
		var task = _httpSender.PostAsync<Response<GetResult<SettlementPrecondition>>>(request, "pos", "settlement", "getSettlementPrecondition");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<GetResult<SettlementPrecondition>> GetSettlementPrecondition(GetSettlementPreconditionRequest request)
	{
		try
		{
			return _httpSender.Post<Response<GetResult<SettlementPrecondition>>>(request, "pos", "settlement", "getSettlementPrecondition");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// The settlements page uses its own SettlementPagedResult type, which is distinct from the
	/// page type used for accounting flow relations above.
	/// </summary>
	public Task<Response<SettlementPagedResult>> GetSettlementsPageAsync(GetSettlementsPageRequest request)
	{
		var task = _httpSender.PostAsync<Response<SettlementPagedResult>>(request, "pos", "settlement", "getSettlementsPage");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<SettlementPagedResult> GetSettlementsPage(GetSettlementsPageRequest request)
	{
		try
		{
			return _httpSender.Post<Response<SettlementPagedResult>>(request, "pos", "settlement", "getSettlementsPage");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// Unit carries no data, so a successful link returns only the Response envelope to the caller.
	/// </summary>
	public Task<Response<Unit>> LinkSettlementItemsAsync(LinkSettlementItemsCommand command)
	{
		var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "settlement", "linkSettlementItems");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<Unit> LinkSettlementItems(LinkSettlementItemsCommand command)
	{
		try
		{
			return _httpSender.Post<Response<Unit>>(command, "pos", "settlement", "linkSettlementItems");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// Perform and rebook each return a dedicated result type rather than a CommandResult. The
	/// client passes that result through without checking it.
	/// </summary>
	public Task<Response<PerformSettlementResult>> PerformSettlementAsync(PerformSettlementCommand command)
	{
		var task = _httpSender.PostAsync<Response<PerformSettlementResult>>(command, "pos", "settlement", "performSettlement");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<PerformSettlementResult> PerformSettlement(PerformSettlementCommand command)
	{
		try
		{
			return _httpSender.Post<Response<PerformSettlementResult>>(command, "pos", "settlement", "performSettlement");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	public Task<Response<RebookSettlementResult>> RebookSettlementAsync(RebookSettlementCommand command)
	{
		var task = _httpSender.PostAsync<Response<RebookSettlementResult>>(command, "pos", "settlement", "rebookSettlement");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<RebookSettlementResult> RebookSettlement(RebookSettlementCommand command)
	{
		try
		{
			return _httpSender.Post<Response<RebookSettlementResult>>(command, "pos", "settlement", "rebookSettlement");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// This operation, named for reprinting card reader status entries, follows the same pattern.
	/// The command goes out as the body and the typed result comes back unchanged.
	/// </summary>
	public Task<Response<ReprintSettlementCardReaderStatusEntriesResult>> ReprintSettlementCardReaderStatusEntriesAsync(ReprintSettlementCardReaderStatusEntriesCommand command)
	{
		var task = _httpSender.PostAsync<Response<ReprintSettlementCardReaderStatusEntriesResult>>(command, "pos", "settlement", "reprintSettlementCardReaderStatusEntries");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<ReprintSettlementCardReaderStatusEntriesResult> ReprintSettlementCardReaderStatusEntries(ReprintSettlementCardReaderStatusEntriesCommand command)
	{
		try
		{
			return _httpSender.Post<Response<ReprintSettlementCardReaderStatusEntriesResult>>(command, "pos", "settlement", "reprintSettlementCardReaderStatusEntries");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// This operation, the two retry operations and UpdateSettlement all return a result-code enum
	/// wrapped in CommandResult inside the envelope. The client passes the code through untouched,
	/// so any branching on it belongs to the caller.
	/// </summary>
	public Task<Response<CommandResult<RestartSettlementProcessingResultCode>>> RestartSettlementProcessingAsync(RestartSettlementProcessingCommand command)
	{
		var task = _httpSender.PostAsync<Response<CommandResult<RestartSettlementProcessingResultCode>>>(command, "pos", "settlement", "restartSettlementProcessing");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<CommandResult<RestartSettlementProcessingResultCode>> RestartSettlementProcessing(RestartSettlementProcessingCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<RestartSettlementProcessingResultCode>>>(command, "pos", "settlement", "restartSettlementProcessing");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// The async and blocking forms must keep the same operation segment. If they drift apart, the
	/// two interfaces will reach different endpoints for what looks like one operation.
	/// </summary>
	public Task<Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>>> RetryMainSettlementAccountingFlowProcessingAsync(RetryMainSettlementAccountingFlowProcessingCommand command)
	{
		var task = _httpSender.PostAsync<Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>>>(command, "pos", "settlement", "retryMainSettlementAccountingFlowProcessing");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>> RetryMainSettlementAccountingFlowProcessing(RetryMainSettlementAccountingFlowProcessingCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<RetryMainSettlementAccountingFlowProcessingResultCode>>>(command, "pos", "settlement", "retryMainSettlementAccountingFlowProcessing");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	public Task<Response<CommandResult<RetrySettlementBookingResultCode>>> RetrySettlementBookingAsync(RetrySettlementBookingCommand command)
	{
		var task = _httpSender.PostAsync<Response<CommandResult<RetrySettlementBookingResultCode>>>(command, "pos", "settlement", "retrySettlementBooking");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<CommandResult<RetrySettlementBookingResultCode>> RetrySettlementBooking(RetrySettlementBookingCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<RetrySettlementBookingResultCode>>>(command, "pos", "settlement", "retrySettlementBooking");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// The method and operation name say "ReportEmail", but the result type is
	/// SendSettlementEmailResult, and both forms use that same type.
	/// </summary>
	public Task<Response<SendSettlementEmailResult>> SendSettlementReportEmailAsync(SendSettlementReportEmailCommand command)
	{
		var task = _httpSender.PostAsync<Response<SendSettlementEmailResult>>(command, "pos", "settlement", "sendSettlementReportEmail");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<SendSettlementEmailResult> SendSettlementReportEmail(SendSettlementReportEmailCommand command)
	{
		try
		{
			return _httpSender.Post<Response<SendSettlementEmailResult>>(command, "pos", "settlement", "sendSettlementReportEmail");
		}
		catch (Exception e)
		{
			_log.Warn( e.ToString() );
			throw;
		}
	}

	/// <summary>
	/// An operation added to this client needs both forms, with the same segments and type
	/// arguments in each, because the class implements both the async and the blocking interface.
	/// </summary>
	public Task<Response<CommandResult<UpdateSettlementResultCode>>> UpdateSettlementAsync(UpdateSettlementCommand command)
	{
		var task = _httpSender.PostAsync<Response<CommandResult<UpdateSettlementResultCode>>>(command, "pos", "settlement", "updateSettlement");
		task.ConfigureAwait( false );

		return task;
	}

	public Response<CommandResult<UpdateSettlementResultCode>> UpdateSettlement(UpdateSettlementCommand command)
	{
		try
		{
			return _httpSender.Post<Response<CommandResult<UpdateSettlementResultCode>>>(command, "pos", "settlement", "updateSettlement");
		}
		catch (Exception e)
		{
			// As in every blocking method here, the warning is logged before the rethrow. A caller
			// that also logs will therefore record the same failure a second time.
			_log.Warn( e.ToString() );
			throw;
		}
	}
}
