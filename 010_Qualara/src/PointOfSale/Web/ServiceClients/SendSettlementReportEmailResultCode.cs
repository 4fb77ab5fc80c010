/*
 * Success is 5 here, not 1 as in the sibling result enums.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SendSettlementReportEmailResultCode
{
    SettingError = 1,

    NotAllowed = 2,

    EmailSendError = 3,

    ReportNotFound = 4,
    
    Success = 5,
}
