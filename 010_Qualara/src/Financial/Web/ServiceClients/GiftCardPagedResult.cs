/*
 * One page of gift cards; Entries starts empty and OverallEntryCount stays null unless filled.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Financial.Web.ServiceClients;

public class GiftCardPagedResult : IPageResult<GiftCard>
{
	public IList<GiftCard> Entries { get; set; } = new List<GiftCard>();

	public int? OverallEntryCount { get; set; } = default!;
}
