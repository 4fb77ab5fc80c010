/*
 * Bank account details and FIK fields for one payment record identified by Id, all kept as plain
 * settable properties.
 */
using System.Diagnostics;

namespace Qualara.Actors.Web.ServiceClients;

[DebuggerDisplay("PaymentInfo Id={Id}")]
public class PaymentInfo
{
    #region Properties

    public string BankAccountCurrencyCode { get; set; }

    public string BankAccountName { get; set; }

    public string BankAccountNumber { get; set; }

    public string BankAccountSortCode { get; set; }

    public string BankClearingNumber { get; set; }

    public string BankIdentifierCode { get; set; }

    public string BankName { get; set; }

    /// <summary>
    /// FikCode is a non-nullable int, so an unset value reads as 0, while the string members
    /// default to null.
    /// </summary>
    public int FikCode { get; set; }

    public string FikCreditorNumber { get; set; }

    public string FikIdentificationNumber { get; set; }

    public int Id { get; set; }

    public string InternationalBankAccountNumber { get; set; }

    public string MobilePay { get; set; }
    #endregion
}
