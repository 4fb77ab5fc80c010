/*
 * One failed rebook: entity id, identifier and error text.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class BulkRebookFailure
{
    public int EntityId { get; set; }
    public string Error { get; set; }
    public string Identifier { get; set; }
}
