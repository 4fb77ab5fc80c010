/*
 * Sort keys for unsettled entries numbered 1 (FinancialDate) to 5 (AppendixNumber).
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum UnsettledEntriesSortProperty
{
    FinancialDate = 1,
    DueDate,
    Description,
    InvoiceIdentifier,
    AppendixNumber,
}
