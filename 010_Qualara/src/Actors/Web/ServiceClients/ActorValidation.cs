/*
 * Length limits for actor bank and payment details.
 */
namespace Qualara.Actors.Web.ServiceClients
{
    public static class ActorValidation
    {
        public const int BankNameMaxLength = 50;
        public const int MaxBankAccountNameLength = 100;
        /// <summary>
        /// Together with MinBankAccountNumberLength, this gives a length range of 7 to 10. An
        /// 8-character number lies inside it; a 6- or 11-character number lies outside.
        /// </summary>
        public const int MaxBankAccountNumberLength = 10;
        public const int MaxBankAccountSortCodeLength = 15;
        public const int MaxBankClearingNumberLength = 4;
        public const int MaxBankIdentifierCodeLength = 11;
        public const int MaxCurrencyCodeLength = 3;
        public const int MaxInternationalBankAccountNumberLength = 34;
        public const int MaxMobilePayLength = 20;
        public const int MinBankAccountNumberLength = 7;
    }
}
