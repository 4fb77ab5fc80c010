/*
 * Gives the result of rebooking invoices: Success or NothingToRebook.
 */
namespace Qualara.Financial.Web.ServiceClients;

public enum RebookInvoicesResultKind
{
    Success = 1,
    NothingToRebook = 2,
}
