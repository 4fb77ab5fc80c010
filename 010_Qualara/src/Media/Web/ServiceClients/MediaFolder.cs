/*
 * Describes a media folder with its name, its audit stamps and its child entries.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;

	[DebuggerDisplay("MediaFolder: Id={Id} Name={Name} CreatedAt={CreatedAt} UpdatedAt={UpdatedAt}")]
	public class MediaFolder
	{
		public MediaFolder()
		{
			// Children starts empty, so a new folder can be enumerated or added to without a null
			// check, though the setter can still assign null.
			Children = new List<Child>();
		}

		public IList<Child> Children { get; set; }
		public DateTimeOffset CreatedAt { get; set; }
		public int CreatedBy { get; set; }
		public int Id { get; set; }
		public string Name { get; set; }
		public string SystemName { get; set; }
		public DateTimeOffset UpdatedAt { get; set; }
		public int UpdatedBy { get; set; }
	}
}
