/*
 * Class with only an empty public constructor and no other members.
 */
namespace Qualara.Financial.Web.ServiceClients;

public class FinancialActorAttachmentConstants
{
    public FinancialActorAttachmentConstants()
    {
    }
}
