/*
 * Sends refund-coupon operations to a remote financial service over HTTP, each one as a POST
 * through the shared sender, with the route built from three segments: "financial", "refundCoupon"
 * and the operation name. Every operation has an async method that hands back the sender's task
 * untouched, and a blocking method that waits for the reply, logs any exception text as a warning
 * and rethrows it. The class implements both the async and the blocking client interfaces and
 * returns itself as the typed service. Callers of either interface therefore reach the same
 * instance and the same sender. It declares no fields of its own, so all state lives in the base
 * class.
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
	/// Both call styles live in one type: methods ending in Async return tasks, and their blocking
	/// twins use the same route, so a change to a route string must be made in both places.
	/// </summary>
	internal class RefundCouponApiServiceClient : WebClient<IRefundCouponApiServiceAsyncClient>, IRefundCouponApiServiceAsyncClient, IRefundCouponApiServiceClient
	{
		/// <summary>
		/// All three dependencies go straight to the base class, which exposes the sender and
		/// logger used below as _httpSender and _log.
		/// </summary>
		public RefundCouponApiServiceClient(WebClientConfiguration config, ILog<RefundCouponApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) { }

		/// <summary>
		/// The typed service the base class asks for is this object itself, so its async interface
		/// methods are the ones defined below.
		/// </summary>
		public override IRefundCouponApiServiceAsyncClient Service => this;

		/// <summary>
		/// The task is returned without awaiting and without a try block, so a failure is not
		/// logged here. It reaches the caller when the task is awaited, or at once if the sender
		/// throws before producing a task.
		/// </summary>
		public Task<Response<CreateRefundCouponWithdrawResult>> CreateRefundCouponWithdrawAsync(CreateRefundCouponWithdrawCommand command)
		{
			Task<Response<CreateRefundCouponWithdrawResult>> result = _httpSender
				.PostAsync<Response<CreateRefundCouponWithdrawResult>>(command, "financial", "refundCoupon", "createRefundCouponWithdraw");
			result.ConfigureAwait(false);
			return result;
		}

		/// <summary>
		/// Blocks until the POST returns; even reads such as the get and lookup operations below go
		/// out as POST, with the request object passed to the sender.
		/// </summary>
		public Response<CreateRefundCouponWithdrawResult> CreateRefundCouponWithdraw(CreateRefundCouponWithdrawCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<CreateRefundCouponWithdrawResult>>(command, "financial", "refundCoupon", "createRefundCouponWithdraw");
			}
			catch (Exception ex)
			{
				// ex.ToString() keeps the type, message and stack trace in the warning, and the
				// bare throw below rethrows the same exception with its original stack, so callers
				// still see and must handle the failure.
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<DiscardRefundCouponWithdrawResultCode>> DiscardRefundCouponWithdrawAsync(DiscardRefundCouponWithdrawCommand command)
		{
			Task<Response<DiscardRefundCouponWithdrawResultCode>> result = _httpSender
				.PostAsync<Response<DiscardRefundCouponWithdrawResultCode>>(command, "financial", "refundCoupon", "discardRefundCouponWithdraw");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<DiscardRefundCouponWithdrawResultCode> DiscardRefundCouponWithdraw(DiscardRefundCouponWithdrawCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<DiscardRefundCouponWithdrawResultCode>>(command, "financial", "refundCoupon", "discardRefundCouponWithdraw");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<RefundCoupon>>> GetRefundCouponAsync(GetRefundCouponRequest request)
		{
			Task<Response<GetResult<RefundCoupon>>> result = _httpSender
				.PostAsync<Response<GetResult<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCoupon");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<RefundCoupon>> GetRefundCoupon(GetRefundCouponRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<GetResult<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCoupon");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<RefundCoupon>>> GetRefundCouponByIdentifierAsync(GetRefundCouponByIdentifierRequest request)
		{
			Task<Response<GetResult<RefundCoupon>>> result = _httpSender
				.PostAsync<Response<GetResult<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCouponByIdentifier");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<GetResult<RefundCoupon>> GetRefundCouponByIdentifier(GetRefundCouponByIdentifierRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<GetResult<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCouponByIdentifier");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<RefundCouponPagedResult>> GetRefundCouponPageAsync(GetRefundCouponPageRequest request)
		{
			Task<Response<RefundCouponPagedResult>> result = _httpSender
				.PostAsync<Response<RefundCouponPagedResult>>(request, "financial", "refundCoupon", "getRefundCouponPage");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<RefundCouponPagedResult> GetRefundCouponPage(GetRefundCouponPageRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<RefundCouponPagedResult>>(request, "financial", "refundCoupon", "getRefundCouponPage");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		public Task<Response<IReadOnlyList<RefundCoupon>>> GetRefundCouponsAsync(GetRefundCouponsRequest request)
		{
			Task<Response<IReadOnlyList<RefundCoupon>>> result = _httpSender
				.PostAsync<Response<IReadOnlyList<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCoupons");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<IReadOnlyList<RefundCoupon>> GetRefundCoupons(GetRefundCouponsRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<IReadOnlyList<RefundCoupon>>>(request, "financial", "refundCoupon", "getRefundCoupons");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike GetRefundCouponsAsync, which yields a read-only list, the lookup route's reply is
		/// typed as a mutable List&lt;RefundCoupon&gt;.
		/// </summary>
		public Task<Response<List<RefundCoupon>>> LookupRefundCouponsAsync(LookupRefundCouponsRequest request)
		{
			Task<Response<List<RefundCoupon>>> result = _httpSender
				.PostAsync<Response<List<RefundCoupon>>>(request, "financial", "refundCoupon", "lookupRefundCoupons");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<List<RefundCoupon>> LookupRefundCoupons(LookupRefundCouponsRequest request)
		{
			try
			{
				return _httpSender
					.Post<Response<List<RefundCoupon>>>(request, "financial", "refundCoupon", "lookupRefundCoupons");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}

		/// <summary>
		/// The reply is typed Response&lt;int&gt;, so the register route is expected to answer with
		/// a single integer in its payload.
		/// </summary>
		public Task<Response<int>> RegisterRefundCouponAsync(RegisterRefundCouponCommand command)
		{
			Task<Response<int>> result = _httpSender
				.PostAsync<Response<int>>(command, "financial", "refundCoupon", "registerRefundCoupon");
			result.ConfigureAwait(false);
			return result;
		}

		public Response<int> RegisterRefundCoupon(RegisterRefundCouponCommand command)
		{
			try
			{
				return _httpSender
					.Post<Response<int>>(command, "financial", "refundCoupon", "registerRefundCoupon");
			}
			catch (Exception ex)
			{
				_log.Warn(ex.ToString());
				throw;
			}
		}
	}
}
