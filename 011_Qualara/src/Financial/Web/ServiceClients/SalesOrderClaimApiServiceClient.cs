/*
 * Sends sales-order-claim operations to a remote financial service: checking and fetching
 * purchase-invoice claim matches and candidates, reading claims singly, as lists or as pages, and
 * the commands named for matching claims, setting a claim's state or supplier, and marking it
 * handled manually. Each call is a POST through the shared sender to the route "financial",
 * "salesOrderClaim" and the operation name. The request or command object is passed along, and the
 * reply is typed as a Response of the operation's result. Every operation exists as an async
 * method that returns the sender's task as is, and as a blocking method that logs any exception as
 * a warning before rethrowing it. The class serves as its own async client, its own blocking
 * client and the typed service of its base, and holds no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.WebClient;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Extensions;

namespace Qualara.Financial.Web.ServiceClients
{
	/// <summary>
	/// Each method pair shares one route string; the async and blocking versions must be kept
	/// aligned when an operation's name or result type changes, since nothing ties them together.
	/// </summary>
	internal class SalesOrderClaimApiServiceClient : WebClient<ISalesOrderClaimApiServiceAsyncClient>, ISalesOrderClaimApiServiceAsyncClient, ISalesOrderClaimApiServiceClient
	{
		/// <summary>
		/// Config, logger and sender are passed to the base unchanged; the methods below use the
		/// base's _httpSender and _log.
		/// </summary>
		public SalesOrderClaimApiServiceClient(WebClientConfiguration config, ILog<SalesOrderClaimApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

		/// <summary>
		/// The base class's typed service resolves to this instance, so calls made through it run
		/// the async methods here.
		/// </summary>
		public override ISalesOrderClaimApiServiceAsyncClient Service => this;

		/// <summary>
		/// Hands the caller the unawaited task from PostAsync. With no try block, a fault is
		/// neither caught nor logged here and surfaces wherever the task is awaited.
		/// </summary>
		public Task<Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult>> CheckPossiblePurchaseInvoiceClaimMatchesExistenceAsync(CheckPossiblePurchaseInvoiceClaimMatchesExistenceRequest request)
		{
			Task<Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult>> result = _httpSender
				.PostAsync<Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult>>(request, "financial", "salesOrderClaim", "checkPossiblePurchaseInvoiceClaimMatchesExistence");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult> CheckPossiblePurchaseInvoiceClaimMatchesExistence(CheckPossiblePurchaseInvoiceClaimMatchesExistenceRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<CheckPossiblePurchaseInvoiceClaimMatchesExistenceResult>>(request, "financial", "salesOrderClaim", "checkPossiblePurchaseInvoiceClaimMatchesExistence");
			}
			catch (Exception ex)
			{
				// Logging ex.ToString() records the type, message, inner exceptions and stack; the
				// bare throw that follows keeps the original stack trace, which throw ex would
				// reset.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<PurchaseInvoiceClaimCandidates>>> GetPurchaseInvoiceClaimCandidatesAsync(GetPurchaseInvoiceClaimCandidatesRequest request)
		{
			Task<Response<GetResult<PurchaseInvoiceClaimCandidates>>> result = _httpSender
				.PostAsync<Response<GetResult<PurchaseInvoiceClaimCandidates>>>(request, "financial", "salesOrderClaim", "getPurchaseInvoiceClaimCandidates");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<PurchaseInvoiceClaimCandidates>> GetPurchaseInvoiceClaimCandidates(GetPurchaseInvoiceClaimCandidatesRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<GetResult<PurchaseInvoiceClaimCandidates>>>(request, "financial", "salesOrderClaim", "getPurchaseInvoiceClaimCandidates");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Same element type as GetSalesOrderClaimsAsync but a different route,
		/// getPurchaseInvoiceClaims, so the two lists come from separate server operations even
		/// though both are typed as SalesOrderClaim.
		/// </summary>
		public Task<Response<IReadOnlyList<SalesOrderClaim>>> GetPurchaseInvoiceClaimsAsync(GetPurchaseInvoiceClaimsRequest request)
		{
			Task<Response<IReadOnlyList<SalesOrderClaim>>> result = _httpSender
				.PostAsync<Response<IReadOnlyList<SalesOrderClaim>>>(request, "financial", "salesOrderClaim", "getPurchaseInvoiceClaims");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<IReadOnlyList<SalesOrderClaim>> GetPurchaseInvoiceClaims(GetPurchaseInvoiceClaimsRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<IReadOnlyList<SalesOrderClaim>>>(request, "financial", "salesOrderClaim", "getPurchaseInvoiceClaims");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<SalesOrderClaimMatchCandidates>>> GetSalesOrderClaimMatchCandidatesAsync(GetSalesOrderClaimMatchCandidatesRequest request)
		{
			Task<Response<GetResult<SalesOrderClaimMatchCandidates>>> result = _httpSender
				.PostAsync<Response<GetResult<SalesOrderClaimMatchCandidates>>>(request, "financial", "salesOrderClaim", "getSalesOrderClaimMatchCandidates");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<SalesOrderClaimMatchCandidates>> GetSalesOrderClaimMatchCandidates(GetSalesOrderClaimMatchCandidatesRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<GetResult<SalesOrderClaimMatchCandidates>>>(request, "financial", "salesOrderClaim", "getSalesOrderClaimMatchCandidates");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IReadOnlyList<SalesOrderClaim>>> GetSalesOrderClaimsAsync(GetSalesOrderClaimsRequest request)
		{
			Task<Response<IReadOnlyList<SalesOrderClaim>>> result = _httpSender
				.PostAsync<Response<IReadOnlyList<SalesOrderClaim>>>(request, "financial", "salesOrderClaim", "getSalesOrderClaims");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<IReadOnlyList<SalesOrderClaim>> GetSalesOrderClaims(GetSalesOrderClaimsRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<IReadOnlyList<SalesOrderClaim>>>(request, "financial", "salesOrderClaim", "getSalesOrderClaims");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Paged reads come back as a single SalesOrderClaimsPageResult rather than a list; like
		/// every read here, they still go out as POST.
		/// </summary>
		public Task<Response<SalesOrderClaimsPageResult>> GetSalesOrderClaimsPageAsync(GetSalesOrderClaimsPageRequest request)
		{
			Task<Response<SalesOrderClaimsPageResult>> result = _httpSender
				.PostAsync<Response<SalesOrderClaimsPageResult>>(request, "financial", "salesOrderClaim", "getSalesOrderClaimsPage");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<SalesOrderClaimsPageResult> GetSalesOrderClaimsPage(GetSalesOrderClaimsPageRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<SalesOrderClaimsPageResult>>(request, "financial", "salesOrderClaim", "getSalesOrderClaimsPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike SetSalesOrderClaimStateAsync, which has its own result type, this command and the
		/// supplier change are both typed Response&lt;Unit&gt;.
		/// </summary>
		public Task<Response<Unit>> MarkSalesOrderClaimHandledManuallyAsync(MarkSalesOrderClaimHandledManuallyCommand command)
		{
			Task<Response<Unit>> result = _httpSender
				.PostAsync<Response<Unit>>(command, "financial", "salesOrderClaim", "markSalesOrderClaimHandledManually");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<Unit> MarkSalesOrderClaimHandledManually(MarkSalesOrderClaimHandledManuallyCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<Unit>>(command, "financial", "salesOrderClaim", "markSalesOrderClaimHandledManually");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Matching is sent as a command and its reply is MatchSalesOrderClaimsResult. The
		/// existence check above reports only through its own result type, and the candidate calls
		/// return GetResult wrappers.
		/// </summary>
		public Task<Response<MatchSalesOrderClaimsResult>> MatchSalesOrderClaimsAsync(MatchSalesOrderClaimsCommand command)
		{
			Task<Response<MatchSalesOrderClaimsResult>> result = _httpSender
				.PostAsync<Response<MatchSalesOrderClaimsResult>>(command, "financial", "salesOrderClaim", "matchSalesOrderClaims");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<MatchSalesOrderClaimsResult> MatchSalesOrderClaims(MatchSalesOrderClaimsCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<MatchSalesOrderClaimsResult>>(command, "financial", "salesOrderClaim", "matchSalesOrderClaims");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<SetSalesOrderClaimStateResult>> SetSalesOrderClaimStateAsync(SetSalesOrderClaimStateCommand command)
		{
			Task<Response<SetSalesOrderClaimStateResult>> result = _httpSender
				.PostAsync<Response<SetSalesOrderClaimStateResult>>(command, "financial", "salesOrderClaim", "setSalesOrderClaimState");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// Blocking state change: the warning is logged before the rethrow, so a failing call
		/// leaves one log entry here even if the caller also logs it.
		/// </summary>
		public Response<SetSalesOrderClaimStateResult> SetSalesOrderClaimState(SetSalesOrderClaimStateCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<SetSalesOrderClaimStateResult>>(command, "financial", "salesOrderClaim", "setSalesOrderClaimState");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<Unit>> SetSalesOrderClaimSupplierAsync(SetSalesOrderClaimSupplierCommand command)
		{
			Task<Response<Unit>> result = _httpSender
				.PostAsync<Response<Unit>>(command, "financial", "salesOrderClaim", "setSalesOrderClaimSupplier");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// Follows the same pattern as every pair above: the same route segments, Post instead of
		/// PostAsync, and the log-then-rethrow wrapper.
		/// </summary>
		public Response<Unit> SetSalesOrderClaimSupplier(SetSalesOrderClaimSupplierCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<Unit>>(command, "financial", "salesOrderClaim", "setSalesOrderClaimSupplier");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
