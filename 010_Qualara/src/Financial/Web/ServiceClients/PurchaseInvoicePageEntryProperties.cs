/*
 * Flags with no zero member; a value of 3 means both HasAttachments and ReadyForPayment.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum PurchaseInvoicePageEntryProperties
{
    HasAttachments = 1,
    ReadyForPayment = 2,
}
