/*
 * Pairs a creditor category with its override record in one object.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class CreditorCategoryOverrideModel
{
    public CreditorCategory Category { get; set; }
    public CreditorCategoryOverride CategoryOverride { get; set; }
}
