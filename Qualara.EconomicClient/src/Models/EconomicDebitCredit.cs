namespace Qualara.EconomicClient.Models;

/// <summary>
/// Sent as "debit" or "credit".
/// </summary>
public enum EconomicDebitCredit
{
    Debit,
    Credit
}
