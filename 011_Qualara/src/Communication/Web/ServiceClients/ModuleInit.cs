/*
 * Registers the communication module's web service clients with the application container.
 * RegisterComponents handles twelve client classes. For each one it maps four service types to
 * that single implementation: the asynchronous client interface, the synchronous client interface,
 * and IWebClient<> closed over each of them. A caller can therefore ask the container for
 * whichever of the four views it needs and get the same concrete client type. How many instances
 * are created is left to the registry's own Register behaviour.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients
{
    /// <summary>
    /// Found through IModuleRegistrar. It holds no state, so calling RegisterComponents is all it
    /// does.
    /// </summary>
    internal class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Makes 48 Register calls in blocks of four, one block per client. No call depends on
        /// another, because each one only adds a mapping, so the order does not matter. A new
        /// client needs all four lines; any view that is left out cannot be resolved through this
        /// registry.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // Actor communication block, and the pattern every later block follows. The first two
            // lines map the asynchronous interface, both through IWebClient<> and directly; the
            // next two do the same for the synchronous interface.
            registry.Register<IWebClient<IActorCommunicationApiServiceAsyncClient>, ActorCommunicationApiServiceClient>();
            registry.Register<IActorCommunicationApiServiceAsyncClient, ActorCommunicationApiServiceClient>();
            // IWebClient<> closed over the synchronous interface also maps to the same class, so
            // both generic forms lead to ActorCommunicationApiServiceClient.
            registry.Register<IWebClient<IActorCommunicationApiServiceClient>, ActorCommunicationApiServiceClient>();
            registry.Register<IActorCommunicationApiServiceClient, ActorCommunicationApiServiceClient>();
            registry.Register<IWebClient<ICommunicationBatchApiServiceAsyncClient>, CommunicationBatchApiServiceClient>();
            registry.Register<ICommunicationBatchApiServiceAsyncClient, CommunicationBatchApiServiceClient>();
            registry.Register<IWebClient<ICommunicationBatchApiServiceClient>, CommunicationBatchApiServiceClient>();
            registry.Register<ICommunicationBatchApiServiceClient, CommunicationBatchApiServiceClient>();
            registry.Register<IWebClient<ICommunicationDataExistenceApiServiceAsyncClient>, CommunicationDataExistenceApiServiceClient>();
            registry.Register<ICommunicationDataExistenceApiServiceAsyncClient, CommunicationDataExistenceApiServiceClient>();
            registry.Register<IWebClient<ICommunicationDataExistenceApiServiceClient>, CommunicationDataExistenceApiServiceClient>();
            registry.Register<ICommunicationDataExistenceApiServiceClient, CommunicationDataExistenceApiServiceClient>();
            registry.Register<IWebClient<IEmailApiServiceAsyncClient>, EmailApiServiceClient>();
            registry.Register<IEmailApiServiceAsyncClient, EmailApiServiceClient>();
            registry.Register<IWebClient<IEmailApiServiceClient>, EmailApiServiceClient>();
            registry.Register<IEmailApiServiceClient, EmailApiServiceClient>();
            registry.Register<IWebClient<IEmailQueueItemApiServiceAsyncClient>, EmailQueueItemApiServiceClient>();
            registry.Register<IEmailQueueItemApiServiceAsyncClient, EmailQueueItemApiServiceClient>();
            registry.Register<IWebClient<IEmailQueueItemApiServiceClient>, EmailQueueItemApiServiceClient>();
            registry.Register<IEmailQueueItemApiServiceClient, EmailQueueItemApiServiceClient>();
            registry.Register<IWebClient<IEmailSupportApiServiceAsyncClient>, EmailSupportApiServiceClient>();
            registry.Register<IEmailSupportApiServiceAsyncClient, EmailSupportApiServiceClient>();
            registry.Register<IWebClient<IEmailSupportApiServiceClient>, EmailSupportApiServiceClient>();
            registry.Register<IEmailSupportApiServiceClient, EmailSupportApiServiceClient>();
            registry.Register<IWebClient<IEmailBulkOperationApiServiceAsyncClient>, EmailBulkOperationApiServiceClient>();
            registry.Register<IEmailBulkOperationApiServiceAsyncClient, EmailBulkOperationApiServiceClient>();
            registry.Register<IWebClient<IEmailBulkOperationApiServiceClient>, EmailBulkOperationApiServiceClient>();
            registry.Register<IEmailBulkOperationApiServiceClient, EmailBulkOperationApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailCategoryApiServiceAsyncClient>, IncomingEmailCategoryApiServiceClient>();
            registry.Register<IIncomingEmailCategoryApiServiceAsyncClient, IncomingEmailCategoryApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailCategoryApiServiceClient>, IncomingEmailCategoryApiServiceClient>();
            registry.Register<IIncomingEmailCategoryApiServiceClient, IncomingEmailCategoryApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailInboxApiServiceAsyncClient>, IncomingEmailInboxApiServiceClient>();
            registry.Register<IIncomingEmailInboxApiServiceAsyncClient, IncomingEmailInboxApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailInboxApiServiceClient>, IncomingEmailInboxApiServiceClient>();
            registry.Register<IIncomingEmailInboxApiServiceClient, IncomingEmailInboxApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailMessageApiServiceAsyncClient>, IncomingEmailMessageApiServiceClient>();
            registry.Register<IIncomingEmailMessageApiServiceAsyncClient, IncomingEmailMessageApiServiceClient>();
            registry.Register<IWebClient<IIncomingEmailMessageApiServiceClient>, IncomingEmailMessageApiServiceClient>();
            registry.Register<IIncomingEmailMessageApiServiceClient, IncomingEmailMessageApiServiceClient>();
            // SMS block. SmsApiServiceClient implements both the asynchronous and the synchronous
            // interface itself, so one class serves both plain interface registrations.
            registry.Register<IWebClient<ISmsApiServiceAsyncClient>, SmsApiServiceClient>();
            registry.Register<ISmsApiServiceAsyncClient, SmsApiServiceClient>();
            registry.Register<IWebClient<ISmsApiServiceClient>, SmsApiServiceClient>();
            registry.Register<ISmsApiServiceClient, SmsApiServiceClient>();
            // Text snippet block. TextSnippetApiServiceClient follows the same shape as the SMS
            // client: it derives from WebClient over the asynchronous interface and also
            // implements the synchronous one.
            registry.Register<IWebClient<ITextSnippetApiServiceAsyncClient>, TextSnippetApiServiceClient>();
            registry.Register<ITextSnippetApiServiceAsyncClient, TextSnippetApiServiceClient>();
            registry.Register<IWebClient<ITextSnippetApiServiceClient>, TextSnippetApiServiceClient>();
            // Final registration of the module; this block completes the twelfth client.
            registry.Register<ITextSnippetApiServiceClient, TextSnippetApiServiceClient>();
        }
    }
}
