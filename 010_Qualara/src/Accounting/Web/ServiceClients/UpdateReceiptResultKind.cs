/*
 * Receipt update outcomes: Updated 1, ReceiptIsBooked 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum UpdateReceiptResultKind
{
    Updated = 1,
    ReceiptIsBooked,
}
