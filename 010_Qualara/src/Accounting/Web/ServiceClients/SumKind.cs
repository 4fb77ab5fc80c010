/*
 * Sum kinds: From 1, Interval 2.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum SumKind
{
    From = 1,
    Interval,
}
