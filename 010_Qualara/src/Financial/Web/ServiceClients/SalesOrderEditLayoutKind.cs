/*
 * Chooses the edit layout for a sales order: Full = 1 or Task = 2.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum SalesOrderEditLayoutKind
{
    Full = 1,
    Task = 2,
}
