/*
 * Enumerates delivery states, numbered 1 to 5, with two separate failure outcomes.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum LogiqDeliveryState
{
    Received = 1,
    Processed = 2,
    Distributed = 3,
    Failed = 4,
    StatusCheckFailed = 5,
}
