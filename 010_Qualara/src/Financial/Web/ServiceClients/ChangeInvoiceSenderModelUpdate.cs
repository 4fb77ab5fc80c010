/*
 * Partial update of an invoice's sender details, tied to InvoiceModificationContext through
 * IModelUpdateContract. Every member is an Optional wrapper and none is required, so an
 * initializer may set any subset of them.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class ChangeInvoiceSenderModelUpdate : IModelUpdateContract<InvoiceModificationContext>
{
    /// <summary>
    /// Address is the only structured value here; the other twelve members all wrap strings.
    /// </summary>
    public Optional<AddressDescriptor> Address { get; set; }

    public Optional<string> BankAccountNumber { get; set; }

    public Optional<string> BankClearingNumber { get; set; }

    public Optional<string> BankIdentifierCode { get; set; }

    public Optional<string> BankName { get; set; }

    public Optional<string> Email { get; set; }

    public Optional<string> InternationalBankAccountNumber { get; set; }

    public Optional<string> MobilePay { get; set; }

    public Optional<string> OrganizationIdentifier { get; set; }

    public Optional<string> OrganizationName { get; set; }

    public Optional<string> Phone { get; set; }

    public Optional<string> VatTaxRegistrationIdentifier { get; set; }

    public Optional<string> WebAddress { get; set; }
}
