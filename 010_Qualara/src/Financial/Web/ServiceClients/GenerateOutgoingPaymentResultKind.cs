/*
 * Lists twenty named results, numbered 1 to 20, with Success at 1. No member is 0, so
 * default(GenerateOutgoingPaymentResultKind) matches none of them, unlike
 * GenerateOutgoingPaymentFileResultKind, where 0 is Success. A test of the form value == Success
 * therefore fails on an unset value of this enum but passes on an unset file result.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum GenerateOutgoingPaymentResultKind
    {
        Success                                     = 1,
        SupplierLacksPaymentInfo                    = 2,
        InvoiceLacksSupplier                        = 3,
        TooManyInvoices                             = 4,
        OrganizationalUnitNotSet                    = 5,
        InvoiceHasInvalidPaymentKind                = 6,
        InvoiceHasInvalidState                      = 7,
        InvoiceAlreadyUsedInPayment                 = 8,
        InvoicesNotFound                            = 9,
        CreditNoteCannotBeSettled                   = 10,
        ZeroOrNegativeLinesInOutput                 = 11,
        InvoiceIdentifiersAlreadyUsedInPayment      = 12,
        InvoiceCurrencyLacksIsoCode                 = 13,
        FinancialAccountPreventsBooking             = 14,
        InvoicePaymentKindNotSupportedByBankFormat  = 15,
        InvoiceSupplierLacksName                    = 16,
        InvoiceSupplierLacksPaymentAddress          = 17,
        ManualEntriesNotSupportedByBankFormat       = 18,
        OrganizationalUnitLacksPaymentAddress       = 19,
        InvoiceHasInvalidPaymentRequisites          = 20
    }
}
