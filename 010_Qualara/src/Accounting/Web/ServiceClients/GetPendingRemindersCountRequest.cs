/*
 * Request carrying one required DueDebtorEntriesFilter that callers must supply at construction.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetPendingRemindersCountRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required DueDebtorEntriesFilter Filter { get; set; }
}
