/*
 * Account types with Unknown as 0, so a default value reads as Unknown.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum InventioItAccountType
{
    Unknown = 0,
    Posting,
    Heading,
    Total,
    BeginTotal,
    EndTotal,
}
