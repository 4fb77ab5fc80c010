/*
 * Number series within one metadata record. It has a start number, a nullable end number, a next
 * number, a display name and a numeric Identifier that is kept apart from Id.
 */
using Qualara.Core.Contract.Api.Audit;
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;
[DebuggerDisplay("AccountingNumberSeries Id={Id}")]
public class AccountingNumberSeries {
    public string DisplayName { get; set; }
    public int? EndNumber { get; set; }
    public int Id { get; set; }
    public int Identifier { get; set; }
    public int MetadataRecordId { get; set; }
    public int NextNumber { get; set; }
    public int StartNumber { get; set; }
}
