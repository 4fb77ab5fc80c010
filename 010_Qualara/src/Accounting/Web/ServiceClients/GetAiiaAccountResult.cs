/*
 * Result pairing an Aiia account with a flag showing whether a manual update is required.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class GetAiiaAccountResult
{
    public AiiaAccount Account { get; set; }

    public bool IsManualUpdateRequired { get; set; }
}
