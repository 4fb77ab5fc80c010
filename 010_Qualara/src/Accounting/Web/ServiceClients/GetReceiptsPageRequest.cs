/*
 * Paging request whose required Count and Offset come with an Optional organizational unit id and
 * an Optional search pattern. IncludeOverallEntryCount is a nullable bool, so null is a third
 * state.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetReceiptsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<string> SearchPattern { get; set; }
}
