/*
 * Import states: InProgress is 1, Success is 2, Failed is 3 and PartiallySuccessful is 4.
 */
namespace Qualara.Dmr.Web.ServiceClients
{
    public enum DmrImportState
    {
        InProgress = 1,
        Success,
        Failed,
        PartiallySuccessful
    }
}
