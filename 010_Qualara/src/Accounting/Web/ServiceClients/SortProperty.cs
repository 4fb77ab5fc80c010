/*
 * Sort keys numbered 1 (CreatedAt) to 13 (VatSettledAt) in declaration order, with no explicit
 * values after the first.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SortProperty
{
    CreatedAt = 1,
    FinancialDate,
    AppendixNo,
    Kind,
    ActorId,
    Description,
    AlternativeAppendixNo,
    Amount,
    OrganizationalUnitId,
    DueDate,
    SourceAccountNo,
    InvoiceIdentifier,
    VatSettledAt,
}
