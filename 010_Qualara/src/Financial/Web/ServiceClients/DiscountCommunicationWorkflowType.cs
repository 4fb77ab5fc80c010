/*
 * Links a discount to one communication workflow type by id, with a display value; the debugger
 * shows its Id.
 */
using System.Diagnostics;

namespace Qualara.Financial.Web.ServiceClients;

[DebuggerDisplay("DiscountCommunicationWorkflowType Id={Id}")]
public class DiscountCommunicationWorkflowType
{
    public int CommunicationWorkflowTypeId { get; set; }
    public string DisplayValue { get; set; }
    public int Id { get; set; }
}
