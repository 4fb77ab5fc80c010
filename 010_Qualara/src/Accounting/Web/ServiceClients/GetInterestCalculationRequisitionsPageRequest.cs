/*
 * Paging request where Count and Offset are required. IncludeOverallEntryCount is a nullable bool,
 * so it can stay null as well as being true or false.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetInterestCalculationRequisitionsPageRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel, Qualara.Core.Contract.Api.Requests.IGetEntryPageRequestBase
{
    public required int Count { get; set; }
    public bool? IncludeOverallEntryCount { get; set; }
    public required int Offset { get; set; }
}
