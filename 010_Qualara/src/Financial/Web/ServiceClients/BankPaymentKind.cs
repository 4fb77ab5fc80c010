/*
 * Bank payment kinds. None is explicitly 0, so a default-initialised value means None.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum BankPaymentKind
    {
        None = 0,
        FIK = 1,
        AccountNumber,
        Cash,
        ManualBankPayment,
        Iban
    }
}
