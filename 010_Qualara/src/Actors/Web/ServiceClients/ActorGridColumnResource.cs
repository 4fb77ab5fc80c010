/*
 * Holds the per-culture resource for a grid column, containing only the DisplayName that
 * ActorGridColumn reads.
 */
using Qualara.Core.Contract.Api.Localization;
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("ActorGridColumnResource Id={Id}")]
public class ActorGridColumnResource : ResourceBase<ActorGridColumnResource>
{
  public string DisplayName { get; set; }
}
