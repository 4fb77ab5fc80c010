/*
 * Groups settable purchase header fields: currency, loadings or discounts, organizational unit id,
 * other payer, subject, supplier reference and total.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients;

public interface IPurchaseEntity
{
    CurrencyInfo Currency { get; set; }

    IList<PurchaseLoadingOrDiscount> LoadingOrDiscounts { get; set; }
    
    int OrganizationalUnitId { get; set; }

    ActorDescriptor OtherPayer { get; set; }

    string Subject { get; set; }

    string SupplierReference { get; set; }

    decimal TotalAmount { get; set; }
}
