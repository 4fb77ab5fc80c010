/*
 * Holds a nullable cleared standard account number.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class StandardAccountSyncInfo
{
    public int? ClearedStandardAccountNumber { get; set; }
}
