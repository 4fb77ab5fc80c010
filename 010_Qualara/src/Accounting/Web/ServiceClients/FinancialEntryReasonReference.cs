/*
 * Refers to a source record by type name and id; here, unlike the external reference, the id is
 * non-nullable.
 */
using System.Diagnostics;

namespace Qualara.Accounting.Web.ServiceClients;

[DebuggerDisplay("FinancialEntryReasonReference Id={Id}")]
public class FinancialEntryReasonReference
{
    public int Id { get; set; }
    public int SourceId { get; set; }
    public string SourceType { get; set; }
}
