/*
 * Flags choosing which sales order parts to include, one bit per part up to 8192.
 */
namespace Qualara.Financial.Web.ServiceClients;

[Flags]
public enum SalesOrderProperties
{
    Basic = 0,
    SalesOrderItems = 1,
    Tasks = 2,
    ConvertRecord = 4,
    ConvertSource = 8,
    Type = 16,
    EavFieldValues = 32,
    SalesOrderItemState = 64,
    SalesOrderItemDiscounts = 128,
    TypeDetails = 256,
    EpayPayment = 512,
    OnDoneMessage = 1024,
    CollectedRecords = 2048,
    SalesOrderQuote = 4096,
    AppliedProductRules = 8192,

    /// <summary>
    /// Sums to 10239; it leaves out CollectedRecords (2048) and SalesOrderQuote (4096), and Basic
    /// adds nothing.
    /// </summary>
    ForEdit = Basic | SalesOrderItems | Tasks | ConvertRecord | ConvertSource | Type | EavFieldValues
        | SalesOrderItemState | SalesOrderItemDiscounts | TypeDetails | EpayPayment | OnDoneMessage | AppliedProductRules,
}
