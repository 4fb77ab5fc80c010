/*
 * Placeholder token written as %DebtorName%, with the name wrapped in percent signs.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public static class ReminderConstants
{
    public const string DebtorNamePlaceHolder = "%DebtorName%";
}
