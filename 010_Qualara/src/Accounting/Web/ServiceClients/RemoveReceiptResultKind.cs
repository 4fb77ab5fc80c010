/*
 * Receipt removal outcomes: Removed 1, ReceiptIsBooked 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum RemoveReceiptResultKind
{
    Removed = 1,
    ReceiptIsBooked,
}
