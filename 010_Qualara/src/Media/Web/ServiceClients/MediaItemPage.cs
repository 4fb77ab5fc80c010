/*
 * Holds one page of media items with an optional overall count; Entries starts empty, so a newly
 * constructed page enumerates as empty.
 */
namespace Qualara.Media.Web.ServiceClients
{
	using System.Collections.Generic;

	using Qualara.Core.Contract.Api.Response;
	using Qualara.Core.Contract.Api.Response.Result;

	public class MediaItemPage : IPageResult<MediaItem>
	{
		public MediaItemPage()
		{
			Entries = new List<MediaItem>();
		}

		public IList<MediaItem> Entries { get; set; }
		public int? OverallEntryCount { get; set; }
	}
}
