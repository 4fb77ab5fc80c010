/*
 * Wraps the accounting service's outgoing-payment-option operations as remote calls, eleven of
 * them, each offered as one asynchronous and one blocking method. Every method hands its request
 * or command object to the inherited _httpSender as a POST, along with three strings:
 * "accounting", "outgoingPaymentOption" and the operation name. It returns the sender's typed
 * reply unchanged. The class holds no state of its own, since configuration, the logger and the
 * sender all go to the WebClient base. Only the blocking methods catch exceptions, logging each as
 * a warning before rethrowing it, so the async methods leave failures entirely to the caller.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Implementing both the async and the sync client interfaces lets a single instance serve either.
/// The base type parameter names the async interface, which is what Service hands back.
/// </summary>
internal class OutgoingPaymentOptionApiServiceClient : WebClient<IOutgoingPaymentOptionApiServiceAsyncClient>, IOutgoingPaymentOptionApiServiceAsyncClient, IOutgoingPaymentOptionApiServiceClient
{
   /// <summary>
   /// Does nothing beyond forwarding its three dependencies to the base, which is where the _log
   /// and _httpSender used below come from.
   /// </summary>
   public OutgoingPaymentOptionApiServiceClient(WebClientConfiguration config, ILog<OutgoingPaymentOptionApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender) {}

   /// <summary>
   /// Returns the instance itself, so anything the base does through Service runs the methods of
   /// this class.
   /// </summary>
   public override IOutgoingPaymentOptionApiServiceAsyncClient Service => this;

   #region IOutgoingPaymentOptionApiService methods

   /// <summary>
   /// Starts the POST and returns the sender's task as is. No try/catch wraps it, so unlike the
   /// blocking twin below nothing is logged here, and errors reach whoever calls or awaits it.
   /// </summary>
   public Task<Response<Unit>> AddOutgoingPaymentOptionToInheritanceLevelsBelowAsync(AddOutgoingPaymentOptionToInheritanceLevelsBelowCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "addOutgoingPaymentOptionToInheritanceLevelsBelow");
      result.ConfigureAwait(false);
      return result;
   }

   /// <summary>
   /// Blocking counterpart of the method above, using the same three strings. Keep the two
   /// operation names identical when changing either, or the sync and async calls stop matching.
   /// </summary>
   public Response<Unit> AddOutgoingPaymentOptionToInheritanceLevelsBelow(AddOutgoingPaymentOptionToInheritanceLevelsBelowCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "addOutgoingPaymentOptionToInheritanceLevelsBelow");
      }
      catch (Exception ex)
      {
         // Logs the full exception text, stack trace included, at warning level. The bare throw
         // then rethrows it with its original stack trace intact, so the caller still has to
         // handle the failure.
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Same pattern for the order change, differing only in the command object and the operation
   /// string. Unit is the result type, so there is no value to read beyond the Response wrapper
   /// itself.
   /// </summary>
   public Task<Response<Unit>> ChangeOutgoingPaymentOptionsOrderAsync(ChangeOutgoingPaymentOptionsOrderCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "changeOutgoingPaymentOptionsOrder");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<Unit> ChangeOutgoingPaymentOptionsOrder(ChangeOutgoingPaymentOptionsOrderCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "changeOutgoingPaymentOptionsOrder");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// The verdict comes back as a PaymentOptionsValidationResult inside the Response. The client
   /// passes it through without inspecting it, so any check on the outcome belongs to the caller.
   /// </summary>
   public Task<Response<PaymentOptionsValidationResult>> CheckOutgoingPaymentOptionsValidAsync(CheckOutgoingPaymentOptionsValidRequest request)
   {
      var result = _httpSender.PostAsync<Response<PaymentOptionsValidationResult>>(request, "accounting", "outgoingPaymentOption", "checkOutgoingPaymentOptionsValid");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<PaymentOptionsValidationResult> CheckOutgoingPaymentOptionsValid(CheckOutgoingPaymentOptionsValidRequest request)
   {
      try
      {
         return _httpSender.Post<Response<PaymentOptionsValidationResult>>(request, "accounting", "outgoingPaymentOption", "checkOutgoingPaymentOptionsValid");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// The int inside the Response comes straight from the sender's reply; this client attaches no
   /// meaning to it.
   /// </summary>
   public Task<Response<int>> CreateOutgoingPaymentOptionAsync(CreateOutgoingPaymentOptionCommand command)
   {
      var result = _httpSender.PostAsync<Response<int>>(command, "accounting", "outgoingPaymentOption", "createOutgoingPaymentOption");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<int> CreateOutgoingPaymentOption(CreateOutgoingPaymentOptionCommand command)
   {
      try
      {
         return _httpSender.Post<Response<int>>(command, "accounting", "outgoingPaymentOption", "createOutgoingPaymentOption");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Deletion is sent as a POST, as is every operation here, including the reads below.
   /// </summary>
   public Task<Response<Unit>> DeleteOutgoingPaymentOptionAsync(DeleteOutgoingPaymentOptionCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "deleteOutgoingPaymentOption");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<Unit> DeleteOutgoingPaymentOption(DeleteOutgoingPaymentOptionCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "deleteOutgoingPaymentOption");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Single-record read wrapped in GetResult. The client adds no null or not-found handling, so
   /// callers must examine the GetResult themselves.
   /// </summary>
   public Task<Response<GetResult<OutgoingPaymentOption>>> GetOutgoingPaymentOptionAsync(GetOutgoingPaymentOptionRequest request)
   {
      var result = _httpSender.PostAsync<Response<GetResult<OutgoingPaymentOption>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOption");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<GetResult<OutgoingPaymentOption>> GetOutgoingPaymentOption(GetOutgoingPaymentOptionRequest request)
   {
      try
      {
         return _httpSender.Post<Response<GetResult<OutgoingPaymentOption>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOption");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Unlike the single reads, this returns a ResponseList of KeyedResult&lt;int,
   /// OutgoingPaymentOption&gt; entries. An empty list is passed back just as the sender returns
   /// it.
   /// </summary>
   public Task<ResponseList<KeyedResult<int, OutgoingPaymentOption>>> GetOutgoingPaymentOptionsAsync(GetOutgoingPaymentOptionsRequest request)
   {
      var result = _httpSender.PostAsync<ResponseList<KeyedResult<int, OutgoingPaymentOption>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOptions");
      result.ConfigureAwait(false);
      return result;
   }

   public ResponseList<KeyedResult<int, OutgoingPaymentOption>> GetOutgoingPaymentOptions(GetOutgoingPaymentOptionsRequest request)
   {
      try
      {
         return _httpSender.Post<ResponseList<KeyedResult<int, OutgoingPaymentOption>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOptions");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// The reply type is written with its full namespace,
   /// Qualara.Core.Contract.Api.OrganizationalUnits, because no using directive in this file brings
   /// that namespace in. The blocking twin below must spell the type out the same way.
   /// </summary>
   public Task<Response<GetResult<Qualara.Core.Contract.Api.OrganizationalUnits.ListInheritanceRecordModel<OutgoingPaymentOption>>>> GetOutgoingPaymentOptionsByOrganizationalUnitAsync(GetOutgoingPaymentOptionsByOrganizationalUnitRequest request)
   {
      var result = _httpSender.PostAsync<Response<GetResult<Qualara.Core.Contract.Api.OrganizationalUnits.ListInheritanceRecordModel<OutgoingPaymentOption>>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOptionsByOrganizationalUnit");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<GetResult<Qualara.Core.Contract.Api.OrganizationalUnits.ListInheritanceRecordModel<OutgoingPaymentOption>>> GetOutgoingPaymentOptionsByOrganizationalUnit(GetOutgoingPaymentOptionsByOrganizationalUnitRequest request)
   {
      try
      {
         return _httpSender.Post<Response<GetResult<Qualara.Core.Contract.Api.OrganizationalUnits.ListInheritanceRecordModel<OutgoingPaymentOption>>>>(request, "accounting", "outgoingPaymentOption", "getOutgoingPaymentOptionsByOrganizationalUnit");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// The bool inside the Response is the sender's answer on system-name uniqueness. This client
   /// keeps no cache, so every check goes through the sender again.
   /// </summary>
   public Task<Response<bool>> IsOutgoingPaymentOptionSystemNameUniqueAsync(IsOutgoingPaymentOptionSystemNameUniqueRequest request)
   {
      var result = _httpSender.PostAsync<Response<bool>>(request, "accounting", "outgoingPaymentOption", "isOutgoingPaymentOptionSystemNameUnique");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<bool> IsOutgoingPaymentOptionSystemNameUnique(IsOutgoingPaymentOptionSystemNameUniqueRequest request)
   {
      try
      {
         return _httpSender.Post<Response<bool>>(request, "accounting", "outgoingPaymentOption", "isOutgoingPaymentOptionSystemNameUnique");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<Unit>> ResetOutgoingPaymentOptionListToParentLevelAsync(ResetOutgoingPaymentOptionListToParentLevelCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "resetOutgoingPaymentOptionListToParentLevel");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<Unit> ResetOutgoingPaymentOptionListToParentLevel(ResetOutgoingPaymentOptionListToParentLevelCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "resetOutgoingPaymentOptionListToParentLevel");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<Unit>> UpdateOutgoingPaymentOptionAsync(UpdateOutgoingPaymentOptionCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "updateOutgoingPaymentOption");
      result.ConfigureAwait(false);
      return result;
   }

   /// <summary>
   /// Last blocking wrapper in this client: like the others, it returns the sender's reply
   /// untouched on success and only adds the warning log on failure.
   /// </summary>
   public Response<Unit> UpdateOutgoingPaymentOption(UpdateOutgoingPaymentOptionCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "outgoingPaymentOption", "updateOutgoingPaymentOption");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   #endregion
}
