/*
 * One sort key for agreement pages: a required sort property and a required direction.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsAgreementSortInfo
{
    public required VippsAgreementSortProperty Property { get; set; }

    public required SortDirection SortDirection { get; set; }
}
