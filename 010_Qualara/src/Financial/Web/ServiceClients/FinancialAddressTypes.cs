/*
 * Address type names; the only member, Invoice, holds the string Invoice.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialAddressTypes
    {
        public const string Invoice = "Invoice";
    }
}
