/*
 * Pushes messages to the remote "messaging" service, posting the command through the shared sender
 * with the route parts "gateway", "messaging" and "pushMessages" and reading the reply as
 * Response<PushMessageResult>. The Async method returns the sender's task directly, and the
 * blocking one logs a failure as a warning before rethrowing it.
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
    /// <summary>
    /// The class also implements IMessagingApiServiceAsync, yet Service below returns it typed as
    /// IMessagingApiService, so code needing the other interface must reach it through the instance
    /// itself.
    /// </summary>
    internal class MessagingApiServiceClient : Qualara.Core.Contract.WebClient.WebClient<Qualara.Core.Contract.Service.Messaging.IMessagingApiService>, Qualara.Core.Contract.Service.Messaging.IMessagingApiService, Qualara.Core.Contract.Service.Messaging.IMessagingApiServiceAsync
    {
        public MessagingApiServiceClient(WebClientConfiguration config,
            ILog<MessagingApiServiceClient> log,
            IHttpSender httpSender) : base(config, log, httpSender)
        { }
            
        public override Qualara.Core.Contract.Service.Messaging.IMessagingApiService Service => this;

        public Task<Response<PushMessageResult>> PushMessagesAsync(PushMessagesCommand command)
        {
            var task = _httpSender.PostAsync<Response<PushMessageResult>>(command, "gateway", "messaging", "pushMessages");
            task.ConfigureAwait(false);
            return task;
        }

        
        public Response<PushMessageResult> PushMessages(PushMessagesCommand command)
        {
            try
            {
                return _httpSender.Post<Response<PushMessageResult>>(command, "gateway", "messaging", "pushMessages");
            }
            catch (Exception e)
            {
                _log.Warn(e.ToString()); throw;
            }
        }
    }
}

#nullable restore
#pragma warning restore
