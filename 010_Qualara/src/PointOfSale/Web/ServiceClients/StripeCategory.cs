/*
 * Key strings for one category. Every value, Name included, starts with Name's string, so keys
 * such as IsEnabled or PrintAsOneReceipt stay distinct from same-named members of other
 * categories. Apart from that prefix, each value equals its member name.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class StripeCategory
{
    public const string AccountId = "StripeAccountId";

    public const string AppFee = "StripeAppFee";

    public const string AppFeeAccountId = "StripeAppFeeAccountId";

    public const string AppFeeInPercentage = "StripeAppFeeInPercentage";
    
    public const string IsEnabled = "StripeIsEnabled";

    public const string IsSimulatorEnabled = "StripeIsSimulatorEnabled";

    public const string IsTapToPayEnabled = "StripeIsTapToPayEnabled";

    public const string LocationId = "StripeLocationId";

    public const string Name = "Stripe";

    public const string PrintAsOneReceipt = "StripePrintAsOneReceipt";

    public const string TerminalId = "StripeTerminalId";
}
