namespace Qualara.Media.Web.ServiceClients
{
	using Qualara.Core.Contract.Api.Commands;

	/// <summary>
	/// Команда перемещения медиа-элемента в другую папку.
	/// </summary>
	public class MoveToMediaFolderCommand : ICommand
	{
		/// <summary>
		/// Id папки в которую предстоит перемещение медиа-элемента.
		/// </summary>
		public required int DestinationFolderId { get; set; }

		/// <summary>
		/// Id медиа-элемента перемещаемого в другую папку.
		/// </summary>
		public required int MediaItemId { get; set; }
	}
}
