/*
 * Card reader authentication types, default, offline and signature, valued 1 to 3.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum CardReaderAuthenticationType
{
    Default = 1,
    Offline = 2,
    Signature = 3,
}
