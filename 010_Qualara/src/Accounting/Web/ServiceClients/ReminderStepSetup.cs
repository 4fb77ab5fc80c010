/*
 * Describes one reminder step; its days and fee amount are nullable and its texts are strings, so
 * any of them may be left unset.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class ReminderStepSetup
{
    public int? ReminderDays { get; set; }
    public decimal? ReminderFeeAmount { get; set; }
    public string ReminderFeeText { get; set; }
    public string ReminderText { get; set; }
}
