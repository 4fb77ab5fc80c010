/*
 * Requests entry information for one account number, optionally limited to one organizational
 * unit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountEntriesInfoRequest : IRequest, IPolymorphicModel
{
    public required int FinancialAccountNumber { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
}
