/*
 * Both note-source limits are 10000; they are separate constants, so either can change alone.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialSaleEntityConstants
    {
        public const int MaxSalesEntityInternalNoteSourceLength = 10000;
        public const int MaxSalesEntityPublicNoteSourceLength = 10000;
    }
}
