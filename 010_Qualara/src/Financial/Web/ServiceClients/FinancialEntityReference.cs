/*
 * Reference to a financial entity by id, identifier and type name.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class FinancialEntityReference
{
    public int Id { get; set; }
    public string Identifier { get; set; }
    public string Type { get; set; }
}
