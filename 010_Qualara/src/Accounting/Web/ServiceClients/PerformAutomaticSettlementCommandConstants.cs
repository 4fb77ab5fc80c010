/*
 * Upper limit of 200 settlement arguments for the automatic settlement command.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class PerformAutomaticSettlementCommandConstants
{
    public const int MaxSettlementArgumentsCount = 200;
}
