/*
 * Pairs a debtor category with its override record.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class DebtorCategoryOverrideModel
{
    public DebtorCategory Category { get; set; }
    public DebtorCategoryOverride CategoryOverride { get; set; }
}
