/*
 * Uniqueness check for a Vipps sales unit merchant serial number. The required Pattern is the
 * string that is tested. IdsToExclude and AccountingMetadataRecordId are optional inputs that come
 * through the two implemented interfaces.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Payments.Web.ServiceClients;

public class IsVippsSalesUnitMerchantSerialNumberUniqueRequest : IIsStringUniqueRequest, IHaveIdsToExcludeRequest
{
    public Optional<int> AccountingMetadataRecordId { get; set; }

    public Optional<List<int>> IdsToExclude { get; set; }

    public required string Pattern { get; set; }
}
