/*
 * Pairs an inherit-from-category flag with a nullable reminder fee account id.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ReminderFeeAccountOverrideMode
{
    public bool InheritFromCategory { get; set; }
    public int? ReminderFeeAccountId { get; set; }
}
