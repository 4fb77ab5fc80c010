/*
 * Links an invoice to the entity it was converted from, by id, identifier and type name.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Shows as "InvoiceConvertSource Id=5" in the debugger.
/// </summary>
[DebuggerDisplay($"{nameof(InvoiceConvertSource)} Id={{{nameof(Id)}}}")]
public class InvoiceConvertSource
{
    public int EntityId { get; set; }
    public string EntityIdentifier { get; set; }
    public string EntityType { get; set; }
    public int Id { get; set; }
    public Invoice Invoice { get; set; }
}
