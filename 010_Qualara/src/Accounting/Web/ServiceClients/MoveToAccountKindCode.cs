/*
 * Outcomes of moving to an account kind: Success 1, DeleteError 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum MoveToAccountKindCode
{
    Success = 1,
    DeleteError,
}
