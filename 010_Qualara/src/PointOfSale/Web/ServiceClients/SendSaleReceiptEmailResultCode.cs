/*
 * Success, or a missing sender address, recipient address or receipt.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SendSaleReceiptEmailResultCode
{
    Success = 1,

    SenderEmailNotDefined = 2,

    RecipientEmailNotDefined = 3,

    ReceiptNotFound = 4,
}
