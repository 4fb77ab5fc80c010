/*
 * Wraps the remote VAT type endpoints behind the client interfaces by forwarding each request or
 * command object to the shared HTTP sender. Each of the nine operations posts to a route built
 * from the segments "accounting", "vatType" and the operation's camel-case name, and every one
 * uses POST, reads included. The asynchronous variants return the sender's task as it is, while
 * each synchronous variant runs the same call in a try block that logs a failure and then rethrows
 * it. Service returns this instance, so the base class's service view is this same object.
 */
using System;
using System.Collections.Generic;
using Qualara.Accounting.Web.ServiceClients;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.Audit;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients {
	/// <summary>
	/// Provides methods for managing and retrieving VAT type information through API requests.
	/// </summary>
	/// <remarks>The VatTypeApiServiceClient enables clients to perform CRUD operations on VAT types and
	/// related entities, such as validating VAT types, retrieving usage statistics, and accessing audit logs. Both
	/// synchronous and asynchronous methods are available for each operation, allowing integration into various
	/// application workflows. All methods may throw exceptions if the underlying API request fails. Logging is used to
	/// record errors when synchronous operations encounter issues.</remarks>
	internal class VatTypeApiServiceClient : WebClient<IVatTypeApiServiceAsyncClient>, IVatTypeApiServiceAsyncClient, IVatTypeApiServiceClient {
		// -- Constructors -----------------------------------------------------------------------
		public VatTypeApiServiceClient(WebClientConfiguration config, ILog<VatTypeApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender) {}
		// -- Properties -------------------------------------------------------------------------
		public override IVatTypeApiServiceAsyncClient Service => this;

		// -- Methods ----------------------------------------------------------------------------
		public Task<Response<IList<KeyedResult<Int32, VatTypeValidationResult>>>> CheckVatTypesValidAsync(CheckVatTypesValidRequest request) => _httpSender.PostAsync<Response<IList<KeyedResult<Int32, VatTypeValidationResult>>>>(request, "accounting", "vatType", "checkVatTypesValid");

		/// <summary>
		/// Results come back as a list of KeyedResult entries, each pairing an Int32 key with a
		/// VatTypeValidationResult.
		/// </summary>
		public Response<IList<KeyedResult<Int32, VatTypeValidationResult>>> CheckVatTypesValid(CheckVatTypesValidRequest request) {
			try
			{
				// Post blocks the caller until the response arrives; the route segments must match
				// the async variant so both reach the same endpoint.
				return _httpSender.Post<Response<IList<KeyedResult<Int32, VatTypeValidationResult>>>>(request, "accounting", "vatType", "checkVatTypesValid");
			}
			catch (Exception e)
			{
				// Exception.ToString includes the message, stack trace and inner exceptions, so
				// the warning keeps the full failure detail.
				_log.Warn(e.ToString());
				// A bare throw rethrows the original exception with its stack trace intact, so
				// callers get the sender's own exception rather than a wrapped one.
				throw;
			}
		}

		/// <summary>
		/// No try block here, so a failure is not logged by this class and surfaces only through
		/// the returned task, which the caller must await or otherwise observe.
		/// </summary>
		public Task<Response<Int32>> CreateVatTypeAsync(CreateVatTypeCommand command) => _httpSender.PostAsync<Response<Int32>>(command, "accounting", "vatType", "createVatType");

		public Response<Int32> CreateVatType(CreateVatTypeCommand command) {
			try
			{
				// The Int32 payload of the response is passed back unchanged.
				return _httpSender.Post<Response<Int32>>(command, "accounting", "vatType", "createVatType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unlike the update call, which returns Unit, deletion returns a DeleteVatTypeResult
		/// payload.
		/// </summary>
		public Task<Response<DeleteVatTypeResult>> DeleteVatTypeAsync(DeleteVatTypeCommand command) => _httpSender.PostAsync<Response<DeleteVatTypeResult>>(command, "accounting", "vatType", "deleteVatType");

		public Response<DeleteVatTypeResult> DeleteVatType(DeleteVatTypeCommand command) {
			try
			{
				return _httpSender.Post<Response<DeleteVatTypeResult>>(command, "accounting", "vatType", "deleteVatType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<IList<VatType>>> GetAllVatTypesAsync(GetAllVatTypesRequest request) => _httpSender.PostAsync<Response<IList<VatType>>>(request, "accounting", "vatType", "getAllVatTypes");

		public Response<IList<VatType>> GetAllVatTypes(GetAllVatTypesRequest request) {
			try
			{
				// Even this read sends its request object in a POST body rather than as query
				// parameters.
				return _httpSender.Post<Response<IList<VatType>>>(request, "accounting", "vatType", "getAllVatTypes");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<VatType>>> GetVatTypeAsync(GetVatTypeRequest request) => _httpSender.PostAsync<Response<GetResult<VatType>>>(request, "accounting", "vatType", "getVatType");

		public Response<GetResult<VatType>> GetVatType(GetVatTypeRequest request) {
			try
			{
				// The VatType arrives wrapped in a GetResult inside the response.
				return _httpSender.Post<Response<GetResult<VatType>>>(request, "accounting", "vatType", "getVatType");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<GetAuditLogPageResult>> GetVatTypeAuditLogsAsync(GetVatTypeAuditLogsRequest request) => _httpSender.PostAsync<Response<GetAuditLogPageResult>>(request, "accounting", "vatType", "getVatTypeAuditLogs");

		public Response<GetAuditLogPageResult> GetVatTypeAuditLogs(GetVatTypeAuditLogsRequest request) {
			try
			{
				// The response holds a GetAuditLogPageResult, a paged result rather than a whole
				// list.
				return _httpSender.Post<Response<GetAuditLogPageResult>>(request, "accounting", "vatType", "getVatTypeAuditLogs");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<GetResult<VatTypeUsage>>> GetVatTypeUsageAsync(GetVatTypeUsageRequest request) => _httpSender.PostAsync<Response<GetResult<VatTypeUsage>>>(request, "accounting", "vatType", "getVatTypeUsage");

		public Response<GetResult<VatTypeUsage>> GetVatTypeUsage(GetVatTypeUsageRequest request) {
			try
			{
				// Usage data arrives wrapped in a GetResult, in the same way as GetVatType.
				return _httpSender.Post<Response<GetResult<VatTypeUsage>>>(request, "accounting", "vatType", "getVatTypeUsage");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		public Task<Response<Boolean>> IsVatTypeCodeUniqueAsync(IsVatTypeCodeUniqueRequest request) => _httpSender.PostAsync<Response<Boolean>>(request, "accounting", "vatType", "isVatTypeCodeUnique");

		public Response<Boolean> IsVatTypeCodeUnique(IsVatTypeCodeUniqueRequest request) {
			try
			{
				// The Boolean payload is returned without any check in this class.
				return _httpSender.Post<Response<Boolean>>(request, "accounting", "vatType", "isVatTypeCodeUnique");
			}
			catch (Exception e)
			{
				_log.Warn(e.ToString());
				throw;
			}
		}

		/// <summary>
		/// Unit carries no value, so the response wrapper is the only result.
		/// </summary>
		public Task<Response<Unit>> UpdateVatTypeAsync(UpdateVatTypeCommand command) => _httpSender.PostAsync<Response<Unit>>(command, "accounting", "vatType", "updateVatType");

		public Response<Unit> UpdateVatType(UpdateVatTypeCommand command) {
			try
			{
				return _httpSender.Post<Response<Unit>>(command, "accounting", "vatType", "updateVatType");
			}
			catch (Exception e)
			{
				// Same handling as the other synchronous calls: log the full exception text as a
				// warning, then rethrow it unchanged.
				_log.Warn(e.ToString());
				throw;
			}
		}
	}
}
