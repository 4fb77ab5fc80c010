/*
 * Counts the occurrences created and the templates not completed by one run.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class RunDueRecurringAppendicesResult
{
    public int CreatedOccurrenceCount { get; set; }
    public int NotCompletedTemplateCount { get; set; }
}
