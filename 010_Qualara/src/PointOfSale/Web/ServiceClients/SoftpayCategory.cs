/*
 * Key strings under the category in Name. Only PrintAsOneReceipt carries a prefix, which keeps it
 * distinct from same-named keys in other categories.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class SoftpayCategory
{
    public const string IntegratorId = "IntegratorId";

    public const string IntegratorMerchant = "IntegratorMerchant";

    public const string IntegratorSecret = "IntegratorSecret";

    public const string IsSandboxEnabled = "IsSandboxEnabled";

    public const string Name = "SoftpayPayments";

    public const string PrintAsOneReceipt = "SoftpayPrintAsOneReceipt";
}
