/*
 * Holds variable names for payment link message text; PaymentEntityIdentifier maps to the shorter
 * string "Identifier".
 */
namespace Qualara.Financial.Web.ServiceClients;

public static class PaymentLinkMessageTextVars
{
    public const string CustomerFullName = "CustomerFullName";
    public const string PaymentEntityIdentifier = "Identifier";
    public const string Url = "Url";
}
