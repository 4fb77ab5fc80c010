/*
 * Exposes the remote sale operations as typed C# calls, each offered twice: a Task-returning
 * method and a blocking method. Both forms post the same command or request object to the same
 * three path segments (pos, sale and the operation name) and read the reply as a Response of that
 * operation's result. Both go through the inherited HTTP sender. The blocking forms log any
 * exception's full text as a warning and rethrow it, while the Task forms hand back the sender's
 * task and log nothing here. The class declares no fields of its own, so the calls need no
 * particular order and share only what the constructor passed to the base class.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;

using System;

using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System.Threading.Tasks;
using System.Collections.Generic;





namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// One object implements both the async and the blocking sale client interfaces, and it also
    /// supplies the async interface as the base class's type argument. When either interface gains
    /// an operation, this class must gain the matching method or it stops compiling. Throughout the
    /// class, the two forms of one operation use the same path segments and the same response type,
    /// so both reach one endpoint and read one reply shape; keep them paired when editing.
    /// </summary>
    internal class SaleApiServiceClient : WebClient<Web.ServiceClients.ISaleApiServiceAsyncClient>, Web.ServiceClients.ISaleApiServiceAsyncClient, Web.ServiceClients.ISaleApiServiceClient
    {
        /// <summary>
        /// Passes the configuration, the typed log and the HTTP sender straight to the base
        /// constructor and stores nothing itself. Every method below reaches the sender and the log
        /// through the _httpSender and _log members, which this class does not declare and so takes
        /// from its base.
        /// </summary>
        public SaleApiServiceClient(WebClientConfiguration config, ILog<SaleApiServiceClient> log, IHttpSender httpSender)
            : base(config, log, httpSender) 
        {
        }

        public override Web.ServiceClients.ISaleApiServiceAsyncClient Service
        {
            // Returns this instance rather than a separate object. Whatever the base class does
            // through Service therefore lands on the Task-returning methods of this same class,
            // using the same sender and log as the blocking calls.
            get { return this; }
        }


        /// <summary>
        /// AddSalesOrdersToSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.AddSalesOrdersToSaleResult>> AddSalesOrdersToSaleAsync(AddSalesOrdersToSaleCommand command)
        {
            // Builds a new segment array on every call and passes the command object to PostAsync
            // as given. The generic argument tells the sender to read the reply as a Response of
            // AddSalesOrdersToSaleResult. The segments pos, sale, addSalesOrdersToSale must stay
            // identical to those in the blocking form below, or the two forms would reach
            // different endpoints.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.AddSalesOrdersToSaleResult>>(command, new string[]{"pos", "sale", "addSalesOrdersToSale"});
            task.ConfigureAwait(false);
            // Returns the sender's task without awaiting it, so this method adds no async state
            // machine of its own. A failure inside the task reaches whoever awaits it, and this
            // class writes nothing to the log for it, unlike the blocking form.
            return task;
        }


        /// <summary>
        /// AddSalesOrdersToSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.AddSalesOrdersToSaleResult> AddSalesOrdersToSale(AddSalesOrdersToSaleCommand command)
        {
            // The try covers only the blocking Post call, so any exception Post raises is logged
            // here once before it leaves the method.
            try
            {
                // Post returns the typed Response directly, so control comes back to the calling
                // thread only after the sender has produced a result or thrown.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.AddSalesOrdersToSaleResult>>(command, new string[]{"pos", "sale", "addSalesOrdersToSale"});
            }
            catch(Exception e)
            {
                // e.ToString() writes the exception type, message, stack trace and any inner
                // exceptions, which is far more than e.Message alone. It is logged at warning
                // level while the exception itself still goes on to the caller.
                _log.Warn(e.ToString());
                // A bare throw passes on the same exception object with its original stack trace.
                // Writing throw e instead would restart the trace here and hide where inside the
                // sender the failure began.
                throw;
            }
        }


        /// <summary>
        /// CompleteSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> CompleteSaleAsync(CompleteSaleCommand command)
        {
            // The response type argument for CompleteSale is Unit. ReprintSaleAsInvoice,
            // ReprintSaleReceipt, ReprintSaleRefundCoupon, UpdateSale and UpdateSaleInternalNote
            // use the same Unit shape, so one piece of reply handling can serve all six.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "completeSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// CompleteSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> CompleteSale(CompleteSaleCommand command)
        {
            try
            {
                // Uses the same segments, pos, sale, completeSale, as the Task form above. If the
                // blocking caller sees an exception, the catch below has already put its full text
                // in the warning log.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "completeSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ConvertSaleToInvoice
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>> ConvertSaleToInvoiceAsync(ConvertSaleToInvoiceCommand command)
        {
            // ConvertSaleToInvoice and ConvertSaleToSalesOrder both read their reply as a Response
            // of ConvertSaleResult, so only the last segment tells them apart. Posting to the
            // wrong one would still deserialize into the same type, which makes the segment string
            // the thing to check when editing either method.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>>(command, new string[]{"pos", "sale", "convertSaleToInvoice"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ConvertSaleToInvoice
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult> ConvertSaleToInvoice(ConvertSaleToInvoiceCommand command)
        {
            try
            {
                // This blocking twin of the invoice conversion must repeat the segment
                // convertSaleToInvoice and the ConvertSaleResult type argument used by the Task
                // form above.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>>(command, new string[]{"pos", "sale", "convertSaleToInvoice"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ConvertSaleToSalesOrder
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>> ConvertSaleToSalesOrderAsync(ConvertSaleToSalesOrderCommand command)
        {
            // Has the same reply type as the invoice conversion. Only the segment
            // convertSaleToSalesOrder routes this command to a different operation.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>>(command, new string[]{"pos", "sale", "convertSaleToSalesOrder"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ConvertSaleToSalesOrder
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult> ConvertSaleToSalesOrder(ConvertSaleToSalesOrderCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.ConvertSaleResult>>(command, new string[]{"pos", "sale", "convertSaleToSalesOrder"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// CreateSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.CreateSaleResult>> CreateSaleAsync(CreateSaleCommand command)
        {
            // CreateSale reads a Response of CreateSaleResult. The command object is posted as
            // given, so anything the caller leaves unset on it is sent unset; nothing is defaulted
            // or checked here.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.CreateSaleResult>>(command, new string[]{"pos", "sale", "createSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// CreateSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.CreateSaleResult> CreateSale(CreateSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.CreateSaleResult>>(command, new string[]{"pos", "sale", "createSale"});
            }
            catch(Exception e)
            {
                // When the blocking create fails, the warning entry holds the full exception text
                // and the caller receives the same exception. No partial result is returned.
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// DiscardSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<DiscardSaleResultCode>> DiscardSaleAsync(DiscardSaleCommand command)
        {
            // For a single discard, the reply is a Response holding DiscardSaleResultCode
            // directly. It is not wrapped in CommandResult the way the codes of
            // MoveSaleToComposition and ResumeSale are.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<DiscardSaleResultCode>>(command, new string[]{"pos", "sale", "discardSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// DiscardSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<DiscardSaleResultCode> DiscardSale(DiscardSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<DiscardSaleResultCode>>(command, new string[]{"pos", "sale", "discardSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// DiscardSales
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, DiscardSaleResultCode>>>> DiscardSalesAsync(DiscardSalesCommand command)
        {
            // This is the batch form of the discard. The reply is a Response of an IList of
            // KeyedResult<int, DiscardSaleResultCode>, which pairs an int key with each code, so
            // one call can report a separate code per key instead of one code for the whole
            // command.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, DiscardSaleResultCode>>>>(command, new string[]{"pos", "sale", "discardSales"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// DiscardSales
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, DiscardSaleResultCode>>> DiscardSales(DiscardSalesCommand command)
        {
            try
            {
                // The blocking batch discard uses the plural segment discardSales. It differs from
                // the single-sale segment discardSale by one letter, so a slip here quietly swaps
                // operations while the type argument still compiles.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, DiscardSaleResultCode>>>>(command, new string[]{"pos", "sale", "discardSales"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetCashRegisterSalesSummary
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<CashRegisterSalesSummary>>> GetCashRegisterSalesSummaryAsync(GetCashRegisterSalesSummaryRequest request)
        {
            // Read operations also go out through PostAsync, taking a request object instead of a
            // command. The reply nests two wrappers, a Response around a GetResult of
            // CashRegisterSalesSummary, so callers unwrap both layers to reach the summary.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<CashRegisterSalesSummary>>>(request, new string[]{"pos", "sale", "getCashRegisterSalesSummary"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetCashRegisterSalesSummary
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<CashRegisterSalesSummary>> GetCashRegisterSalesSummary(GetCashRegisterSalesSummaryRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<CashRegisterSalesSummary>>>(request, new string[]{"pos", "sale", "getCashRegisterSalesSummary"});
            }
            catch(Exception e)
            {
                // Like every blocking call here, a failed summary read is logged as a warning and
                // rethrown. A caller that catches it should not log it again unless a duplicate
                // entry is wanted.
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetLatestSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>> GetLatestSaleAsync(GetLatestSaleRequest request)
        {
            // GetLatestSale, GetSale, GetSaleByIdentifier and GetSaleByNumericIdentifier all read
            // a Response of GetResult<Sale>. They differ only in request type and last segment, so
            // reply handling written for one fits the other three.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getLatestSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetLatestSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>> GetLatestSale(GetLatestSaleRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getLatestSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>> GetSaleAsync(GetSaleRequest request)
        {
            // GetSale posts a GetSaleRequest to segment getSale. Its reply shape is the one shared
            // with GetLatestSale above.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>> GetSale(GetSaleRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSaleByIdentifier
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>> GetSaleByIdentifierAsync(GetSaleByIdentifierRequest request)
        {
            // Lookup by identifier uses segment getSaleByIdentifier with
            // GetSaleByIdentifierRequest. The numeric variant that follows uses its own request
            // type and segment, so the two cannot be swapped by changing only the argument.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSaleByIdentifier"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSaleByIdentifier
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>> GetSaleByIdentifier(GetSaleByIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSaleByIdentifier"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSaleByNumericIdentifier
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>> GetSaleByNumericIdentifierAsync(GetSaleByNumericIdentifierRequest request)
        {
            // The numeric lookup's segment getSaleByNumericIdentifier must match its blocking form
            // below. The reply is the same GetResult<Sale> shape as the other three sale lookups.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSaleByNumericIdentifier"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSaleByNumericIdentifier
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>> GetSaleByNumericIdentifier(GetSaleByNumericIdentifierRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<Sale>>>(request, new string[]{"pos", "sale", "getSaleByNumericIdentifier"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSaleIdentifiers
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>> GetSaleIdentifiersAsync(GetSaleIdentifiersRequest request)
        {
            // GetSaleIdentifiers returns an IList of KeyedResult<int, string> directly inside the
            // Response, without the GetResult layer the single-sale lookups use. Callers therefore
            // have one wrapper fewer to unwrap.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>>(request, new string[]{"pos", "sale", "getSaleIdentifiers"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSaleIdentifiers
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>> GetSaleIdentifiers(GetSaleIdentifiersRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<IList<KeyedResult<int, string>>>>(request, new string[]{"pos", "sale", "getSaleIdentifiers"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSalePaymentRefundCandidates
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<IList<SalePaymentRefundCandidate>>>> GetSalePaymentRefundCandidatesAsync(GetSalePaymentRefundCandidatesRequest request)
        {
            // Here GetResult wraps an IList of SalePaymentRefundCandidate, so the list sits inside
            // GetResult inside Response. In GetSaleIdentifiers, by contrast, the list sits
            // directly in Response.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<IList<SalePaymentRefundCandidate>>>>(request, new string[]{"pos", "sale", "getSalePaymentRefundCandidates"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSalePaymentRefundCandidates
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<IList<SalePaymentRefundCandidate>>> GetSalePaymentRefundCandidates(GetSalePaymentRefundCandidatesRequest request)
        {
            try
            {
                // The blocking refund-candidate read has to carry the full three-level type
                // argument, Response of GetResult of IList. Changing any layer changes how the
                // sender is asked to read the reply.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetResult<IList<SalePaymentRefundCandidate>>>>(request, new string[]{"pos", "sale", "getSalePaymentRefundCandidates"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSaleReturnItemsPage
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SaleReturnItemPageResult>> GetSaleReturnItemsPageAsync(GetSaleReturnItemsPageRequest request)
        {
            // Page reads use their own result types, SaleReturnItemPageResult here and
            // SalePagedResult for GetSalesPage, instead of GetResult or IList. Whatever the
            // request object carries is passed through untouched.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SaleReturnItemPageResult>>(request, new string[]{"pos", "sale", "getSaleReturnItemsPage"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSaleReturnItemsPage
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SaleReturnItemPageResult> GetSaleReturnItemsPage(GetSaleReturnItemsPageRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SaleReturnItemPageResult>>(request, new string[]{"pos", "sale", "getSaleReturnItemsPage"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// GetSalesPage
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SalePagedResult>> GetSalesPageAsync(GetSalesPageRequest request)
        {
            // The segment getSalesPage uses the plural Sales, unlike getSaleReturnItemsPage. The
            // reply is read as a Response of SalePagedResult in both forms.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SalePagedResult>>(request, new string[]{"pos", "sale", "getSalesPage"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// GetSalesPage
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SalePagedResult> GetSalesPage(GetSalesPageRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SalePagedResult>>(request, new string[]{"pos", "sale", "getSalesPage"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// LendOutSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<LendOutSaleResultCode>> LendOutSaleAsync(LendOutSaleCommand command)
        {
            // LendOutSale, ParkSale, ReserveSale and SettleSaleReserves each read a Response
            // holding only their own result code type, with no CommandResult around it.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<LendOutSaleResultCode>>(command, new string[]{"pos", "sale", "lendOutSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// LendOutSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<LendOutSaleResultCode> LendOutSale(LendOutSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<LendOutSaleResultCode>>(command, new string[]{"pos", "sale", "lendOutSale"});
            }
            catch(Exception e)
            {
                // A failed lend-out is logged and rethrown unchanged. The caller never receives a
                // Response in that case, so a result code can be read only from a call that
                // returned normally.
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// MarkSaleDelivered
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleDeliveredResult>> MarkSaleDeliveredAsync(MarkSaleDeliveredCommand command)
        {
            // MarkSaleDelivered reads a Response of MarkSaleDeliveredResult. The similar-looking
            // MarkSaleInDelivery uses a different result type, so the two replies are read with
            // different generic arguments.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleDeliveredResult>>(command, new string[]{"pos", "sale", "markSaleDelivered"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// MarkSaleDelivered
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleDeliveredResult> MarkSaleDelivered(MarkSaleDeliveredCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleDeliveredResult>>(command, new string[]{"pos", "sale", "markSaleDelivered"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// MarkSaleInDelivery
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleInDeliveryResult>> MarkSaleInDeliveryAsync(MarkSaleInDeliveryCommand command)
        {
            // Segment markSaleInDelivery and type MarkSaleInDeliveryResult belong together.
            // Copying the delivered variant without changing both would post here but read the
            // wrong reply type.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleInDeliveryResult>>(command, new string[]{"pos", "sale", "markSaleInDelivery"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// MarkSaleInDelivery
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleInDeliveryResult> MarkSaleInDelivery(MarkSaleInDeliveryCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.MarkSaleInDeliveryResult>>(command, new string[]{"pos", "sale", "markSaleInDelivery"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// MoveSaleToComposition
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<CommandResult<MoveSaleToCompositionResultCode>>> MoveSaleToCompositionAsync(MoveSaleToCompositionCommand command)
        {
            // MoveSaleToComposition wraps its MoveSaleToCompositionResultCode in CommandResult, as
            // ResumeSale does. Its reply therefore has one more layer than the bare codes returned
            // by ParkSale or ReserveSale.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<CommandResult<MoveSaleToCompositionResultCode>>>(command, new string[]{"pos", "sale", "moveSaleToComposition"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// MoveSaleToComposition
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<CommandResult<MoveSaleToCompositionResultCode>> MoveSaleToComposition(MoveSaleToCompositionCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CommandResult<MoveSaleToCompositionResultCode>>>(command, new string[]{"pos", "sale", "moveSaleToComposition"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                // The caller of MoveSaleToComposition still receives the exception. The log entry
                // is a side record and does not handle or replace the failure.
                throw;
            }
        }


        /// <summary>
        /// ParkSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<ParkSaleResultCode>> ParkSaleAsync(ParkSaleCommand command)
        {
            // ParkSale reads a Response of ParkSaleResultCode with no CommandResult layer. Segment
            // parkSale is shared with the blocking form below.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<ParkSaleResultCode>>(command, new string[]{"pos", "sale", "parkSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ParkSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<ParkSaleResultCode> ParkSale(ParkSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ParkSaleResultCode>>(command, new string[]{"pos", "sale", "parkSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// PlanSaleAcquisition
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.PlanSaleAcquisitionResult>> PlanSaleAcquisitionAsync(PlanSaleAcquisitionCommand command)
        {
            // PlanSaleAcquisition reads a Response of PlanSaleAcquisitionResult. Like every Task
            // form here, it returns the sender's task as is, so awaiting it is left to the caller.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.PlanSaleAcquisitionResult>>(command, new string[]{"pos", "sale", "planSaleAcquisition"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// PlanSaleAcquisition
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.PlanSaleAcquisitionResult> PlanSaleAcquisition(PlanSaleAcquisitionCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.PlanSaleAcquisitionResult>>(command, new string[]{"pos", "sale", "planSaleAcquisition"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ReprintSaleAsInvoice
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ReprintSaleAsInvoiceAsync(ReprintSaleAsInvoiceCommand command)
        {
            // ReprintSaleAsInvoice, ReprintSaleReceipt and ReprintSaleRefundCoupon each take their
            // own command type but share the Response<Unit> reply. Only the command type and the
            // last segment tell them apart.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleAsInvoice"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ReprintSaleAsInvoice
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> ReprintSaleAsInvoice(ReprintSaleAsInvoiceCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleAsInvoice"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ReprintSaleReceipt
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ReprintSaleReceiptAsync(ReprintSaleReceiptCommand command)
        {
            // The receipt reprint posts to segment reprintSaleReceipt. The reply, a Response of
            // Unit, is the same shape as the other reprint calls.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleReceipt"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ReprintSaleReceipt
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> ReprintSaleReceipt(ReprintSaleReceiptCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleReceipt"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ReprintSaleRefundCoupon
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> ReprintSaleRefundCouponAsync(ReprintSaleRefundCouponCommand command)
        {
            // The refund coupon reprint posts to segment reprintSaleRefundCoupon. Both forms read
            // Response<Unit>, matching the other reprints.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleRefundCoupon"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ReprintSaleRefundCoupon
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> ReprintSaleRefundCoupon(ReprintSaleRefundCouponCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "reprintSaleRefundCoupon"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ReserveSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<ReserveSaleResultCode>> ReserveSaleAsync(ReserveSaleCommand command)
        {
            // ReserveSale reads a bare ReserveSaleResultCode inside the Response. Note that
            // segment reserveSale and SettleSaleReserves' settleSaleReserves are separate
            // operations with separate result code types.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<ReserveSaleResultCode>>(command, new string[]{"pos", "sale", "reserveSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ReserveSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<ReserveSaleResultCode> ReserveSale(ReserveSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<ReserveSaleResultCode>>(command, new string[]{"pos", "sale", "reserveSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// ResumeSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<CommandResult<ResumeSaleResultCode>>> ResumeSaleAsync(ResumeSaleCommand command)
        {
            // ResumeSale reads a CommandResult of ResumeSaleResultCode, the same wrapped shape as
            // MoveSaleToComposition, rather than the bare code ParkSale returns.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<CommandResult<ResumeSaleResultCode>>>(command, new string[]{"pos", "sale", "resumeSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// ResumeSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<CommandResult<ResumeSaleResultCode>> ResumeSale(ResumeSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<CommandResult<ResumeSaleResultCode>>>(command, new string[]{"pos", "sale", "resumeSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// SendSaleEmail
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleEmailResult>> SendSaleEmailAsync(SendSaleEmailCommand command)
        {
            // SendSaleEmail reads a Response of SendSaleEmailResult. Its receipt counterpart below
            // uses a type named SendSaleReceiptEmailCommandResult, so the two names do not follow
            // one pattern.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleEmailResult>>(command, new string[]{"pos", "sale", "sendSaleEmail"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// SendSaleEmail
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleEmailResult> SendSaleEmail(SendSaleEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleEmailResult>>(command, new string[]{"pos", "sale", "sendSaleEmail"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// SendSaleReceiptEmail
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleReceiptEmailCommandResult>> SendSaleReceiptEmailAsync(SendSaleReceiptEmailCommand command)
        {
            // The type argument here is SendSaleReceiptEmailCommandResult, with Command in its
            // name. Both forms must use that exact type, and the segment sendSaleReceiptEmail, to
            // read the reply correctly.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleReceiptEmailCommandResult>>(command, new string[]{"pos", "sale", "sendSaleReceiptEmail"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// SendSaleReceiptEmail
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleReceiptEmailCommandResult> SendSaleReceiptEmail(SendSaleReceiptEmailCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.PointOfSale.Web.ServiceClients.SendSaleReceiptEmailCommandResult>>(command, new string[]{"pos", "sale", "sendSaleReceiptEmail"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// SettleSaleReserves
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<SettleSaleReservesResultCode>> SettleSaleReservesAsync(SettleSaleReservesCommand command)
        {
            // SettleSaleReserves reads a Response of SettleSaleReservesResultCode with no
            // CommandResult layer, the same shape as ReserveSale but with its own code type.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<SettleSaleReservesResultCode>>(command, new string[]{"pos", "sale", "settleSaleReserves"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// SettleSaleReserves
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<SettleSaleReservesResultCode> SettleSaleReserves(SettleSaleReservesCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<SettleSaleReservesResultCode>>(command, new string[]{"pos", "sale", "settleSaleReserves"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// StartSaleCardPayment
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<string>> StartSaleCardPaymentAsync(StartSaleCardPaymentCommand command)
        {
            // StartSaleCardPayment is the only operation here whose reply payload is a plain
            // string, read as Response<string>. Nothing in this class parses or checks that
            // string; it reaches the caller as the sender returns it.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<string>>(command, new string[]{"pos", "sale", "startSaleCardPayment"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// StartSaleCardPayment
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<string> StartSaleCardPayment(StartSaleCardPaymentCommand command)
        {
            try
            {
                // The blocking form repeats segment startSaleCardPayment and the string type
                // argument. An exception here is logged in full before the rethrow, so the warning
                // log records failed card payment starts.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<string>>(command, new string[]{"pos", "sale", "startSaleCardPayment"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// UpdateSale
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateSaleAsync(UpdateSaleCommand command)
        {
            // UpdateSale posts an UpdateSaleCommand and reads Response<Unit>.
            // UpdateSaleInternalNote below goes to its own segment with its own command type, so
            // the two updates are separate calls.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "updateSale"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// UpdateSale
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> UpdateSale(UpdateSaleCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "updateSale"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                throw;
            }
        }


        /// <summary>
        /// UpdateSaleInternalNote
        /// </summary>
        public Task<Qualara.Core.Contract.Api.Response.Response<Unit>> UpdateSaleInternalNoteAsync(UpdateSaleInternalNoteCommand command)
        {
            // UpdateSaleInternalNote reads Response<Unit> from segment updateSaleInternalNote,
            // matching the blocking form below.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "updateSaleInternalNote"});
            task.ConfigureAwait(false);
            return task;
        }


        /// <summary>
        /// UpdateSaleInternalNote
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Unit> UpdateSaleInternalNote(UpdateSaleInternalNoteCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Unit>>(command, new string[]{"pos", "sale", "updateSaleInternalNote"});
            }
            catch(Exception e)
            {
                _log.Warn(e.ToString());
                // As in every blocking method of the class, the exception is rethrown after
                // logging, so callers of UpdateSaleInternalNote see every failure the sender
                // raises.
                throw;
            }
        }
    }
}
