/*
 * X report outcome; its only failure code is SignedTransactionsNotSupported.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public enum GenerateXReportResultCode
{
    Success = 1,
    SignedTransactionsNotSupported = 2,
}
