/*
 * Success is 0, so this enum's default value reads as Success.
 */
namespace Qualara.Financial.Web.ServiceClients
{
    public enum GenerateOutgoingPaymentFileResultKind
    {
        Success = 0,
        AlreadyExported = 1
    }
}
