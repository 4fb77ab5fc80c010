using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Catches rendering errors in the register so one broken component does not blank the whole till. The
/// exception is logged and shown inline with a Continue button that clears it. The sale that was being worked on
/// is stored locally and is still there afterwards, so the cashier does not lose it.
/// </summary>
public class RegisterErrorBoundary : ErrorBoundary
{
	[Inject] private ILogger<RegisterErrorBoundary> Logger { get; set; } = null!;
	[Inject] private CrashLog Crashes { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>
	/// Logs the failure and keeps it in the crash log; returning without throwing lets the boundary
	/// show its fallback.
	/// </summary>
	protected override Task OnErrorAsync(Exception exception)
	{
		Logger.LogError(exception, "The register screen failed");
		Crashes.Record(exception, "register screen");
		return Task.CompletedTask;
	}

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// With no caught exception the child content renders as normal.
		var error = CurrentException;
		if (error == null)
		{
			builder.AddContent(0, ChildContent);
			return;
		}

		builder.OpenElement(1, "div");
		builder.AddAttribute(2, "class", "pos-overlay");

		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog");
		builder.AddAttribute(5, "data-test", "register-error");

		builder.OpenElement(6, "h2");
		builder.AddContent(7, T["Noget gik galt"]);
		builder.CloseElement();
		builder.AddMarkupContent(8, "\n\t\t\t");

		builder.OpenElement(9, "p");
		builder.AddContent(10, T["Kassen ramte en fejl. Salget er gemt; tryk Fortsæt for at arbejde videre."]);
		builder.CloseElement();
		builder.AddMarkupContent(11, "\n\t\t\t");

		builder.OpenElement(12, "p");
		builder.AddAttribute(13, "class", "pos-muted");
		// Only the first line of the message is shown, keeping the dialog short when messages span
		// several lines.
		builder.AddContent(14, error.Message.Split('\n')[0]);
		builder.CloseElement();
		builder.AddMarkupContent(15, "\n\t\t\t");

		builder.OpenElement(16, "div");
		builder.AddAttribute(17, "class", "pos-actions");
		builder.OpenElement(18, "button");
		builder.AddAttribute(19, "class", "pos-primary");
		// Recover clears the caught exception so the child content renders again; the sale itself
		// is kept separately and is unaffected.
		builder.AddAttribute(20, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Recover)));
		builder.AddContent(21, T["Fortsæt"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}
}
