namespace Qualara.Media.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Batching;
	using Qualara.Core.Contract.Api.Response.Result;

	/// <summary>
	/// Команда перемещения записи из одного виртуального расположения в другое.
	/// </summary>
	public class MoveEntityNoteToFolderCommand : ICommandWithResult<Unit>
	{
		/// <summary>
		/// Id записи перемещаемой в другое расположение.
		/// </summary>
		public required int EntityNoteId { get; set; }

		/// <summary>
		/// Id виртуального расположения записи.
		/// </summary>
		public required int FolderId { get; set; }
	}
}
