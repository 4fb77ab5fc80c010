/*
 * Financial category name plus one key for a draft system name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class FinancialCategory
{
    public const string FiAdvisDraftSystemName = "PosFinancialFiAdvisDraftSystemName";
    public const string Name = "PosFinancial";
}
