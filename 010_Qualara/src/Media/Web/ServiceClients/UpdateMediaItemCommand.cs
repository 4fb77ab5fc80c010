/*
 * A command that carries partial updates for one media item entity, identified by EntityId, and
 * returns Unit.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api.Batching;
	using Qualara.Core.Contract.Api.Commands;
	using Qualara.Core.Contract.Api.Response.Result;

	public class UpdateMediaItemCommand : ICommandWithResult<Unit>
	{
		/// <summary>
		/// Идентификатор медиа-элемента.
		/// </summary>
		public required int EntityId { get; set; }

		/// <summary>
		/// Список частичных обновлений.
		/// </summary>
		public List<IModelUpdateContract<MediaItemEntity>> ModelUpdates { get; set; }

		/// <summary>
		/// Because the list starts empty, callers can append updates directly; EntityId is
		/// required, so it must be set when the object is created.
		/// </summary>
		public UpdateMediaItemCommand()
		{
			ModelUpdates = [];
		}
	}
}
