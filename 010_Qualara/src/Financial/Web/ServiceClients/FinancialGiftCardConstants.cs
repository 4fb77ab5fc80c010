/*
 * Attribute and template system names for gift card products; both values share one
 * underscore-joined prefix.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class FinancialGiftCardConstants
    {
        public const string GiftCardAmountProductAttributeSystemName = "Qualara_Gift_Card_Amount";
        public const string GiftCardProductTemplateSystemName = "Qualara_Gift_Card_Template";
    }
}
