/*
 * Holds one page of ActorInfo entries, with a list that starts empty and an optional overall
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorInfoPageResult : IPageResult<ActorInfo>
{
  public IList<ActorInfo> Entries { get; set; } = new List<ActorInfo>();
  public int? OverallEntryCount { get; set; }
}
