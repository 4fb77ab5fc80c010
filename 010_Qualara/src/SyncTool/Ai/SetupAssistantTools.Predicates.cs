/*
 * Private static helpers that sort setup changes by their entity kind string, keep only drafts not
 * marked deleted, and turn VAT types and reminder steps into display text.
 */
using Qualara.Accounting.Web.ServiceClients;

namespace Qualara.SyncTool.Ai;

public sealed partial class SetupAssistantTools : ISetupAssistantTools
{
	private static bool IsTextSnippetChange(SetupChange it)
		=> it.EntityKind == "text_snippet";

	private static bool IsWorkCardTypeChange(SetupChange it)
		=> it.EntityKind == "work_card_type";

	private static bool IsSettingChange(SetupChange it)
		=> it.EntityKind == "setting";

	private static int ChangeEntityId(SetupChange it)
		=> it.EntityId;

	private static string VatTypeLabel(VatType it)
		=> it.Code + " " + it.DisplayName;

	private static string DescribeReminderStep(ReminderStepSetup? it, int index)
	{
		// A null step or an unset day count gives "ikke sat" rather than failing, and the shown
		// step number is index plus one, so index 0 reads "Rykker 1".
		var days = it?.ReminderDays is int reminderDays
			? $"{reminderDays} dage"
			: "ikke sat";
		var fee = it?.ReminderFeeAmount?.ToString("0.00") ?? "–";
		return $"Rykker {index + 1}: {days}, gebyr {fee} (\"{it?.ReminderFeeText}\"), tekst \"{Clip(it?.ReminderText)}\".";
	}

	private static bool IsActiveDraft(Draft it)
		=> !it.IsDeleted;

	private static string DraftIdentifier(Draft it)
		=> it.Identifier;
}
