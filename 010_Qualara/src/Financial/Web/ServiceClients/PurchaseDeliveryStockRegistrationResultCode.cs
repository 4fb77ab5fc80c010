/*
 * Gives result codes for registering a purchase delivery in stock. Success is 1, and values 2 to 8
 * cover missing, unready, already registered, metadata and quantity cases.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PurchaseDeliveryStockRegistrationResultCode
{
    Success = 1,
    NotExists = 2,
    NotReady = 3,
    AlreadyRegistered = 4,
    StockIsNotUsed = 5,
    DifferentAccountingMetadataRecordsAreUsed = 6,
    DifferentStockMetadataRecordsAreUsed = 7,
    QuantityIsMissing = 8,
}
