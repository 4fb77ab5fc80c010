namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api.Batching;
	using Qualara.Core.Contract.Api.Commands;
	using Qualara.Core.Contract.Api.Response.Result;

	/// <summary>
	/// Частичное изменение записи или вложения.
	/// </summary>
	public class UpdateEntityNoteCommand : ICommandWithResult<Unit>
	{
		/// <summary>
		/// Идентификатор записи заметки.
		/// </summary>
		public required int EntityId { get; set; }

		/// <summary>
		/// Список частичных обновлений.
		/// </summary>
		public List<IModelUpdateContract<EntityNote>> ModelUpdates { get; set; }

		/// <summary>
		/// Starts with no updates. An empty list therefore expresses a no-op change rather than a
		/// null.
		/// </summary>
		public UpdateEntityNoteCommand()
		{
			ModelUpdates = [];
		}
	}
}
