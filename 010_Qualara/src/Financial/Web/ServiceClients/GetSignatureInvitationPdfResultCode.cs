/*
 * Nine codes for fetching a signature invitation PDF, fixed at 1 through 9, so reordering the
 * members keeps each value.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum GetSignatureInvitationPdfResultCode
{
    Success = 1,
    LinkNotFound = 2,
    LinkExpired = 3,
    AlreadySigned = 4,
    SalesOrderNotFound = 5,
    ReportNotFound = 6,
    ReportGenerationFailed = 7,
    CannotResolveTenant = 8,
    ReportNotAvailable = 9
}
