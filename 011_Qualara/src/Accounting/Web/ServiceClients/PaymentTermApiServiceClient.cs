/*
 * Exposes six payment-term operations of the accounting service, each as an asynchronous and a
 * blocking method. Both versions POST the request to the inherited _httpSender with "accounting",
 * "paymentTerm" and the operation name. Replies come back typed and untouched. Blocking calls log
 * any exception as a warning and rethrow it, asynchronous calls add no handling, and the class
 * keeps no state beyond what the WebClient base holds.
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
/// One object implements both interfaces, and Service below returns this.
/// </summary>
internal class PaymentTermApiServiceClient : WebClient<IPaymentTermApiServiceAsyncClient>, IPaymentTermApiServiceAsyncClient, IPaymentTermApiServiceClient
{
   public PaymentTermApiServiceClient(WebClientConfiguration config, ILog<PaymentTermApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender) {}

   public override IPaymentTermApiServiceAsyncClient Service => this;

   #region IPaymentTermApiService methods

   public Task<Response<int>> CreatePaymentTermAsync(CreatePaymentTermCommand command)
   {
      var result = _httpSender.PostAsync<Response<int>>(command, "accounting", "paymentTerm", "createPaymentTerm");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<int> CreatePaymentTerm(CreatePaymentTermCommand command)
   {
      try
      {
         return _httpSender.Post<Response<int>>(command, "accounting", "paymentTerm", "createPaymentTerm");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Delete is the only operation here whose reply carries a DeleteResultCode instead of Unit, so
   /// callers have a code to check as well as any exception. This async version does not log
   /// failures.
   /// </summary>
   public Task<Response<DeleteResultCode>> DeletePaymentTermAsync(DeletePaymentTermCommand command)
   {
      var result = _httpSender.PostAsync<Response<DeleteResultCode>>(command, "accounting", "paymentTerm", "deletePaymentTerm");
      result.ConfigureAwait(false);
      return result;
   }

   /// <summary>
   /// Uses the same strings as the async version. An exception from the sender is written to the
   /// log with its stack trace, then rethrown unchanged by the bare throw.
   /// </summary>
   public Response<DeleteResultCode> DeletePaymentTerm(DeletePaymentTermCommand command)
   {
      try
      {
         return _httpSender.Post<Response<DeleteResultCode>>(command, "accounting", "paymentTerm", "deletePaymentTerm");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<GetResult<PaymentTerm>>> GetPaymentTermAsync(GetPaymentTermRequest request)
   {
      var result = _httpSender.PostAsync<Response<GetResult<PaymentTerm>>>(request, "accounting", "paymentTerm", "getPaymentTerm");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<GetResult<PaymentTerm>> GetPaymentTerm(GetPaymentTermRequest request)
   {
      try
      {
         return _httpSender.Post<Response<GetResult<PaymentTerm>>>(request, "accounting", "paymentTerm", "getPaymentTerm");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Returns the ResponseList wrapper rather than Response, matching the plural read, and passes
   /// it back as the sender returns it.
   /// </summary>
   public Task<ResponseList<KeyedResult<int, PaymentTerm>>> GetPaymentTermsAsync(GetPaymentTermsRequest request)
   {
      var result = _httpSender.PostAsync<ResponseList<KeyedResult<int, PaymentTerm>>>(request, "accounting", "paymentTerm", "getPaymentTerms");
      result.ConfigureAwait(false);
      return result;
   }

   public ResponseList<KeyedResult<int, PaymentTerm>> GetPaymentTerms(GetPaymentTermsRequest request)
   {
      try
      {
         return _httpSender.Post<ResponseList<KeyedResult<int, PaymentTerm>>>(request, "accounting", "paymentTerm", "getPaymentTerms");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// The identifier-uniqueness answer is the bool inside the Response. Nothing here caches it, so
   /// repeated checks all go through the sender.
   /// </summary>
   public Task<Response<bool>> IsPaymentTermIdentifierUniqueAsync(IsPaymentTermIdentifierUniqueRequest request)
   {
      var result = _httpSender.PostAsync<Response<bool>>(request, "accounting", "paymentTerm", "isPaymentTermIdentifierUnique");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<bool> IsPaymentTermIdentifierUnique(IsPaymentTermIdentifierUniqueRequest request)
   {
      try
      {
         return _httpSender.Post<Response<bool>>(request, "accounting", "paymentTerm", "isPaymentTermIdentifierUnique");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<Unit>> UpdatePaymentTermAsync(UpdatePaymentTermCommand command)
   {
      var result = _httpSender.PostAsync<Response<Unit>>(command, "accounting", "paymentTerm", "updatePaymentTerm");
      result.ConfigureAwait(false);
      return result;
   }

   /// <summary>
   /// Update returns Response&lt;Unit&gt;, so success shows only as the absence of an exception
   /// from this wrapper plus whatever the Response wrapper itself reports.
   /// </summary>
   public Response<Unit> UpdatePaymentTerm(UpdatePaymentTermCommand command)
   {
      try
      {
         return _httpSender.Post<Response<Unit>>(command, "accounting", "paymentTerm", "updatePaymentTerm");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   #endregion
}
