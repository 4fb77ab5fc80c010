/*
 * Points to an external source as a type name plus an optional numeric id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class FinancialEntryExternalReference
{
    public int? SourceId { get; set; }
    public string SourceType { get; set; }
}
