/*
 * Both constants hold the same string, CustomerIdentifier: one names the field and the other the
 * number series.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public static class ActorSystemNames
    {
        public const string CustomerIdentifierField = "CustomerIdentifier";
        public const string CustomerIdentifierNumberSeriesSystemName = "CustomerIdentifier";
    }
}
