/*
 * Models a ledger account with its type, balance and related accounts, and can reduce itself to an
 * account reference carrying only its self URL and number.
 */
using Newtonsoft.Json;

namespace Qualara.EconomicClient.Models;

public class EconomicAccount :  EconomicEntity
{
    public int AccountNumber { get; set; }
    public string? Name { get; set; }
    public EconomicAccountType AccountType { get; set; }

    public EconomicAccountsSummed[]? AccountsSummed { get; set; }

    public decimal Balance { get; set; }
    public bool BlockDirectEntries { get; set; }
    public EconomicDebitCredit DebitCredit { get; set; }
    public EconomicVatAccountReference? VatAccount { get; set; }
    public EconomicAccountReference? TotalFromAccount { get; set; }
    
    /// <summary>
    /// Maps the JSON field "AccountingYears", which is held as a URL string rather than as the
    /// years themselves.
    /// </summary>
    [JsonProperty("AccountingYears")]
    public string? AccountingYearsUrl { get; set; }

    /// <summary>
    /// Builds a lightweight reference; other fields such as name and balance are not copied.
    /// </summary>
    public EconomicAccountReference ToReference()
    {
        return new EconomicAccountReference()
        {
            SelfUrl = SelfUrl,
            AccountNumber = AccountNumber
        };
    }

    public class EconomicAccountsSummed
    {
        public EconomicAccountReference? FromAccount;
        public EconomicAccountReference? ToAccount;
    }
}
