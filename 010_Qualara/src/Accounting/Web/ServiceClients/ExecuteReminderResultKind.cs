/*
 * Outcomes of a reminder run: success, missing setup, or nothing to process.
 */
namespace Qualara.Accounting.Web.ServiceClients
{
    public enum ExecuteReminderResultKind
    {
        Success = 1,
        MissingSetup,
        NothingToProcess
    }
}
