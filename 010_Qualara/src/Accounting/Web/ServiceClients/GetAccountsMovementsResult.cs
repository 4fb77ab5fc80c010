/*
 * Result listing account movements.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetAccountsMovementsResult
{
    public IList<AccountMovement> Movements { get; set; }

    /// <summary>
    /// Movements starts as an empty list, so a result with no movements is not null.
    /// </summary>
    public GetAccountsMovementsResult()
    {
        Movements = new List<AccountMovement>();
    }
}
