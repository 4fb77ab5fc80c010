/*
 * Groups changes to a sale's general data. The cash register id, operator id and operator name are
 * plain values with no wrapper. Every other field is wrapped in Optional, so a set can carry some
 * of them and not others. The Optional<string?> notes allow null inside the wrapper, while the
 * Optional<decimal> amounts and Optional<DateTimeOffset> cannot hold null.
 */
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleGeneralDataChangeSet {
    public int CashRegisterId { get; set; }
    public Optional<SaleChargesModel> Charges { get; set; }
    public Optional<SaleCustomerModel> Customer { get; set; }
    public Optional<ChangeSaleGlobalDiscountModel> GlobalDiscount { get; set; }
    public Optional<string?> InternalNote { get; set; }
    public Optional<decimal> MoveToDebtAccountAmount { get; set; }
    public Optional<DateTimeOffset> OfflineCreatedAt { get; set; }
    public Optional<string?> OfflineIdentifier { get; set; }
    public int OperatorId { get; set; }
    public string OperatorName { get; set; }
    public Optional<string?> PublicNote { get; set; }
    public Optional<decimal> RoundingAmount { get; set; }

    public SaleGeneralDataChangeSet() { }

}
