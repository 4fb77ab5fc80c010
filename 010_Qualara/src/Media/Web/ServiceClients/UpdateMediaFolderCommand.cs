/*
 * A command that carries partial updates for one media folder; the updates target
 * MediaFolderEditModel, so they reach the folder's fields through its Folder entity.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api.Batching;
	using Qualara.Core.Contract.Api.Commands;
	using Qualara.Core.Contract.Api.Response.Result;

	public class UpdateMediaFolderCommand : ICommandWithResult<Unit>
	{
		/// <summary>
		/// Идентификатор папки медиа-элементов.
		/// </summary>
		public required int EntityId { get; set; }

		/// <summary>
		/// Список частичных обновлений.
		/// </summary>
		public List<IModelUpdateContract<MediaFolderEditModel>> ModelUpdates { get; set; }

		/// <summary>
		/// The empty collection expression gives each new command its own list, ready for updates
		/// to be appended.
		/// </summary>
		public UpdateMediaFolderCommand()
		{
			ModelUpdates = [];
		}
	}
}
