/*
 * Request holding a required IReadOnlyList of AppendixSettlementKey values. Through this type, the
 * keys offer no Add or Remove.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetSettlementStateForAppendicesRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required IReadOnlyList<AppendixSettlementKey> Keys { get; set; }
}
