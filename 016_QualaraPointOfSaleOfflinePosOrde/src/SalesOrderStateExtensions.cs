using Qualara.Financial.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.Orders;

// Orders-local display helpers for the generated service-client enums. Keep UI
// policy here so generated client code can stay stock server output.

/// <summary>Tone + icon for the order state chip.</summary>
public static class SalesOrderStateExtensions
{
	/// <summary>
	/// States not listed, including any added to the enum later, fall back to "neutral" rather than
	/// throwing.
	/// </summary>
	public static string Tone(this SalesOrderState state) => state switch
	{
		SalesOrderState.Created => "info",
		SalesOrderState.Finalized => "ok",
		SalesOrderState.Completed => "done",
		SalesOrderState.Refused or SalesOrderState.Ordered => "special",
		SalesOrderState.Canceled or SalesOrderState.Voided => "danger",
		_ => "neutral",
	};

	/// <summary>
	/// Completed and Finalized share an icon but keep distinct tones, so only the tone tells them
	/// apart.
	/// </summary>
	public static string Icon(this SalesOrderState state) => state switch
	{
		SalesOrderState.Created => "clock",
		SalesOrderState.Completed or SalesOrderState.Finalized => "check-circle",
		SalesOrderState.Refused or SalesOrderState.Ordered => "refresh",
		SalesOrderState.Canceled or SalesOrderState.Voided => "x",
		_ => "file",
	};
}
