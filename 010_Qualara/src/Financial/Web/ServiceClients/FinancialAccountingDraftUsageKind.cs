/*
 * Places where an accounting draft is used, numbered 1 to 3.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum FinancialAccountingDraftUsageKind
    {
        UseInOutgoingPayment = 1,
        UseInBankAccountSetup,
        UseInAccountingDraftSettings
    }
}
