/*
 * Field system name; its value is the member name without the SystemName suffix.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class ActorDiscountsFieldConstants
    {
        public const string ActorDiscountsFieldSystemName = "ActorDiscountsField";
    }
}
