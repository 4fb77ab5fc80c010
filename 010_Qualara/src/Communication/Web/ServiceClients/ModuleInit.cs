/*
 * Registers the communication web service client classes with the application container so
 * consumers can resolve them by interface. Each client class is mapped four times: under
 * IWebClient of its async interface, under the async interface itself, under IWebClient of its
 * sync interface and under the sync interface itself. All twelve classes follow this pattern in
 * consecutive pairs of lines. The only state involved is the registry passed in.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Communication.Web.ServiceClients;

/// <summary>
/// Module registration for Web API service clients.
/// </summary>
internal class ModuleInit : IModuleRegistrar
{
  /// <summary>
  /// Takes the registry from the module loading code and only adds mappings to it. Nothing is
  /// resolved or constructed in this method, so the client constructors, which need configuration,
  /// a log and an HTTP sender, do not run here.
  /// </summary>
  public void RegisterComponents(IQualaraAppContainerRegistry registry)
  {
    // Async pair: the same class is registered both under the IWebClient wrapper interface and
    // under the bare async interface, so either one can be requested.
    registry.Register<IWebClient<IActorCommunicationApiServiceAsyncClient>, ActorCommunicationApiServiceClient>();
    registry.Register<IActorCommunicationApiServiceAsyncClient, ActorCommunicationApiServiceClient>();

    // The sync interfaces map to the same class as the async ones. This works because each client
    // implements both, as SmsApiServiceClient below shows.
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

    // SMS client, whose class is defined in this namespace. Adding an endpoint to that class needs
    // no change here, but adding a new client class needs all four mappings like these.
    registry.Register<IWebClient<ISmsApiServiceAsyncClient>, SmsApiServiceClient>();
    registry.Register<ISmsApiServiceAsyncClient, SmsApiServiceClient>();

    registry.Register<IWebClient<ISmsApiServiceClient>, SmsApiServiceClient>();
    registry.Register<ISmsApiServiceClient, SmsApiServiceClient>();

    // Text snippet client, the last group. Leaving out any of these lines leaves that interface
    // unregistered by this module, so keep the four lines together when renaming an interface.
    registry.Register<IWebClient<ITextSnippetApiServiceAsyncClient>, TextSnippetApiServiceClient>();
    registry.Register<ITextSnippetApiServiceAsyncClient, TextSnippetApiServiceClient>();

    registry.Register<IWebClient<ITextSnippetApiServiceClient>, TextSnippetApiServiceClient>();
    registry.Register<ITextSnippetApiServiceClient, TextSnippetApiServiceClient>();
  }
}
