/*
 * Outcome of a number series operation, given as a result code and an entity id.
 */
namespace Qualara.Accounting.Web.ServiceClients;
public class AccountingNumberSeriesResult {
    public int EntityId { get; set; }
    public AccountingNumberSeriesResultCode ResultCode { get; set; }
}
