/*
 * Typed HTTP clients for the communication module: three classes, each offering a blocking method
 * and a Task-returning method for every remote operation. Each method hands its request to the
 * inherited _httpSender with three literal route segments and the expected Response<T> type as the
 * generic argument. The route segments are the module "communication", a service segment matching
 * the class name, and an operation name matching the method name. Blocking variants log any
 * exception as a warning through the inherited _log and rethrow it, while Task variants return the
 * sender's task with no try/catch. The classes declare no fields of their own, so their methods
 * need no particular call order.
 */
using Qualara.Core.Contract.App;
using Qualara.Communication.Web.ServiceClients;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Derives from WebClient&lt;T&gt; with the async interface as T, and also implements the
    /// blocking interface, so one object serves callers of either style. Every operation posts to
    /// the "actorCommunication" service segment.
    /// </summary>
    internal class ActorCommunicationApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<IActorCommunicationApiServiceAsyncClient>, IActorCommunicationApiServiceAsyncClient, IActorCommunicationApiServiceClient
    {
        /// <summary>
        /// Takes no action of its own and forwards all three dependencies to the base constructor.
        /// The typed ILog&lt;ActorCommunicationApiServiceClient&gt; is passed as the plain ILog
        /// that the base constructor expects.
        /// </summary>
        public ActorCommunicationApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<ActorCommunicationApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, (Qualara.Core.Contract.Logging.ILog)log, (Qualara.Core.Contract.WebClient.IHttpSender)httpSender)
        {

        }

        /// <summary>
        /// Returns the instance itself rather than a separate proxy, because this class already
        /// implements the async interface that WebClient&lt;T&gt; asks for as its Service.
        /// </summary>
        public override IActorCommunicationApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Async pattern used by every Task-returning method in this document: build the sender
        /// task, then return it unawaited. Faults are not caught or logged here, so callers must
        /// observe the task (or the call) to see them.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsResult>> CheckSendMessageToActorRequisitionsAsync(Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsRequest request)
        {
            // The operation segment is the method name with Async dropped and the first letter
            // lowercased, e.g. CheckSendMessageToActorRequisitionsAsync posts to
            // "communication"/"actorCommunication"/"checkSendMessageToActorRequisitions". These
            // are literals, so renaming the method does not change the route.
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsResult>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "checkSendMessageToActorRequisitions");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking twin of the method above, calling the same route through _httpSender.Post
        /// instead of PostAsync so that both styles reach the same endpoint.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsResult> CheckSendMessageToActorRequisitions(Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsRequest request)
        {
            try
            {
                // The request is cast to IRequest because that is the parameter type the sender
                // takes; the generic argument tells Post which Response<T> shape to return.
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.CheckSendMessageToActorRequisitionsResult>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "checkSendMessageToActorRequisitions");
            }
            catch (System.Exception ex)
            {
                // The full ex.ToString() is logged, so the warning carries the exception type,
                // message and stack trace, not just the message.
                _log.Warn(ex.ToString());
                // A bare throw rethrows the same exception with its original stack trace, so
                // callers still see the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// The payload here is a read-only list of Placeholder values wrapped in Response&lt;T&gt;.
        /// The route follows the same pattern, with the operation "getActorMessagePlaceholders".
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.TextSubstitution.Placeholder>>> GetActorMessagePlaceholdersAsync(Qualara.Communication.Web.ServiceClients.GetActorMessagePlaceholdersRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.TextSubstitution.Placeholder>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "getActorMessagePlaceholders");
            task.ConfigureAwait(false);
            return task;
        }

        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.TextSubstitution.Placeholder>> GetActorMessagePlaceholders(Qualara.Communication.Web.ServiceClients.GetActorMessagePlaceholdersRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IReadOnlyList<Qualara.Core.Contract.TextSubstitution.Placeholder>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "getActorMessagePlaceholders");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Returns failures wrapped in GetListResult&lt;SendMessageToActorFailure&gt; rather than
        /// in a bare list, so the result type differs from the placeholder call above even though
        /// both return collections.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<Qualara.Communication.Web.ServiceClients.SendMessageToActorFailure>>> GetSendMessageToActorFailuresAsync(Qualara.Communication.Web.ServiceClients.GetSendMessageToActorFailuresRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<Qualara.Communication.Web.ServiceClients.SendMessageToActorFailure>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "getSendMessageToActorFailures");
            task.ConfigureAwait(false);
            return task;
        }

        public Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<Qualara.Communication.Web.ServiceClients.SendMessageToActorFailure>> GetSendMessageToActorFailures(Qualara.Communication.Web.ServiceClients.GetSendMessageToActorFailuresRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Core.Contract.Api.Response.Result.GetListResult<Qualara.Communication.Web.ServiceClients.SendMessageToActorFailure>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "actorCommunication", "getSendMessageToActorFailures");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Takes a command type instead of a request type, yet it is still cast to IRequest and
        /// posted the same way. The command parameter name is the only difference in the call.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.SendMessageToActorsResult>> SendMessageToActorsAsync(Qualara.Communication.Web.ServiceClients.SendMessageToActorsCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.SendMessageToActorsResult>>((Qualara.Core.Contract.Api.Requests.IRequest)command, "communication", "actorCommunication", "sendMessageToActors");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking send; like every blocking method here, it logs and rethrows, and it never
        /// swallows a failure or returns a default value.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.SendMessageToActorsResult> SendMessageToActors(Qualara.Communication.Web.ServiceClients.SendMessageToActorsCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<Qualara.Communication.Web.ServiceClients.SendMessageToActorsResult>>((Qualara.Core.Contract.Api.Requests.IRequest)command, "communication", "actorCommunication", "sendMessageToActors");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
    
    /// <summary>
    /// Client with a single operation, "executeBatch" under the "communicationBatch" service
    /// segment. It is built the same way as the actor client, with Service returning the instance
    /// itself.
    /// </summary>
    internal class CommunicationBatchApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ICommunicationBatchApiServiceAsyncClient>, ICommunicationBatchApiServiceAsyncClient, ICommunicationBatchApiServiceClient
    {
        public CommunicationBatchApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<CommunicationBatchApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, (Qualara.Core.Contract.Logging.ILog)log, (Qualara.Core.Contract.WebClient.IHttpSender)httpSender)
        {

        }

        public override ICommunicationBatchApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Sends a BatchCommand and expects a Response wrapping an IList of SequenceResult values.
        /// Both BatchCommand and SequenceResult come from the core contract namespace rather than
        /// from this module.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>> ExecuteBatchAsync(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>((Qualara.Core.Contract.Api.Requests.IRequest)command, "communication", "communicationBatch", "executeBatch");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking counterpart of ExecuteBatchAsync; any exception thrown by the sender is logged
        /// as a warning and rethrown unchanged.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>> ExecuteBatch(Qualara.Core.Contract.Api.Batching.BatchCommand command)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.IList<Qualara.Core.Contract.Api.Batching.CommandSequences.SequenceResult>>>((Qualara.Core.Contract.Api.Requests.IRequest)command, "communication", "communicationBatch", "executeBatch");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
    
    /// <summary>
    /// Client for the "communicationDataExistence" service segment, with two operations: a general
    /// data-existence check and an SMS-specific one.
    /// </summary>
    internal class CommunicationDataExistenceApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<ICommunicationDataExistenceApiServiceAsyncClient>, ICommunicationDataExistenceApiServiceAsyncClient, ICommunicationDataExistenceApiServiceClient
    {
        public CommunicationDataExistenceApiServiceClient(Qualara.Core.Contract.WebClient.WebClientConfiguration config, Qualara.Core.Contract.Logging.ILog<CommunicationDataExistenceApiServiceClient> log, Qualara.Core.Contract.WebClient.IHttpSender httpSender) : base(config, (Qualara.Core.Contract.Logging.ILog)log, (Qualara.Core.Contract.WebClient.IHttpSender)httpSender)
        {

        }

        public override ICommunicationDataExistenceApiServiceAsyncClient Service
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The result type is a concrete List&lt;CommunicationDataExistenceResult&gt;, not
        /// IReadOnlyList or IList as in the other clients, so changing it affects the exact type
        /// callers receive.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Communication.Web.ServiceClients.CommunicationDataExistenceResult>>> CheckCommunicationDataExistenceAsync(Qualara.Communication.Web.ServiceClients.CheckCommunicationDataExistenceRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Communication.Web.ServiceClients.CommunicationDataExistenceResult>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "communicationDataExistence", "checkCommunicationDataExistence");
            task.ConfigureAwait(false);
            return task;
        }

        public Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Communication.Web.ServiceClients.CommunicationDataExistenceResult>> CheckCommunicationDataExistence(Qualara.Communication.Web.ServiceClients.CheckCommunicationDataExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<System.Collections.Generic.List<Qualara.Communication.Web.ServiceClients.CommunicationDataExistenceResult>>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "communicationDataExistence", "checkCommunicationDataExistence");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// The payload is a single bool wrapped in Response&lt;T&gt;, posted to the
        /// "checkSmsExistence" operation.
        /// </summary>
        public System.Threading.Tasks.Task<Qualara.Core.Contract.Api.Response.Response<bool>> CheckSmsExistenceAsync(Qualara.Communication.Web.ServiceClients.CheckSmsExistenceRequest request)
        {
            var task = _httpSender.PostAsync<Qualara.Core.Contract.Api.Response.Response<bool>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "communicationDataExistence", "checkSmsExistence");
            task.ConfigureAwait(false);
            return task;
        }

        /// <summary>
        /// Blocking SMS check; as in the other blocking methods, the catch block only logs and
        /// rethrows and never turns an error into a false result.
        /// </summary>
        public Qualara.Core.Contract.Api.Response.Response<bool> CheckSmsExistence(Qualara.Communication.Web.ServiceClients.CheckSmsExistenceRequest request)
        {
            try
            {
                return _httpSender.Post<Qualara.Core.Contract.Api.Response.Response<bool>>((Qualara.Core.Contract.Api.Requests.IRequest)request, "communication", "communicationDataExistence", "checkSmsExistence");
            }
            catch (System.Exception ex)
            {
                _log.Warn(ex.ToString());
                throw;
            }
        }
    }
}
