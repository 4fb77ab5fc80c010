/*
 * Wraps four receipt operations of the accounting service. Each has an async method that returns
 * the sender's task directly and a blocking method that logs failures as warnings and rethrows
 * them. Every call is a POST to the inherited _httpSender with "accounting", "receipt" and the
 * operation name. Each reply type is specific to its operation, such as ReceiptCreationResult or
 * RemoveReceiptResult, and is returned inside a Response without inspection.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Threading.Tasks;

namespace Qualara.Accounting.Web.ServiceClients;

internal class ReceiptApiServiceClient : WebClient<IReceiptApiServiceAsyncClient>, IReceiptApiServiceAsyncClient, IReceiptApiServiceClient
{
   public ReceiptApiServiceClient(WebClientConfiguration config, ILog<ReceiptApiServiceClient> log, IHttpSender httpSender)
      : base(config, log, httpSender) {}

   public override IReceiptApiServiceAsyncClient Service => this;

   #region IReceiptApiService methods

   /// <summary>
   /// The creation result is handed back as received; it is up to the caller to read the outcome
   /// from the ReceiptCreationResult.
   /// </summary>
   public Task<Response<ReceiptCreationResult>> CreateReceiptAsync(CreateReceiptCommand command)
   {
      var result = _httpSender.PostAsync<Response<ReceiptCreationResult>>(command, "accounting", "receipt", "createReceipt");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<ReceiptCreationResult> CreateReceipt(CreateReceiptCommand command)
   {
      try
      {
         return _httpSender.Post<Response<ReceiptCreationResult>>(command, "accounting", "receipt", "createReceipt");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   /// <summary>
   /// Paging is driven entirely by the request object. This client neither loops over pages nor
   /// merges them, so each call returns only what the request describes.
   /// </summary>
   public Task<Response<GetReceiptsPageResult>> GetReceiptsPageAsync(GetReceiptsPageRequest request)
   {
      var result = _httpSender.PostAsync<Response<GetReceiptsPageResult>>(request, "accounting", "receipt", "getReceiptsPage");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<GetReceiptsPageResult> GetReceiptsPage(GetReceiptsPageRequest request)
   {
      try
      {
         return _httpSender.Post<Response<GetReceiptsPageResult>>(request, "accounting", "receipt", "getReceiptsPage");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<RemoveReceiptResult>> RemoveReceiptAsync(RemoveReceiptCommand command)
   {
      var result = _httpSender.PostAsync<Response<RemoveReceiptResult>>(command, "accounting", "receipt", "removeReceipt");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<RemoveReceiptResult> RemoveReceipt(RemoveReceiptCommand command)
   {
      try
      {
         return _httpSender.Post<Response<RemoveReceiptResult>>(command, "accounting", "receipt", "removeReceipt");
      }
      catch (Exception ex)
      {
         // Because the warning is logged before the rethrow, a failed removal leaves a log entry
         // even if the caller later swallows the exception.
         _log.Warn(ex.ToString());
         throw;
      }
   }

   public Task<Response<UpdateReceiptResult>> UpdateReceiptAsync(UpdateReceiptCommand command)
   {
      var result = _httpSender.PostAsync<Response<UpdateReceiptResult>>(command, "accounting", "receipt", "updateReceipt");
      result.ConfigureAwait(false);
      return result;
   }

   public Response<UpdateReceiptResult> UpdateReceipt(UpdateReceiptCommand command)
   {
      try
      {
         return _httpSender.Post<Response<UpdateReceiptResult>>(command, "accounting", "receipt", "updateReceipt");
      }
      catch (Exception ex)
      {
         _log.Warn(ex.ToString());
         throw;
      }
   }

   #endregion
}
