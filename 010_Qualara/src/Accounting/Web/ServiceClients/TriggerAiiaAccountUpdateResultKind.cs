/*
 * Account update trigger outcomes: Success 1, RequiresManualUpdate 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum TriggerAiiaAccountUpdateResultKind
{
    Success = 1,
    RequiresManualUpdate,
}
