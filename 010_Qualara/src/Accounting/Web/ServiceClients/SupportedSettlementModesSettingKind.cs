/*
 * Flags where Both is 3, equal to OpenPost 1 combined with Full 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

[Flags]
public enum SupportedSettlementModesSettingKind
{
    OpenPost = 1,
    Full = 2,
    Both = 3,
}
