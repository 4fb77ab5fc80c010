/*
 * Wraps the incoming-payment-option operations of the accounting area as remote calls, each as an
 * async and a sync method that post a command or request through the inherited _httpSender under
 * the segments "accounting", "incomingPaymentOption" and the operation name. The operation segment
 * is the method name minus Async with its first letter lowercased, for example
 * DeleteIncomingPaymentOptionAsync posts to "deleteIncomingPaymentOption". Sync methods log any
 * exception as a warning and rethrow it, while async methods return the sender's task with no
 * logging. Results come back inside Response, except the keyed list lookup, which uses a
 * ResponseList envelope.
 */
using System;
using System.Threading.Tasks;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// One instance serves as both the async and the sync client interface, with the base WebClient
    /// closed over the async one.
    /// </summary>
    internal class IncomingPaymentOptionApiServiceClient : WebClient<IIncomingPaymentOptionApiServiceAsyncClient>, IIncomingPaymentOptionApiServiceAsyncClient, IIncomingPaymentOptionApiServiceClient
    {
        /// <summary>
        /// Forwards its three dependencies to the base unchanged; the log is typed to this class.
        /// </summary>
        public IncomingPaymentOptionApiServiceClient(WebClientConfiguration config, ILog<IncomingPaymentOptionApiServiceClient> log, IHttpSender httpSender) : base(config, log, httpSender)
        { }

        /// <summary>
        /// Service yields this instance, so the base's view of the async interface and the methods
        /// below are the same object.
        /// </summary>
        public override IIncomingPaymentOptionApiServiceAsyncClient Service => this;

        /// <summary>
        /// Async path: a fault travels in the returned task, or is thrown directly if PostAsync
        /// throws before returning one, and in neither case is it logged here.
        /// </summary>
        public Task<Response<Unit>> AddIncomingPaymentOptionToInheritanceLevelsBelowAsync(AddIncomingPaymentOptionToInheritanceLevelsBelowCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "addIncomingPaymentOptionToInheritanceLevelsBelow" }); result.ConfigureAwait(false); return result; }
        /// <summary>
        /// Sync path: ex.ToString() puts message and stack trace into the warning, and the bare
        /// throw keeps the original exception and stack for the caller; each sync method below
        /// repeats this pattern.
        /// </summary>
        public Response<Unit> AddIncomingPaymentOptionToInheritanceLevelsBelow(AddIncomingPaymentOptionToInheritanceLevelsBelowCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "addIncomingPaymentOptionToInheritanceLevelsBelow" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// The whole ChangeIncomingPaymentOptionsOrderCommand is sent as the body; this client
        /// checks nothing in its content and returns only the Response&lt;Unit&gt; status.
        /// </summary>
        public Task<Response<Unit>> ChangeIncomingPaymentOptionsOrderAsync(ChangeIncomingPaymentOptionsOrderCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "changeIncomingPaymentOptionsOrder" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> ChangeIncomingPaymentOptionsOrder(ChangeIncomingPaymentOptionsOrderCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "changeIncomingPaymentOptionsOrder" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// The validation result arrives as a PaymentOptionsValidationResult inside Response;
        /// nothing in this method inspects the options, it only forwards the request.
        /// </summary>
        public Task<Response<PaymentOptionsValidationResult>> CheckIncomingPaymentOptionsValidAsync(CheckIncomingPaymentOptionsValidRequest request)
        { var result = _httpSender.PostAsync<Response<PaymentOptionsValidationResult>>(request, new[] { "accounting", "incomingPaymentOption", "checkIncomingPaymentOptionsValid" }); result.ConfigureAwait(false); return result; }
        public Response<PaymentOptionsValidationResult> CheckIncomingPaymentOptionsValid(CheckIncomingPaymentOptionsValidRequest request)
        { try { return _httpSender.Post<Response<PaymentOptionsValidationResult>>(request, new[] { "accounting", "incomingPaymentOption", "checkIncomingPaymentOptionsValid" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Among the commands in this client, only creation returns Response&lt;int&gt;; the other
        /// five commands return Response&lt;Unit&gt;.
        /// </summary>
        public Task<Response<int>> CreateIncomingPaymentOptionAsync(CreateIncomingPaymentOptionCommand command)
        { var result = _httpSender.PostAsync<Response<int>>(command, new[] { "accounting", "incomingPaymentOption", "createIncomingPaymentOption" }); result.ConfigureAwait(false); return result; }
        public Response<int> CreateIncomingPaymentOption(CreateIncomingPaymentOptionCommand command)
        { try { return _httpSender.Post<Response<int>>(command, new[] { "accounting", "incomingPaymentOption", "createIncomingPaymentOption" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        public Task<Response<Unit>> DeleteIncomingPaymentOptionAsync(DeleteIncomingPaymentOptionCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "deleteIncomingPaymentOption" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> DeleteIncomingPaymentOption(DeleteIncomingPaymentOptionCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "deleteIncomingPaymentOption" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Single lookup: the request is posted as the body and the option comes back wrapped in
        /// GetResult inside Response.
        /// </summary>
        public Task<Response<GetResult<IncomingPaymentOption>>> GetIncomingPaymentOptionAsync(GetIncomingPaymentOptionRequest request)
        { var result = _httpSender.PostAsync<Response<GetResult<IncomingPaymentOption>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOption" }); result.ConfigureAwait(false); return result; }
        public Response<GetResult<IncomingPaymentOption>> GetIncomingPaymentOption(GetIncomingPaymentOptionRequest request)
        { try { return _httpSender.Post<Response<GetResult<IncomingPaymentOption>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOption" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Unlike every other pair here, this one uses ResponseList of KeyedResult&lt;int,
        /// IncomingPaymentOption&gt; as its envelope, so callers handle it apart from Response
        /// results, and both variants must keep the same type argument.
        /// </summary>
        public Task<ResponseList<KeyedResult<int, IncomingPaymentOption>>> GetIncomingPaymentOptionsAsync(GetIncomingPaymentOptionsRequest request)
        { var result = _httpSender.PostAsync<ResponseList<KeyedResult<int, IncomingPaymentOption>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOptions" }); result.ConfigureAwait(false); return result; }
        public ResponseList<KeyedResult<int, IncomingPaymentOption>> GetIncomingPaymentOptions(GetIncomingPaymentOptionsRequest request)
        { try { return _httpSender.Post<ResponseList<KeyedResult<int, IncomingPaymentOption>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOptions" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Returns the same ListInheritanceRecordModel shape that the number-series client uses,
        /// here over IncomingPaymentOption and wrapped in GetResult.
        /// </summary>
        public Task<Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>>> GetIncomingPaymentOptionsByOrganizationalUnitAsync(GetIncomingPaymentOptionsByOrganizationalUnitRequest request)
        { var result = _httpSender.PostAsync<Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOptionsByOrganizationalUnit" }); result.ConfigureAwait(false); return result; }
        public Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>> GetIncomingPaymentOptionsByOrganizationalUnit(GetIncomingPaymentOptionsByOrganizationalUnitRequest request)
        { try { return _httpSender.Post<Response<GetResult<ListInheritanceRecordModel<IncomingPaymentOption>>>>(request, new[] { "accounting", "incomingPaymentOption", "getIncomingPaymentOptionsByOrganizationalUnit" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// The two uniqueness checks both return Response&lt;bool&gt;; they differ only in request
        /// type and in their segments, "isIncomingPaymentOptionShortcutUnique" and
        /// "isIncomingPaymentOptionSystemNameUnique".
        /// </summary>
        public Task<Response<bool>> IsIncomingPaymentOptionShortcutUniqueAsync(IsIncomingPaymentOptionShortcutUniqueRequest request)
        { var result = _httpSender.PostAsync<Response<bool>>(request, new[] { "accounting", "incomingPaymentOption", "isIncomingPaymentOptionShortcutUnique" }); result.ConfigureAwait(false); return result; }
        public Response<bool> IsIncomingPaymentOptionShortcutUnique(IsIncomingPaymentOptionShortcutUniqueRequest request)
        { try { return _httpSender.Post<Response<bool>>(request, new[] { "accounting", "incomingPaymentOption", "isIncomingPaymentOptionShortcutUnique" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        public Task<Response<bool>> IsIncomingPaymentOptionSystemNameUniqueAsync(IsIncomingPaymentOptionSystemNameUniqueRequest request)
        { var result = _httpSender.PostAsync<Response<bool>>(request, new[] { "accounting", "incomingPaymentOption", "isIncomingPaymentOptionSystemNameUnique" }); result.ConfigureAwait(false); return result; }
        public Response<bool> IsIncomingPaymentOptionSystemNameUnique(IsIncomingPaymentOptionSystemNameUniqueRequest request)
        { try { return _httpSender.Post<Response<bool>>(request, new[] { "accounting", "incomingPaymentOption", "isIncomingPaymentOptionSystemNameUnique" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// The segment string is repeated in the sync twin just below, so renaming this endpoint
        /// means editing both literals.
        /// </summary>
        public Task<Response<Unit>> ResetIncomingPaymentOptionListToParentLevelAsync(ResetIncomingPaymentOptionListToParentLevelCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "resetIncomingPaymentOptionListToParentLevel" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> ResetIncomingPaymentOptionListToParentLevel(ResetIncomingPaymentOptionListToParentLevelCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "resetIncomingPaymentOptionListToParentLevel" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
        /// <summary>
        /// Last pair; the update is posted and the caller gets back only the Response&lt;Unit&gt;
        /// status, with the same logging split between sync and async as above.
        /// </summary>
        public Task<Response<Unit>> UpdateIncomingPaymentOptionAsync(UpdateIncomingPaymentOptionCommand command)
        { var result = _httpSender.PostAsync<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "updateIncomingPaymentOption" }); result.ConfigureAwait(false); return result; }
        public Response<Unit> UpdateIncomingPaymentOption(UpdateIncomingPaymentOptionCommand command)
        { try { return _httpSender.Post<Response<Unit>>(command, new[] { "accounting", "incomingPaymentOption", "updateIncomingPaymentOption" }); } catch (Exception ex) { _log.Warn(ex.ToString()); throw; } }
    }
}
