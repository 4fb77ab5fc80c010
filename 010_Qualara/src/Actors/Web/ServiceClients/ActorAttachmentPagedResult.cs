/*
 * Holds one page of attachment entries, with a list that starts empty and a nullable overall entry
 * count.
 */
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorAttachmentPagedResult : IPageResult<ActorAttachment>
{
  public IList<ActorAttachment> Entries { get; set; } = new List<ActorAttachment>();
  public int? OverallEntryCount { get; set; }
}
