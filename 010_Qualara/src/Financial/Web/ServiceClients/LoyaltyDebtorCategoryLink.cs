/*
 * Record pairing its own Id with a debtor category id.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class LoyaltyDebtorCategoryLink
{
    public int DebtorCategoryId { get; set; }
    public int Id { get; set; }
}
