/*
 * Refers to a conversion source entity by id, text identifier and type name; the debugger shows
 * its own Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("FinancialEntityConvertSource Id={Id}")]
public class FinancialEntityConvertSource
{
    public int EntityId { get; set; }
    public string EntityIdentifier { get; set; }
    public string EntityType { get; set; }
    public int Id { get; set; }
}
