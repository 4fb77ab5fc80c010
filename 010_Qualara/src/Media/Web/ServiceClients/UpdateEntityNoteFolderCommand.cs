/*
 * A command that applies a list of partial updates to one note folder, identified by EntityId, and
 * returns only Unit.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api.Batching;
	using Qualara.Core.Contract.Api.Commands;
	using Qualara.Core.Contract.Api.Response.Result;

	public class UpdateEntityNoteFolderCommand : ICommandWithResult<Unit>
	{
		/// <summary>
		/// Идентификатор папки заметок.
		/// </summary>
		public required int EntityId { get; set; }

		/// <summary>
		/// Список частичных обновлений.
		/// </summary>
		public List<IModelUpdateContract<EntityNoteFolder>> ModelUpdates { get; set; }

		/// <summary>
		/// ModelUpdates starts as an empty list, so updates can be added straight away without
		/// creating a list first.
		/// </summary>
		public UpdateEntityNoteFolderCommand()
		{
			ModelUpdates = [];
		}
	}
}
