/*
 * Holds a single bool, IsConnectedToAiia, which defaults to false.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ImportAccountingDraftAiiaContext
{
    public bool IsConnectedToAiia { get; set; }
}
