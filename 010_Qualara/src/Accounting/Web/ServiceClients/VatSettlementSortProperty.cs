/*
 * Sort keys for VAT settlements: values run from 1 to 7, then SentAt is 9.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum VatSettlementSortProperty
{
    CreatedAt = 1,
    UpdatedAt,
    TransactionId,
    ErrorInfo,
    State,
    FromDate,
    ToDate,
    SentAt = 9,
}
