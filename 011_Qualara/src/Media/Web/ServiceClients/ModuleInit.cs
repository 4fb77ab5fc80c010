/*
 * Registers the media web service clients with the application container so consumers can resolve
 * them by interface. Each client class is registered under four keys: IWebClient of its async
 * interface, the async interface itself, IWebClient of its blocking interface, and the blocking
 * interface. Register is called with no lifetime argument, so whether the four keys resolve to one
 * shared object is left to the registry's defaults.
 */
using System.Text.Json;
using Qualara.Media.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using Qualara.Core.Contract.Logging;
using Qualara.Core.Contract.WebClient;

namespace Qualara.Media.Web.ServiceClients;

/// <summary>
/// Implements module registrar.
/// </summary>
internal class ModuleInit : IModuleRegistrar
{
	/// <summary>
	/// Adds five client classes in groups of four calls. A new client needs the same four-key group
	/// so it can be resolved by any of its interfaces.
	/// </summary>
	public void RegisterComponents(IQualaraAppContainerRegistry registry)
	{
		// API virtual clients
		registry.Register<IWebClient<IMediaFolderApiServiceAsyncClient>, MediaFolderApiServiceClient>();
		registry.Register<IMediaFolderApiServiceAsyncClient, MediaFolderApiServiceClient>();
		registry.Register<IWebClient<IMediaFolderApiServiceClient>, MediaFolderApiServiceClient>();
		registry.Register<IMediaFolderApiServiceClient, MediaFolderApiServiceClient>();
		// Media item client, registered under the same four keys as the folder client above.
		registry.Register<IWebClient<IMediaItemApiServiceAsyncClient>, MediaItemApiServiceClient>();
		registry.Register<IMediaItemApiServiceAsyncClient, MediaItemApiServiceClient>();
		registry.Register<IWebClient<IMediaItemApiServiceClient>, MediaItemApiServiceClient>();
		registry.Register<IMediaItemApiServiceClient, MediaItemApiServiceClient>();
		registry.Register<IWebClient<IMediaDataExistenceApiServiceAsyncClient>, MediaDataExistenceApiServiceClient>();
		registry.Register<IMediaDataExistenceApiServiceAsyncClient, MediaDataExistenceApiServiceClient>();
		registry.Register<IWebClient<IMediaDataExistenceApiServiceClient>, MediaDataExistenceApiServiceClient>();
		registry.Register<IMediaDataExistenceApiServiceClient, MediaDataExistenceApiServiceClient>();
		// The three entity note clients follow, the attachment, folder and note clients, each
		// under the same four keys.
		registry.Register<IWebClient<IEntityNoteAttachmentApiServiceAsyncClient>, EntityNoteAttachmentApiServiceClient>();
		registry.Register<IEntityNoteAttachmentApiServiceAsyncClient, EntityNoteAttachmentApiServiceClient>();
		registry.Register<IWebClient<IEntityNoteAttachmentApiServiceClient>, EntityNoteAttachmentApiServiceClient>();
		registry.Register<IEntityNoteAttachmentApiServiceClient, EntityNoteAttachmentApiServiceClient>();
		registry.Register<IWebClient<IEntityNoteFolderApiServiceAsyncClient>, EntityNoteFolderApiServiceClient>();
		registry.Register<IEntityNoteFolderApiServiceAsyncClient, EntityNoteFolderApiServiceClient>();
		registry.Register<IWebClient<IEntityNoteFolderApiServiceClient>, EntityNoteFolderApiServiceClient>();
		registry.Register<IEntityNoteFolderApiServiceClient, EntityNoteFolderApiServiceClient>();
		registry.Register<IWebClient<IEntityNoteApiServiceAsyncClient>, EntityNoteApiServiceClient>();
		registry.Register<IEntityNoteApiServiceAsyncClient, EntityNoteApiServiceClient>();
		registry.Register<IWebClient<IEntityNoteApiServiceClient>, EntityNoteApiServiceClient>();
		registry.Register<IEntityNoteApiServiceClient, EntityNoteApiServiceClient>();
	}
}
