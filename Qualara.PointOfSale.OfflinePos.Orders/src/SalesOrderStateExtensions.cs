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
		SalesOrderState.InProgress => "info",
		SalesOrderState.WorkDone => "ok",
		SalesOrderState.Completed => "done",
		SalesOrderState.Converting or SalesOrderState.Converted => "special",
		SalesOrderState.Discarded or SalesOrderState.Aborted => "danger",
		_ => "neutral",
	};

	/// <summary>
	/// Completed and WorkDone share an icon but keep distinct tones, so only the tone tells them
	/// apart.
	/// </summary>
	public static string Icon(this SalesOrderState state) => state switch
	{
		SalesOrderState.InProgress => "clock",
		SalesOrderState.Completed or SalesOrderState.WorkDone => "check-circle",
		SalesOrderState.Converting or SalesOrderState.Converted => "refresh",
		SalesOrderState.Discarded or SalesOrderState.Aborted => "x",
		_ => "file",
	};
}
