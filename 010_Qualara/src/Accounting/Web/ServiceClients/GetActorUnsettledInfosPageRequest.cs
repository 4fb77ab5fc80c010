/*
 * Paged request for unsettled actor information of a required entry kind. The actor Ids to include
 * or exclude and the organizational unit Ids are all optional lists. It carries no sort list.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetActorUnsettledInfosPageRequest : IRequest, IGetEntryPageRequestBase
{
    public Optional<IList<int>> ActorIds { get; set; }

    public Optional<IList<int>> ActorIdsToExclude { get; set; }

    public required int Count { get; set; }

    public required EntryKind EntryKind { get; set; }

    public bool? IncludeOverallEntryCount { get; set; }

    public required int Offset { get; set; }

    public Optional<IList<int>> OrganizationalUnitIds { get; set; }
}
