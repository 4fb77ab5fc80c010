/*
 * Result whose only member, Code, reports the outcome of setting a claim state.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class SetSalesOrderClaimStateResult
{
    public SetSalesOrderClaimStateResultCode Code { get; set; }
}
