/*
 * Chooses whether invoices are looked up by Id (1) or by Identifier (2).
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum QueryInvoicesBy
{
    Id = 1,
    Identifier = 2,
}
