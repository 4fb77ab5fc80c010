/*
 * Pairs an attachment sort property with a direction; both are required, so initializers must set
 * them.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Actors.Web.ServiceClients;

public class ActorAttachmentSortInfo
{
  public required ActorAttachmentSortProperty Property { get; set; }
  public required SortDirection SortDirection { get; set; }
}
