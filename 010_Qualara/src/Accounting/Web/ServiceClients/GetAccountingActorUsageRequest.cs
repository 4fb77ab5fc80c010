/*
 * Requests how one accounting actor is used; UsagesToCheck can narrow which usage kinds are
 * checked.
 */
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api;
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountingActorUsageRequest : IRequest, IPolymorphicModel
{
    public required int Id { get; set; }
    public Optional<IList<AccountingActorUsageKind>> UsagesToCheck { get; set; }
}
