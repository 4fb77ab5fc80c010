namespace Qualara.Accounting.Web.ServiceClients;

/// <summary>
/// Accounts numbered 5000 and above are balance accounts. Lower numbers are not.
/// </summary>
public static class StandardAccountConstants
{
    /// <summary>
    /// From this number all standard accounts are balance accounts (Balancekonto)
    /// https://skat.dk/erhverv/salg-moms-og-told/indberetningerne-moms-told-og-afgift/standardkontonummerblad
    /// </summary>
    public const int FirstBalanceAccountNumber = 5_000;
}
