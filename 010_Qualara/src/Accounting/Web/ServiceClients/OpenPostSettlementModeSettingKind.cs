/*
 * Open post settlement modes: OneToOne 1, Aggregated 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum OpenPostSettlementModeSettingKind
{
    OneToOne = 1,
    Aggregated,
}
