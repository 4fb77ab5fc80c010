using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>The registrator's worklist's own order actions (opgaver.md, oversigt: registrator): "Sæt klar" (started), "Arbejde udført", "Tilbage til kladde" (draft again) and "Kassér" (discard), its own sales order's, without going into the POS: the detail is fetched once for the loaded sales order, the state rolls in place, and the parent is told after each action (<see cref="OnChanged"/>).</summary>
public class TaskOrderActions : ComponentBase
{
	[Inject] private RegisterAccess Access { get; set; } = null!;
	[Inject] private SalesOrders Orders { get; set; } = null!;
	[Inject] private TimeTrackers Trackers { get; set; } = null!;
	[Inject] private SalesOrderActions Actions { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	/// <summary>The sales order whose actions are offered.</summary>
	[Parameter, EditorRequired]
	public int SalesOrderId { get; set; }

	/// <summary>Raised after an action succeeded, so the parent can reload its list.</summary>
	[Parameter]
	public EventCallback OnChanged { get; set; }

	/// <summary>The sales order (<see cref="SalesOrderId"/>); only its bar's own update on completion, the opgaverne action on rows stays the parent's.</summary>
	private SalesOrderListItem? _order;

	/// <summary>The sales order id the loaded state belongs to (<see cref="OnParametersSetAsync"/>).</summary>
	private int? _loadedFor;

	/// <summary>A state change is on its way (the own buttons disable).</summary>
	private bool _busy;

	/// <summary>The discard confirmation is showing (danger: no undo, opgaver.md).</summary>
	private bool _confirmDiscard;

	/// <summary>The reason the last action did not happen, if any.</summary>
	private string? _error;

	/// <summary>The last action's outcome, if any.</summary>
	private string? _message;

	/// <summary>The action buttons are off while an action runs or the register is offline.</summary>
	private bool Disabled => _busy || !Access.IsOnline;

	/// <summary>The bar: the order and its state, the outcome, and the actions the state allows.</summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		// Nothing renders until an order is loaded; the offline, not-found and failed cases all
		// end up here.
		if (_order is not { } order)
		{
			return;
		}

		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-card-section cal-order-actions");

		builder.OpenElement(2, "h4");
		builder.AddContent(3, T.Format("Salgsordre {0} · {1}", order.Identifier, order.StateName));
		builder.CloseElement();

		if (_error is not null)
		{
			builder.OpenElement(4, "p");
			builder.AddAttribute(5, "class", "pos-error");
			builder.AddContent(6, _error);
			builder.CloseElement();
		}

		if (_message is not null)
		{
			builder.OpenElement(7, "p");
			builder.AddAttribute(8, "class", "pos-hint");
			builder.AddContent(9, _message);
			builder.CloseElement();
		}

		builder.OpenElement(10, "div");
		builder.AddAttribute(11, "class", "pos-actions");

		if (_confirmDiscard)
		{
			builder.OpenElement(12, "span");
			builder.AddAttribute(13, "class", "pos-hint");
			builder.AddContent(14, T.Format("Kassér salgsordre {0}?", order.Identifier));
			builder.CloseElement();

			builder.OpenElement(16, "button");
			builder.AddAttribute(17, "class", "pos-secondary");
			// Cancel only closes the confirmation; no call is made.
			builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDiscard = false; }));
			builder.AddContent(19, T["Annullér"]);
			builder.CloseElement();

			builder.OpenElement(21, "button");
			builder.AddAttribute(22, "class", "pos-primary pos-danger cal-order-discard-yes");
			// Only _busy disables the confirm button, not the offline check. Going offline while
			// it is open still allows the click.
			builder.AddAttribute(23, "disabled", _busy);
			builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DiscardAsync));
			builder.AddContent(25, T["Kassér"]);
			builder.CloseElement();
		}
		else
		{
			// Only one of Draft and InProgress can hold, so at most one of these two buttons appears.
			// Move-to-draft and discard depend on SalesOrderActions' own rules.
			if (order.State == SalesOrderState.Draft)
			{
				// Each button takes eight sequence numbers (start to start+7), so starts of 26,
				// 34, 42 and 50 keep the ranges from overlapping.
				ActionButton(builder, 26, "pos-secondary cal-order-ready", EventCallback.Factory.Create<MouseEventArgs>(this, SetReadyAsync), "play", T["Sæt klar (påbegyndt)"]);
			}

			if (order.State == SalesOrderState.InProgress)
			{
				ActionButton(builder, 34, "pos-secondary cal-order-work-done", EventCallback.Factory.Create<MouseEventArgs>(this, WorkDoneAsync), "check-circle", T["Arbejde udført"]);
			}

			if (SalesOrderActions.CanMoveToDraft(order))
			{
				ActionButton(builder, 42, "pos-secondary cal-order-to-draft", EventCallback.Factory.Create<MouseEventArgs>(this, MoveToDraftAsync), "refresh", T["Tilbage til kladde"]);
			}

			if (SalesOrderActions.CanDiscard(order))
			{
				ActionButton(builder, 50, "pos-secondary cal-order-discard", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDiscard = true; }), "x", T["Kassér"]);
			}
		}

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>One action button with its icon, disabled while <see cref="Disabled"/>.</summary>
	private void ActionButton(RenderTreeBuilder builder, int sequence, string cssClass, EventCallback<MouseEventArgs> onClick, string icon, string text)
	{
		builder.OpenElement(sequence, "button");
		builder.AddAttribute(sequence + 1, "class", cssClass);
		builder.AddAttribute(sequence + 2, "disabled", Disabled);
		builder.AddAttribute(sequence + 3, "onclick", onClick);
		builder.OpenComponent<Icon>(sequence + 4);
		builder.AddComponentParameter(sequence + 5, "Name", icon);
		builder.AddComponentParameter(sequence + 6, "Size", 18);
		builder.CloseComponent();
		builder.AddContent(sequence + 7, text);
		builder.CloseElement();
	}

	/// <summary>The sales order's own state.</summary>
	protected override async Task OnParametersSetAsync()
	{
		/* dashboard.md (the dashboard's refresh): the loaded state is one sales
		   order's; a refresh pass or a bar between passes re-renders with the
		   same sales order and must not pull the order over again, nor throw
		   the open discard confirmation away. */
		if (_loadedFor == SalesOrderId)
		{
			return;
		}

		// The id is recorded before the fetch. A failed or offline load is therefore not retried
		// for the same order; only a new SalesOrderId loads again.
		_loadedFor = SalesOrderId;
		_order = null;
		_error = null;
		_message = null;
		_confirmDiscard = false;

		// Offline, _order stays null, so the bar renders nothing. It does not come back on
		// reconnect until the id changes.
		if (!Access.IsOnline)
		{
			/* pos.md: offline there is no state to act on. */
			return;
		}

		try
		{
			SalesOrderDetail? detail = await Orders.GetAsync(SalesOrderId);
			// An order that is not found also leaves _order null, which hides the bar just as a
			// failed load does.
			_order = detail?.Summary;
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			Errors.Log(exception, nameof(OnParametersSetAsync));
		}
	}

	/// <summary>Sets the sales order ready: SetReady (pos.md); a returned fault is shown as the failure.</summary>
	private Task SetReadyAsync() => RunAsync(async order =>
	{
		string? failure = await Orders.SetReadyAsync(order.Id);

		return failure is null
			? T.Format("Salgsordre {0} er sat klar.", order.Identifier)
			: throw new InvalidOperationException(failure);
	});

	/// <summary>Reports the sales order's work done (pos.md, worklist work done). The sales order's time trackers are completed first; any that remain on an approved day stop the action, and the order is completed from the sales order itself.</summary>
	private Task WorkDoneAsync() => RunAsync(async order =>
	{
		/* opgaver.md: the registrator ends the day first: the worklist does too. */
		if ((await Trackers.CompleteForSalesOrderAsync(order.Id)).Count > 0)
		{
			// Any tracker left running stops the action before the order is marked, so work done
			// is never reported while tracking is still open.
			throw new InvalidOperationException(T["Ordren har tidstagning på en godkendt dag. Åbn salgsordren og afslut der."]);
		}

		await Orders.MarkWorkDoneAsync(order.Id);

		return T.Format("Salgsordre {0}: arbejde udført.", order.Identifier);
	});

	/// <summary>Moves the sales order to draft again (pos.md: draft again, when allowed).</summary>
	private Task MoveToDraftAsync() => RunAsync(async order =>
	{
		await Actions.MoveToDraftAsync(order.Id);

		return T.Format("Salgsordre {0} er tilbage som kladde.", order.Identifier);
	});

	/// <summary>Discards the sales order, after the confirmation (pos.md: discard, no undo).</summary>
	private Task DiscardAsync() => RunAsync(async order =>
	{
		// The confirmation closes before the call, so a failed discard returns to the normal
		// buttons with the error shown.
		_confirmDiscard = false;
		await Actions.DiscardAsync(order.Id);

		return T.Format("Salgsordre {0} er kasseret.", order.Identifier);
	});

	/// <summary>Runs one state change for the loaded sales order: the state on the bar updates in place on success, failures show on the bar and do not say a state happened.</summary>
	private async Task RunAsync(Func<SalesOrderListItem, Task<string>> action)
	{
		// Without a loaded order there is nothing to act on, so the action does nothing and shows
		// no message.
		if (_order is not { } order)
		{
			return;
		}

		// _busy disables the buttons until the finally block runs, so a second click cannot start
		// a parallel state change.
		_busy = true;
		_error = null;
		_message = null;

		try
		{
			// The message is set only after the action itself returns. A thrown failure skips the
			// refetch and the OnChanged call, so the parent never hears of a change that did not
			// happen.
			_message = await action(order);

			/* dashboard.md's bar: a state change updates the bar's state in place,
			   as after an edit in the POS. */
			SalesOrderDetail? detail = await Orders.GetAsync(order.Id);
			// If the refetch returns null, the old summary is kept, so the bar stays visible but
			// may show the previous state.
			_order = detail?.Summary ?? order;

			/* opgaverne: the actions affect the list; the parent reloads. */
			await OnChanged.InvokeAsync();
		}
		catch (Exception exception) when (exception is not OutOfMemoryException)
		{
			// An error leaves _message null, because it was cleared before the action ran, so the
			// bar shows only the failure.
			_error = Errors.Report(exception, nameof(RunAsync));
		}
		finally
		{
			_busy = false;
		}
	}
}
