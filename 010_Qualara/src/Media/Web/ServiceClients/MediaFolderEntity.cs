/*
 * Holds a media folder's id, its names, and the ids and timestamps of its creator and last
 * updater; unlike MediaFolder, it has no child list.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System;
	using System.Diagnostics;

	[DebuggerDisplay("MediaFolderEntity: Id={Id} Name={Name} CreatedAt={CreatedAt} UpdatedAt={UpdatedAt}")]
	public class MediaFolderEntity
	{
		public DateTimeOffset CreatedAt { get; set; }
		public int CreatedBy { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public string SystemName { get; set; }
		public DateTimeOffset UpdatedAt { get; set; }
		public int UpdatedBy { get; set; }
	}
}
