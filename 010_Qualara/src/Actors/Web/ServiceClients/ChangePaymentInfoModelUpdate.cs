using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Actors.Web.ServiceClients
{
    /// <summary>
    /// Represents an update for changing the payment info.
    /// </summary>
    public class ChangePaymentInfoModelUpdate : IModelUpdateContract<Actor>
    {
        /// <summary>
        /// Optional. ISO2 currency code of the bank account.
        /// </summary>
        public Optional<string> BankAccountCurrencyCode { get; set; }

        /// <summary>
        /// Optional. Name of the bank account.
        /// </summary>
        public Optional<string> BankAccountName { get; set; }

        /// <summary>
        /// Optional. Number of the bank account.
        /// </summary>
        public Optional<string> BankAccountNumber { get; set; }

        /// <summary>
        /// Optional. Sort code of the bank account.
        /// </summary>
        public Optional<string> BankAccountSortCode { get; set; }

        /// <summary>
        /// Optional. Clearing number of the bank.
        /// </summary>
        public Optional<string> BankClearingNumber { get; set; }

        /// <summary>
        /// Optional. Identifier code of the bank.
        /// </summary>
        public Optional<string> BankIdentifierCode { get; set; }

        /// <summary>
        /// Optional. Name of the bank.
        /// </summary>
        public Optional<string> BankName { get; set; }

        /// <summary>
        /// Optional. Fik code for Denmark.
        /// </summary>
        public Optional<int> FikCode { get; set; }

        /// <summary>
        /// Optional. Fik creditor number for Denmark.
        /// </summary>
        public Optional<string> FikCreditorNumber { get; set; }

        /// <summary>
        /// Optional. Fik identification number for Denmark.
        /// </summary>
        public Optional<string> FikIdentificationNumber { get; set; }

        /// <summary>
        /// Optional. International bank account number in format: ISO 13616
        /// </summary>
        public Optional<string> InternationalBankAccountNumber { get; set; }

        /// <summary>
        /// Optional. Mobile pay based on phone number or any other means.
        /// </summary>
        public Optional<string> MobilePay { get; set; }
    }
}
