/*
 * Success, or one of four reasons emailing a sale failed.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum SendSaleEmailResultCode
{
    Success = 1,

    SenderEmailNotDefined = 2,

    RecipientEmailNotDefined = 3,

    ReportNotDefined = 4,

    Failure = 5
}
