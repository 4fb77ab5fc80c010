/*
 * Has only Success = 1; no failure value is defined.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RepairSalesOrderAccountingDataResultCode
{
    Success = 1,
}
