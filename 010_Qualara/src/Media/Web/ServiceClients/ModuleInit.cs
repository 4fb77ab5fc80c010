/*
 * Registers each of six service client classes in the application container under four keys:
 * IWebClient of its async interface, the async interface, IWebClient of its blocking interface,
 * and the blocking interface. Because every key for a class maps to the same concrete type,
 * consumers can ask for either form and get that class. Consumers depend only on the interfaces,
 * and the container supplies the implementation.
 */
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Media.Web.ServiceClients
{
    class ModuleInit : IModuleRegistrar
    {
        /// <summary>
        /// Register is called without a lifetime argument, so the registry's default decides
        /// whether the four keys share one instance or each resolution builds a new one.
        /// </summary>
        public void RegisterComponents(IQualaraAppContainerRegistry registry)
        {
            // Each client is mapped to its async interface both directly and through IWebClient<>
            // closed over that same interface.
            registry.Register<IWebClient<IMediaFolderApiServiceAsyncClient>, MediaFolderApiServiceClient>();
            registry.Register<IMediaFolderApiServiceAsyncClient, MediaFolderApiServiceClient>();

            // The blocking interface gets the same two registrations; dropping either line removes
            // that key's mapping to this class.
            registry.Register<IWebClient<IMediaFolderApiServiceClient>, MediaFolderApiServiceClient>();
            registry.Register<IMediaFolderApiServiceClient, MediaFolderApiServiceClient>();

            registry.Register<IWebClient<IMediaItemApiServiceAsyncClient>, MediaItemApiServiceClient>();
            registry.Register<IMediaItemApiServiceAsyncClient, MediaItemApiServiceClient>();

            registry.Register<IWebClient<IMediaItemApiServiceClient>, MediaItemApiServiceClient>();
            registry.Register<IMediaItemApiServiceClient, MediaItemApiServiceClient>();

            registry.Register<IWebClient<IMediaDataExistenceApiServiceAsyncClient>, MediaDataExistenceApiServiceClient>();
            registry.Register<IMediaDataExistenceApiServiceAsyncClient, MediaDataExistenceApiServiceClient>();

            registry.Register<IWebClient<IMediaDataExistenceApiServiceClient>, MediaDataExistenceApiServiceClient>();
            registry.Register<IMediaDataExistenceApiServiceClient, MediaDataExistenceApiServiceClient>();

            registry.Register<IWebClient<IEntityNoteAttachmentApiServiceAsyncClient>, EntityNoteAttachmentApiServiceClient>();
            registry.Register<IEntityNoteAttachmentApiServiceAsyncClient, EntityNoteAttachmentApiServiceClient>();

            registry.Register<IWebClient<IEntityNoteAttachmentApiServiceClient>, EntityNoteAttachmentApiServiceClient>();
            registry.Register<IEntityNoteAttachmentApiServiceClient, EntityNoteAttachmentApiServiceClient>();

            registry.Register<IWebClient<IEntityNoteFolderApiServiceAsyncClient>, EntityNoteFolderApiServiceClient>();
            registry.Register<IEntityNoteFolderApiServiceAsyncClient, EntityNoteFolderApiServiceClient>();

            registry.Register<IWebClient<IEntityNoteFolderApiServiceClient>, EntityNoteFolderApiServiceClient>();
            registry.Register<IEntityNoteFolderApiServiceClient, EntityNoteFolderApiServiceClient>();

            // Adding a new client means repeating all four registrations, following the pattern
            // above.
            registry.Register<IWebClient<IEntityNoteApiServiceAsyncClient>, EntityNoteApiServiceClient>();
            registry.Register<IEntityNoteApiServiceAsyncClient, EntityNoteApiServiceClient>();

            registry.Register<IWebClient<IEntityNoteApiServiceClient>, EntityNoteApiServiceClient>();
            registry.Register<IEntityNoteApiServiceClient, EntityNoteApiServiceClient>();
        }
    }
}
