/*
 * Customer merge outcomes: Success 1, DeleteActorError 2.
 */
namespace Qualara.Actors.Web.ServiceClients;
public enum CustomerMergeCode
{
    Success = 1,
    DeleteActorError = 2,
}
