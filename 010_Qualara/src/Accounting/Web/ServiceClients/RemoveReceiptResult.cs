/*
 * Reports the outcome of a receipt removal as one result kind.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class RemoveReceiptResult
{
    public RemoveReceiptResultKind Result { get; set; }
}
