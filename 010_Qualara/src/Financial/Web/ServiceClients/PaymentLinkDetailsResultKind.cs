/*
 * Gives the outcomes of fetching payment link details.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum PaymentLinkDetailsResultKind
{
    Success = 1,
    PaymentCompleted = 2,
    LinkDiscarded = 3,
    NotFound = 4,
    /// <summary>
    /// Has no explicit value, so it takes 5, one past NotFound = 4.
    /// </summary>
    PaymentSystemConfigurationError
}
