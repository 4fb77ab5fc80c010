/*
 * Bank payment kinds. None is 0, so a default value means none.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum BankPaymentKind
    {
        None = 0,
        FIK,
        AccountNumber,
        Cash,
        ManualBankPayment,
        Iban
    }
}
