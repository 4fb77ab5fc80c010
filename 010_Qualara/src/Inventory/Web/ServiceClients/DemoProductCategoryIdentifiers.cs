/*
 * String keys for the demo product categories; each value is spelled exactly like its member name.
 */
namespace Qualara.Inventory.Web.ServiceClients
{
    public static class DemoProductCategoryIdentifiers
    {
        public const string AudioPlayers = "AudioPlayers";

        public const string MobilePhones = "MobilePhones";
    }
}
