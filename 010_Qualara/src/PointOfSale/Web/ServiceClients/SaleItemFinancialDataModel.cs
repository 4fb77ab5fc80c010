/*
 * Counterpart of SaleItemFinancialData. Both account numbers are required, so every object
 * initializer must set them, while the VAT data comes as Optional VatProperties.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class SaleItemFinancialDataModel {
    public required int DiscountFinancialAccountNumber { get; set; }
    public required int SaleFinancialAccountNumber { get; set; }
    public Optional<VatProperties> UsedVatProperties { get; set; }
    public Optional<VatProperties> VatProperties { get; set; }
}
