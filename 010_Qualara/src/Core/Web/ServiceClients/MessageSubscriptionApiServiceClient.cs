/*
 * Subscribes to a message through the remote "messageSubscription" service, posting the command
 * via the shared sender with the route parts "gateway", "messageSubscription" and
 * "subscribeToMessage". The Async method returns the sender's task untouched, while the blocking
 * one logs any exception as a warning and rethrows it.
 */
#pragma warning disable

using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.Service.Messaging;
using Qualara.Core.Contract.Service.Messaging.Commands;
using System.Threading.Tasks;
using System;
using Qualara.Core.Contract.WebClient;

// NOT EDITABLE - GENERATED CODE
#nullable enable

namespace Qualara.Core.Web.ServiceClients
{
    internal class MessageSubscriptionApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<Qualara.Core.Contract.Service.Messaging.IMessageSubscriptionApiService>, Qualara.Core.Contract.Service.Messaging.IMessageSubscriptionApiService
    {
        public MessageSubscriptionApiServiceClient(WebClientConfiguration config,
            ILog<MessageSubscriptionApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        { }
            
        /// <summary>
        /// Returning this lets the base client's Service property resolve to this same object.
        /// </summary>
        public override Qualara.Core.Contract.Service.Messaging.IMessageSubscriptionApiService Service => this;

        public Task<Response<Unit>> SubscribeToMessageAsync(SubscribeToMessageCommand command)
        {
            var task = _httpSender.PostAsync<Response<Unit>>(command, "gateway", "messageSubscription", "subscribeToMessage");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<Unit> SubscribeToMessage(SubscribeToMessageCommand command)
        {
            try
            {
                return _httpSender.Post<Response<Unit>>(command, "gateway", "messageSubscription", "subscribeToMessage");
            }
            catch (Exception e)
            {
                // The warning is written before the rethrow, so it is logged even when a caller
                // later catches and handles the exception.
                _log.Warn(e.ToString()); throw;
            }
        }
    }
}

#nullable restore
#pragma warning restore
