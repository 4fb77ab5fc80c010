/*
 * Passes the outgoing-expense operations of the point-of-sale API to the shared IHttpSender, with
 * one async and one synchronous method per operation. Each pair hands over its command or request
 * object along with the segments "pos", "outgoingExpense" and an operation name, and names the
 * Response type the sender is to produce. Async methods return the sender's task as it comes,
 * while the synchronous ones call Post, log any exception as a warning and rethrow it. The class
 * declares no fields of its own, and Service hands back the instance itself.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    /// <summary>
    /// Class to communicate with <see cref="PointOfSaleApi" />.  You should not use this class directly, instead use an impementation of <see cref="IOutgoingExpenseApiServiceAsyncClient"/> or <see cref="IOutgoingExpenseApiServiceClient"/>
    /// </summary>
    internal class OutgoingExpenseApiServiceClient : WebClient<IOutgoingExpenseApiServiceAsyncClient>, IOutgoingExpenseApiServiceAsyncClient, IOutgoingExpenseApiServiceClient
	{
		#region Constructors

		/// <summary>
		/// All three dependencies go to the base class, and the methods below reach the sender and
		/// logger through its _httpSender and _log members.
		/// </summary>
		public OutgoingExpenseApiServiceClient(WebClientConfiguration config, 
			ILog<OutgoingExpenseApiServiceClient> log, 
			IHttpSender httpSender) 
			: base(config, log, httpSender)
		{}

		#endregion
        

        /// <summary>
        /// Returns this same object, so the base class's Service and the async interface both
        /// resolve to one instance with one sender.
        /// </summary>
        public override IOutgoingExpenseApiServiceAsyncClient Service
        {
            get { return this; }
        }

        #region CreateOutgoingExpense

        public Task<Response<CreateResult>> CreateOutgoingExpenseAsync(CreateOutgoingExpenseCommand command)
        {
            // Reads and writes alike go out through PostAsync, with the command as the payload and
            // the three strings picking the endpoint. The strings must match the synchronous
            // CreateOutgoingExpense exactly.
            var task = _httpSender.PostAsync<Response<CreateResult>>(command, "pos", "outgoingExpense", "createOutgoingExpense");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="CreateOutgoingExpenseAsync"/>
	    /// </summary>
	    public Response<CreateResult> CreateOutgoingExpense(CreateOutgoingExpenseCommand command)
        {
            try
            {
                // Blocking call to the same endpoint and response type as
                // CreateOutgoingExpenseAsync.
                var response = _httpSender.Post<Response<CreateResult>>(command, "pos", "outgoingExpense", "createOutgoingExpense");

                return response;
            }
            catch (Exception e)
            {
                // ToString keeps the exception type, message, inner exceptions and stack trace in
                // the warning.
                _log.Warn(e.ToString());

                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure. The async methods do no logging of their own.
                throw;
            }
        }

        #endregion

        #region GetOutgoingExpensePage

        public Task<Response<OutgoingExpensePageResult>> GetOutgoingExpensePageAsync(GetOutgoingExpensePageRequest request)
        {
            // Though this is a query, the page request is sent by POST like the commands.
            var task = _httpSender.PostAsync<Response<OutgoingExpensePageResult>>(request, "pos", "outgoingExpense", "getOutgoingExpensePage");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetOutgoingExpensePageAsync"/>
	    /// </summary>
	    public Response<OutgoingExpensePageResult> GetOutgoingExpensePage(GetOutgoingExpensePageRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<OutgoingExpensePageResult>>(request, "pos", "outgoingExpense", "getOutgoingExpensePage");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region GetOutgoingExpensesByIds

        public Task<Response<IList<KeyedResult<int, OutgoingExpense>>>> GetOutgoingExpensesByIdsAsync(GetOutgoingExpensesByIdsRequest request)
        {
            // Each element of the reply pairs an int key with an OutgoingExpense, as the
            // KeyedResult type arguments declare.
            var task = _httpSender.PostAsync<Response<IList<KeyedResult<int, OutgoingExpense>>>>(request, "pos", "outgoingExpense", "getOutgoingExpensesByIds");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="GetOutgoingExpensesByIdsAsync"/>
	    /// </summary>
	    public Response<IList<KeyedResult<int, OutgoingExpense>>> GetOutgoingExpensesByIds(GetOutgoingExpensesByIdsRequest request)
        {
            try
            {
                var response = _httpSender.Post<Response<IList<KeyedResult<int, OutgoingExpense>>>>(request, "pos", "outgoingExpense", "getOutgoingExpensesByIds");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion

        #region PrintOutgoingExpenseReceipt

        public Task<Response<Unit>> PrintOutgoingExpenseReceiptAsync(PrintOutgoingExpenseReceiptCommand command)
        {
            // Typed as Response<Unit>, like the other commands in these clients that return no
            // value of their own.
            var task = _httpSender.PostAsync<Response<Unit>>(command, "pos", "outgoingExpense", "printOutgoingExpenseReceipt");

            task.ConfigureAwait(false);

            return task;
        }

	    /// <summary>
	    /// synchronous version of <see cref="PrintOutgoingExpenseReceiptAsync"/>
	    /// </summary>
	    public Response<Unit> PrintOutgoingExpenseReceipt(PrintOutgoingExpenseReceiptCommand command)
        {
            try
            {
                var response = _httpSender.Post<Response<Unit>>(command, "pos", "outgoingExpense", "printOutgoingExpenseReceipt");

                return response;
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString());

                throw;
            }
        }

        #endregion
    }
}
