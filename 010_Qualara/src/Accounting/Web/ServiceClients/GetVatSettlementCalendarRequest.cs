/*
 * Request with a required DateRange, a Range over non-nullable DateTimeOffset, and an Optional
 * MetadataRecordId that callers may omit.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.Accounting.Web.ServiceClients;

public class GetVatSettlementCalendarRequest : Qualara.Core.Contract.Api.Requests.IRequest, Qualara.Core.Contract.Api.IPolymorphicModel
{
    public required Range<System.DateTimeOffset> DateRange { get; set; }
    public Optional<int> MetadataRecordId { get; set; }
}
