/*
 * Id and system name of the default metadata record, plus two six-digit account numbers, one for
 * balance and one for profit and loss.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public static class AccountingMetadataRecordConstants
    {
        public const int DefaultRecordId = 1;
        public const string DefaultRecordSystemName = "Default";
        public const int MockBalanceAccountNumber = 999998;
        public const int MockProfitAndLossAccountNumber = 999999;
    }
}
