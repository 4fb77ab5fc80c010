/*
 * Shows a modal dialog where the operator chooses between shop pickup and delivery, a delivery
 * status (only for delivery) and a planned time. OnInitialized seeds the three private fields from
 * Current, or from defaults when it is null. Each button click updates a field, and the component
 * then re-renders with the chosen button highlighted. Save builds a new SaleAcquisition from the
 * fields and passes it to OnDone. Remove passes null to OnDone, and Cancel invokes OnClose.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.Web.ServiceClients;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class AcquisitionDialog : ComponentBase
{
	[Inject] private TimeProvider Time { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	[Parameter] public Qualara.PointOfSale.OfflinePos.App.Sales.SaleAcquisition? Current { get; set; }
	[Parameter, EditorRequired] public EventCallback<Qualara.PointOfSale.OfflinePos.App.Sales.SaleAcquisition?> OnDone { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Working copy of the choices. Nothing reaches the caller until Done or the remove button
	/// invokes OnDone.
	/// </summary>
	private SaleAcquisitionKind _kind = SaleAcquisitionKind.Shop;
	private SaleDeliveryState? _state;
	private DateTimeOffset _time;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog pos-operator-dialog");
		// Stops clicks inside the dialog from bubbling up to the overlay element and its
		// ancestors.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Planlæg afhentning"]);
		builder.CloseElement();

		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "pos-choice");
		builder.OpenElement(9, "button");
		builder.AddAttribute(10, "class", "pos-secondary " + (_kind == SaleAcquisitionKind.Shop ? "pos-chosen" : ""));
		builder.AddAttribute(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _kind = SaleAcquisitionKind.Shop; }));
		builder.AddContent(12, T["Afhentning i butikken"]);
		builder.CloseElement();
		builder.OpenElement(13, "button");
		builder.AddAttribute(14, "class", "pos-secondary " + (_kind == SaleAcquisitionKind.Delivery ? "pos-chosen" : ""));
		builder.AddAttribute(15, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _kind = SaleAcquisitionKind.Delivery; }));
		builder.AddContent(16, T["Levering"]);
		builder.CloseElement();
		builder.CloseElement();

		if (_kind == SaleAcquisitionKind.Delivery)
		{
			builder.OpenElement(17, "h4");
			builder.AddContent(18, T["Leveringsstatus"]);
			builder.CloseElement();

			builder.OpenElement(19, "div");
			builder.AddAttribute(20, "class", "pos-choice acquisition-delivery-state");
			builder.OpenElement(21, "button");
			// GetValueOrDefault turns a null state into 0, so "planned" is highlighted both when
			// no state has been chosen yet and for NotStarted.
			builder.AddAttribute(22, "class", "pos-secondary acquisition-state-planned "
				+ (_state.GetValueOrDefault() is 0 or SaleDeliveryState.NotStarted ? "pos-chosen" : ""));
			builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _state = SaleDeliveryState.NotStarted; }));
			builder.AddContent(24, T["Planlagt"]);
			builder.CloseElement();
			builder.OpenElement(25, "button");
			builder.AddAttribute(26, "class", "pos-secondary acquisition-state-in-delivery "
				+ (_state == SaleDeliveryState.InDelivery ? "pos-chosen" : ""));
			builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _state = SaleDeliveryState.InDelivery; }));
			builder.AddContent(28, T["I levering"]);
			builder.CloseElement();
			builder.OpenElement(29, "button");
			builder.AddAttribute(30, "class", "pos-secondary acquisition-state-delivered "
				+ (_state == SaleDeliveryState.Delivered ? "pos-chosen" : ""));
			builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _state = SaleDeliveryState.Delivered; }));
			builder.AddContent(32, T["Leveret"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.OpenElement(33, "h4");
		builder.AddContent(34, T["Tidspunkt"]);
		builder.CloseElement();

		builder.OpenElement(35, "div");
		builder.AddAttribute(36, "class", "pos-choice");
		// Each preset is now plus the offset, truncated to a five-minute mark. A preset is
		// highlighted only while _time equals that rounded value, so a highlight can disappear on
		// a later render as the clock moves on.
		foreach (var minutes in new[] { 15, 30, 45, 60, 90 })
		{
			builder.OpenElement(37, "button");
			builder.AddAttribute(38, "class", "pos-secondary " + (_time == Rounded(minutes) ? "pos-chosen" : ""));
			// The lambda captures this iteration's own minutes and calls Rounded again at click
			// time, so the stored time is computed from the moment of the click, not from the
			// render.
			builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _time = Rounded(minutes); }));
			builder.AddContent(40, "+" + minutes + " min · " + Rounded(minutes).ToString("HH:mm"));
			builder.CloseElement();
		}
		builder.CloseElement();

		builder.OpenElement(41, "div");
		builder.AddAttribute(42, "class", "pos-settings-row");
		builder.OpenElement(43, "span");
		builder.AddContent(44, T["Eller kl."]);
		builder.CloseElement();
		builder.OpenElement(45, "input");
		builder.AddAttribute(46, "class", "pos-field");
		builder.AddAttribute(47, "type", "time");
		// Only the hour and minute of _time are shown; its date, which SetTime may move to
		// tomorrow, is not visible here.
		builder.AddAttribute(48, "value", _time.ToString("HH:mm"));
		builder.AddAttribute(49, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, SetTime));
		builder.AddAttribute(50, "data-scan", "field");
		builder.CloseElement();
		builder.AddMarkupContent(51, "<span></span>");
		builder.CloseElement();

		builder.OpenElement(52, "div");
		builder.AddAttribute(53, "class", "pos-actions");
		// The remove button appears only when an existing acquisition is being edited. It reports
		// removal as a null acquisition.
		if (Current is not null)
		{
			builder.OpenElement(54, "button");
			builder.AddAttribute(55, "class", "pos-link");
			builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnDone.InvokeAsync(null)));
			builder.AddContent(57, T["Fjern afhentning"]);
			builder.CloseElement();
		}
		builder.OpenElement(58, "button");
		builder.AddAttribute(59, "class", "pos-secondary");
		builder.AddAttribute(60, "data-hotkey", "Escape");
		builder.AddAttribute(61, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(62, T["Annullér"]);
		builder.CloseElement();
		builder.OpenElement(63, "button");
		builder.AddAttribute(64, "class", "pos-primary");
		builder.AddAttribute(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Done));
		builder.AddAttribute(66, "data-hotkey", "Alt+C F4 Alt+G");
		builder.AddContent(67, T["Gem"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// This runs once per component instance, so a Current value supplied later does not reset the
	/// fields. Without Current, the dialog starts as shop pickup, with no status, at the +30
	/// preset.
	/// </summary>
	protected override void OnInitialized()
	{
		_kind = Current?.Kind ?? SaleAcquisitionKind.Shop;
		_state = Current?.DeliveryState;
		_time = Current?.PlannedAt ?? Rounded(30);
	}

	/// <summary>
	/// Integer division drops the minute remainder and the seconds are zeroed, keeping the local
	/// offset. For example, 13:58 plus 30 gives 14:28, which becomes 14:25.
	/// </summary>
	private DateTimeOffset Rounded(int minutes)
	{
		var time = Time.GetLocalNow().AddMinutes(minutes);
		return new DateTimeOffset(time.Year, time.Month, time.Day,
			time.Hour, time.Minute / 5 * 5, 0, time.Offset);
	}

	/// <summary>
	/// A value that fails to parse with the invariant culture leaves _time unchanged. For example,
	/// at 22:00 an entry of 07:30 falls before 21:30 and becomes 07:30 tomorrow, while 21:45 stays
	/// today.
	/// </summary>
	private void SetTime(ChangeEventArgs e)
	{
		if (TimeOnly.TryParse(e.Value?.ToString(), System.Globalization.CultureInfo.InvariantCulture, out var time))
		{
			var now = Time.GetLocalNow();
			// Et tidspunkt mere end en halv time før nu gælder i morgen.
			var when = new DateTimeOffset(now.Year, now.Month, now.Day,
				time.Hour, time.Minute, 0, now.Offset);
			_time = when < now.AddMinutes(-30) ? when.AddDays(1) : when;
		}
	}

	/// <summary>
	/// The status is kept only for delivery and only when it is InDelivery or Delivered. Shop
	/// pickup, a null status and NotStarted are all saved as null. Done does not close the dialog
	/// itself.
	/// </summary>
	private async Task Done()
	{
		await OnDone.InvokeAsync(new SaleAcquisition(
			_kind,
			PlannedAt: _time,
			DeliveryState: _kind == SaleAcquisitionKind.Delivery
				&& _state is SaleDeliveryState.InDelivery or SaleDeliveryState.Delivered
				? _state : null));
	}
}
