/*
 * Builds the Blazor render fragments for the open order's detail area on the sales orders screen:
 * its warnings, buttons for the next workflow step, a more-actions strip with a confirmation
 * prompt, and the copy, print and email actions. Each fragment takes an order id and draws nothing
 * unless it matches `_detail.Summary.Id`, so only the order that is open shows these controls.
 * Most buttons are disabled while `_busy` is set or `Access.IsOnline` is false, and when offline
 * they get a localized tooltip. Clicks go through `EditorStepAsync` or `EditorActionAsync`, except
 * pay and print, which are called directly. Setting `_confirmAction` swaps the more-actions
 * buttons and the common actions for a yes/cancel prompt until it is cleared or carried out.
 */
using System;
using System.Threading.Tasks;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
	public partial class SalesOrdersScreen : ComponentBase, IDisposable
	{
		/// <summary>
		/// Wraps the call in a parameterless closure so a list row can bind it as a callback. The
		/// invoice is captured when the callback is created, not when it is clicked.
		/// </summary>
		private Func<Task> TransferPaymentCallback(InvoiceListItem invoice) => () => TransferPaymentAsync(invoice);

		/// <summary>
		/// Same pattern as the previous method: the id is captured now and passed to
		/// `SetCollectAtAsync` when the callback runs.
		/// </summary>
		private Func<Task> SetCollectAtCallback(int id) => () => SetCollectAtAsync(id);

		/// <summary>
		/// Emits one paragraph, with an alert icon, for each entry in `_warnings`. It does this
		/// only for the open order.
		/// </summary>
		private RenderFragment OrderWarnings(int orderId) => builder =>
		{
			// If `_detail` is null, the lifted comparison `null == orderId` is false, so nothing
			// renders.
			if (_detail?.Summary.Id == orderId)
			{
				foreach (string warning in _warnings)
				{
					// The sequence numbers are fixed literals and repeat on every loop pass.
					// Blazor uses them to match this source position across renders, so they must
					// stay constant.
					builder.OpenElement(142, "p");
					builder.AddAttribute(143, "class", "pos-warning order-warning");
					builder.OpenComponent<Icon>(144);
					builder.AddComponentParameter(145, "Name", "alert");
					builder.AddComponentParameter(146, "Size", 15);
					builder.CloseComponent();
					builder.AddContent(147, warning);
					builder.CloseElement();
				}
			}
		};

		private RenderFragment OrderSteps(int orderId) => builder =>
		{
			// Copies `_detail` into a local so that the null check and every later read in this
			// block use the same instance.
			SalesOrderDetail detail = _detail;
			if (detail != null && detail.Summary.Id == orderId)
			{
				SalesOrderListItem steps = detail.Summary;
				builder.OpenElement(149, "span");
				builder.AddAttribute(150, "class", "ord-steps");
				// Draft and InProgress cannot both hold, so at most one of the first two step
				// buttons appears.
				if (steps.State == SalesOrderState.Draft)
				{
					builder.OpenElement(151, "button");
					builder.AddAttribute(152, "class", "pos-secondary ord-step-ready");
					builder.AddAttribute(153, "data-hotkey", "Alt+K F8");
					// Blazor leaves out a boolean attribute when it is false, so the button is
					// only disabled while busy or offline.
					builder.AddAttribute(154, "disabled", _busy || !Access.IsOnline);
					builder.AddAttribute(155, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(SetReadyAsync)));
					// A null value drops the `title` attribute, so the tooltip appears only when
					// offline.
					builder.AddAttribute(156, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(157);
					builder.AddComponentParameter(158, "Name", "play");
					builder.CloseComponent();
					builder.AddContent(159, T["Sæt klar (påbegyndt)"]);
					builder.CloseElement();
				}
				if (steps.State == SalesOrderState.InProgress)
				{
					builder.OpenElement(160, "button");
					builder.AddAttribute(161, "class", "pos-secondary ord-step-done");
					builder.AddAttribute(162, "disabled", _busy || !Access.IsOnline);
					builder.AddAttribute(163, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(WorkDoneAsync)));
					builder.AddAttribute(164, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(165);
					builder.AddComponentParameter(166, "Name", "check-circle");
					builder.CloseComponent();
					builder.AddContent(167, T["Arbejde udført"]);
					builder.CloseElement();
				}
				// The two invoice buttons depend on the `_invoicing` flags, not on the order
				// state, so both can render together. They call `InvoiceAsync` with false and true
				// respectively.
				if (_invoicing.CanInvoice)
				{
					builder.OpenElement(168, "button");
					builder.AddAttribute(169, "class", "pos-secondary ord-step-invoice");
					builder.AddAttribute(170, "data-hotkey", "Alt+B F9");
					builder.AddAttribute(171, "disabled", _busy || !Access.IsOnline);
					builder.AddAttribute(172, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(() => InvoiceAsync(false))));
					builder.AddAttribute(173, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(174);
					builder.AddComponentParameter(175, "Name", "check-circle");
					builder.CloseComponent();
					builder.AddContent(176, T["Fakturér"]);
					builder.CloseElement();
				}
				if (_invoicing.CanComplete)
				{
					builder.OpenElement(177, "button");
					builder.AddAttribute(178, "class", "pos-secondary ord-step-complete");
					builder.AddAttribute(179, "data-hotkey", "Alt+B F9");
					builder.AddAttribute(180, "disabled", _busy || !Access.IsOnline);
					builder.AddAttribute(181, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(() => InvoiceAsync(true))));
					builder.AddAttribute(182, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(183);
					builder.AddComponentParameter(184, "Name", "check-circle");
					builder.CloseComponent();
					builder.AddContent(185, T["Afslut og fakturér"]);
					builder.CloseElement();
				}
				// Pay is gated by `CanPay` and calls `PayAsync` directly, without the
				// `EditorStepAsync` wrapper the other steps use.
				if (CanPay)
				{
					builder.OpenElement(186, "button");
					builder.AddAttribute(187, "class", "pos-secondary ord-step-pay");
					builder.AddAttribute(188, "data-hotkey", "Alt+A F6");
					builder.AddAttribute(189, "disabled", _busy || !Access.IsOnline);
					builder.AddAttribute(190, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PayAsync()));
					builder.AddAttribute(191, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(192);
					builder.AddComponentParameter(193, "Name", "cart");
					builder.CloseComponent();
					builder.AddContent(194, T["Betal"]);
					builder.CloseElement();
				}
				// Fetching into the sale is offered in three states. It is also disabled while the
				// journal holds a pending edit for this order id.
				if (steps.State is SalesOrderState.Draft or SalesOrderState.InProgress or SalesOrderState.WorkDone)
				{
					builder.OpenElement(195, "button");
					builder.AddAttribute(196, "class", "pos-secondary ord-step-fetch");
					builder.AddAttribute(197, "data-hotkey", "Alt+O Shift+F6");
					builder.AddAttribute(198, "disabled", _busy || !Access.IsOnline || Journal.PendingEdit(steps.Id) != (PendingOrderEdit)null);
					// Passes the order's `Identifier`, not its numeric `Id`. The `steps` summary
					// is captured by the lambda as it was at render time.
					builder.AddAttribute(199, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(() => FetchToSaleAsync(steps.Identifier))));
					builder.AddAttribute(200, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
					builder.OpenComponent<Icon>(201);
					builder.AddComponentParameter(202, "Name", "cart");
					builder.CloseComponent();
					builder.AddContent(203, T["Hent ind på salget"]);
					builder.CloseElement();
				}
				builder.CloseElement();
			}

			// This second block reads the `_detail` field again rather than the local copy.
			if (_detail?.Summary.Id == orderId)
			{
				builder.OpenElement(204, "span");
				builder.AddAttribute(205, "class", "pos-order-more");
				// When `_confirmAction` holds a value, a prompt replaces the move, complete and
				// reopen buttons. `confirm` is the unwrapped action that is waiting for
				// confirmation.
				if (_confirmAction is OrderAction confirm)
				{
					builder.OpenElement(206, "span");
					builder.AddAttribute(207, "class", "pos-hint");
					// Discard gets its own question. Any other pending action gets the abort
					// question, which warns that anything not yet handed out is given up. Both
					// insert the lowercased singular noun and the order identifier.
					builder.AddContent(208, confirm == OrderAction.Discard
						? T.Format("Kassér {0} {1}?", _singular.ToLowerInvariant(), _detail.Summary.Identifier)
						: T.Format("Afbryd {0} {1}? Det der ikke er udleveret, opgives.", _singular.ToLowerInvariant(), _detail.Summary.Identifier));
					builder.CloseElement();
					// Adds literal whitespace between the prompt and the buttons so they keep the
					// same spacing as in markup.
					builder.AddMarkupContent(209, "\r\n\t\t\t\t\t\t");
					builder.OpenElement(210, "button");
					builder.AddAttribute(211, "class", "pos-secondary");
					builder.AddAttribute(212, "data-hotkey", "Escape");
					// Cancel only clears `_confirmAction`. The re-render that follows the event
					// brings back the normal buttons.
					builder.AddAttribute(213, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmAction = null; }));
					builder.AddContent(214, T["Annullér"]);
					builder.CloseElement();
					builder.AddMarkupContent(215, "\r\n\t\t\t\t\t\t");
					builder.OpenElement(216, "button");
					builder.AddAttribute(217, "class", "pos-primary pos-danger order-confirm-yes");
					// Confirming is blocked only while busy, not when offline, unlike the other
					// action buttons.
					builder.AddAttribute(218, "disabled", _busy);
					// Runs the captured pending action through `EditorActionAsync`.
					builder.AddAttribute(219, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorActionAsync(confirm)));
					builder.AddContent(220, confirm == OrderAction.Discard ? T["Kassér"] : T["Afbryd"]);
					builder.CloseElement();
				}
				else
				{
					// Each check on the summary is independent, so any combination of these three
					// buttons can appear.
					if (SalesOrderActions.CanMoveToDraft(_detail.Summary))
					{
						builder.OpenElement(221, "button");
						builder.AddAttribute(222, "class", "pos-secondary");
						builder.AddAttribute(223, "disabled", _busy || !Access.IsOnline);
						builder.AddAttribute(224, "data-hotkey", "Alt+L");
						builder.AddAttribute(225, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorActionAsync(OrderAction.MoveToDraft)));
						builder.AddAttribute(226, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
						builder.OpenComponent<Icon>(227);
						builder.AddComponentParameter(228, "Name", "refresh");
						builder.CloseComponent();
						builder.AddContent(229, T["Tilbage til kladde"]);
						builder.CloseElement();
					}
					if (SalesOrderActions.CanMarkCompleted(_detail.Summary))
					{
						builder.OpenElement(230, "button");
						builder.AddAttribute(231, "class", "pos-secondary");
						builder.AddAttribute(232, "disabled", _busy || !Access.IsOnline);
						builder.AddAttribute(233, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorActionAsync(OrderAction.MarkCompleted)));
						builder.AddAttribute(234, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
						builder.OpenComponent<Icon>(235);
						builder.AddComponentParameter(236, "Name", "check");
						builder.CloseComponent();
						builder.AddContent(237, T["Afslut"]);
						builder.CloseElement();
					}
					if (SalesOrderActions.CanReopen(_detail.Summary))
					{
						builder.OpenElement(238, "button");
						builder.AddAttribute(239, "class", "pos-secondary");
						builder.AddAttribute(240, "disabled", _busy || !Access.IsOnline);
						builder.AddAttribute(241, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorActionAsync(OrderAction.Reopen)));
						builder.AddAttribute(242, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
						builder.OpenComponent<Icon>(243);
						builder.AddComponentParameter(244, "Name", "refresh");
						builder.CloseComponent();
						builder.AddContent(245, T["Genåbn"]);
						builder.CloseElement();
					}
				}
				builder.CloseElement();
			}
		};

		/// <summary>
		/// Renders copy, print and email for the open order only while no confirmation is pending.
		/// This keeps them hidden during a discard or abort prompt.
		/// </summary>
		private RenderFragment OrderCommonActions(int orderId) => builder =>
		{
			if (_detail?.Summary.Id == orderId && !_confirmAction.HasValue)
			{
				builder.OpenElement(247, "span");
				builder.AddAttribute(248, "class", "ord-common");
				builder.OpenElement(249, "button");
				builder.AddAttribute(250, "class", "pos-secondary ord-copy");
				builder.AddAttribute(251, "disabled", _busy || !Access.IsOnline);
				// Copy goes through `EditorActionAsync` like the other order actions.
				builder.AddAttribute(252, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorActionAsync(OrderAction.Copy)));
				builder.AddAttribute(253, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
				builder.OpenComponent<Icon>(254);
				builder.AddComponentParameter(255, "Name", "file");
				builder.CloseComponent();
				builder.AddContent(256, T["Kopiér"]);
				builder.CloseElement();
				builder.AddMarkupContent(257, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(258, "button");
				builder.AddAttribute(259, "class", "pos-secondary ord-step-print");
				builder.AddAttribute(260, "data-hotkey", "Alt+U F10");
				builder.AddAttribute(261, "disabled", _busy || !Access.IsOnline);
				// Print calls `PrintAsync` directly, without a step wrapper.
				builder.AddAttribute(262, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsync()));
				builder.AddAttribute(263, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
				builder.OpenComponent<Icon>(264);
				builder.AddComponentParameter(265, "Name", "print");
				builder.CloseComponent();
				builder.AddContent(266, T["Udskriv"]);
				builder.CloseElement();
				builder.AddMarkupContent(267, "\r\n\t\t\t\t\t\t");
				builder.OpenElement(268, "button");
				builder.AddAttribute(269, "class", "pos-secondary ord-step-email");
				builder.AddAttribute(270, "data-hotkey", "Alt+E F11");
				builder.AddAttribute(271, "disabled", _busy || !Access.IsOnline);
				// Email, unlike print, runs through `EditorStepAsync`, the same wrapper used by
				// the workflow step buttons.
				builder.AddAttribute(272, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditorStepAsync(OpenEmailAsync)));
				builder.AddAttribute(273, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
				builder.OpenComponent<Icon>(274);
				builder.AddComponentParameter(275, "Name", "file");
				builder.CloseComponent();
				builder.AddContent(276, T["Send pr. mail"]);
				builder.CloseElement();
				builder.CloseElement();
			}
		};
	}
}
