/*
 * Partial update of a purchase invoice's header: invoice, delivery, discount and payment dates,
 * bank details, payment kind, FIK number, expected total, note, organizational unit, subject and
 * supplier reference. Every member is Optional and none is required, so an initializer may set any
 * subset of them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangePurchaseInvoiceModelUpdate : IModelUpdateContract<PurchaseInvoice>
{
    public Optional<string> BankAccountNumber { get; set; }
    public Optional<string> BankIdentifierCode { get; set; }
    public Optional<string> BankRegistrationNumber { get; set; }
    public Optional<DateTimeOffset?> DeliveryDate { get; set; }
    public Optional<DateTimeOffset?> DiscountDate { get; set; }
    /// <summary>
    /// ExpectedTotal is a non-nullable decimal, unlike the date members, which wrap DateTimeOffset?
    /// and may be set to null.
    /// </summary>
    public Optional<decimal> ExpectedTotal { get; set; }
    public Optional<FikNumber> FikNumber { get; set; }
    public Optional<string> InternationalBankAccountNumber { get; set; }
    public Optional<DateTimeOffset?> InvoiceDate { get; set; }
    public Optional<string> Note { get; set; }
    public Optional<int> OrganizationalUnitId { get; set; }
    public Optional<DateTimeOffset?> PaymentDate { get; set; }

    public Optional<BankPaymentKind> PaymentKind { get; set; }
    public Optional<string> Subject { get; set; }
    public Optional<string> SupplierReference { get; set; }
}
