/*
 * A Blazor dialog that lets the user pick customers and their sales orders for combined invoicing,
 * then submits that selection. On initialization it loads candidates from the injected
 * BulkInvoicing service and ticks every customer and every order. Each customer's first order
 * starts as the main order. Three pieces of state hold the selection: ticked customers, ticked
 * orders and the main order per customer. Checkbox and radio handlers change them, and Choices()
 * turns them into one BulkChoice per customer, both at render time and at submit. InvoiceAsync
 * checks the per-customer order limit, sends the choices and stores the outcome, which the render
 * then shows instead of the list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components
{
	public class BulkInvoicingDialog : ComponentBase
	{
		/// <summary>
		/// Used only to format order totals, so a total of 1234.5 reads "1.234,50" whatever the
		/// machine's culture.
		/// </summary>
		static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

		// Sapera samler højst 101 ordrer på én faktura
		const int MaxOrdersPerInvoice = 101;

		[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
		/// <summary>
		/// Both open callbacks receive only the order or invoice id; the parent decides what
		/// opening means.
		/// </summary>
		[Parameter, EditorRequired] public EventCallback<int> OnOpenOrder { get; set; }
		[Parameter, EditorRequired] public EventCallback<int> OnOpenInvoice { get; set; }

		/// <summary>
		/// The render treats null as still loading and an empty list as nothing to invoice, which
		/// is also what a failed load leaves behind.
		/// </summary>
		IReadOnlyList<BulkCandidate> _candidates; // null indtil set
		/// <summary>
		/// Set from the service result; it only adds a hint to the dialog and does not block
		/// invoicing.
		/// </summary>
		bool _pendingEarlier;
		/// <summary>
		/// Unticking a customer leaves its orders in _orders, so ticking it again restores the
		/// earlier order selection.
		/// </summary>
		readonly HashSet<int> _customers = new();
		readonly HashSet<int> _orders = new(); // det der faktureres: hoved og indslåede
		/// <summary>
		/// May point at an order that is no longer ticked; Choices then falls back to the first
		/// ticked order of that customer.
		/// </summary>
		readonly Dictionary<int, int> _main = new(); // kunde nummeret → hoved
		/// <summary>
		/// Once set, the render shows only the result and a close button, so the same selection
		/// cannot be submitted a second time.
		/// </summary>
		BulkInvoicingOutcome _outcome;
		/// <summary>
		/// True only while the invoice request is awaited; it keeps the create button disabled
		/// during that time.
		/// </summary>
		bool _busy;
		string _error;

		[Inject] BulkInvoicing Bulk { get; set; }
		[Inject] UiErrors Errors { get; set; }
		[Inject] Texts T { get; set; }

		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "pos-overlay");
			// Clicking the backdrop closes the dialog; the inner dialog stops click propagation,
			// so clicks inside it never reach this handler.
			builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "pos-dialog bulk-invoicing-dialog");
			builder.AddEventStopPropagationAttribute(5, "onclick", true);
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "pos-page-head");
			builder.OpenElement(8, "h2");
			builder.AddContent(9, T["Samlet fakturering"]);
			builder.CloseElement();
			builder.CloseElement();

			if (_error != null)
			{
				builder.OpenElement(10, "p");
				builder.AddAttribute(11, "class", "pos-error");
				builder.AddContent(12, _error);
				builder.CloseElement();
			}

			if (_pendingEarlier)
			{
				builder.OpenElement(13, "p");
				builder.AddAttribute(14, "class", "pos-hint");
				builder.AddContent(15, T["Sapera har tidligere anmodninger om samlet fakturering, der ikke er færdige. Deres ordrer er ikke med her."]);
				builder.CloseElement();
			}

			// The branches are checked in this order: outcome first, then loading, then an empty
			// candidate list, then the selection list.
			if (_outcome is { } outcome)
			{
				builder.OpenElement(16, "div");
				builder.AddAttribute(17, "class", "pos-card-section bulk-invoicing-outcome");
				builder.OpenElement(18, "p");
				builder.AddAttribute(19, "class", "pos-hint");
				builder.AddContent(20, outcome.StillRunning
					? T["Sapera fakturerer stadig. Se fakturaerne om lidt."]
					: T.Format("{0} fakturaer er oprettet.", outcome.Invoices.Count));
				builder.CloseElement();
				// Each invoice tuple supplies the id passed to OnOpenInvoice and the identifier
				// shown on the button.
				foreach (var (id, identifier) in outcome.Invoices)
				{
					builder.OpenElement(21, "button");
					builder.AddAttribute(22, "data-opens");
					builder.AddAttribute(23, "class", "pos-link bulk-invoicing-invoice");
					builder.AddAttribute(24, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenInvoice.InvokeAsync(id)));
					builder.AddContent(25, T.Format("Faktura {0}", identifier));
					builder.CloseElement();
				}
				foreach (var message in outcome.Errors)
				{
					builder.OpenElement(26, "p");
					builder.AddAttribute(27, "class", "pos-error bulk-invoicing-error");
					builder.AddContent(28, message);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.AddMarkupContent(29, "\n\t\t\t");
				builder.OpenElement(30, "div");
				builder.AddAttribute(31, "class", "pos-actions");
				builder.OpenElement(32, "button");
				builder.AddAttribute(33, "class", "pos-secondary");
				builder.AddAttribute(34, "data-hotkey", "Escape");
				builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
				builder.AddContent(36, T["Luk"]);
				builder.CloseElement();
				builder.CloseElement();
			}
			else if (_candidates == null)
			{
				builder.OpenElement(37, "p");
				builder.AddAttribute(38, "class", "pos-muted");
				builder.AddContent(39, T["Henter …"]);
				builder.CloseElement();
			}
			else if (_candidates.Count == 0)
			{
				builder.OpenElement(40, "p");
				builder.AddAttribute(41, "class", "pos-muted bulk-invoicing-none");
				builder.AddContent(42, T["Der er ingen salgsordrer klar til samlet fakturering."]);
				builder.CloseElement();
				builder.AddMarkupContent(43, "\n\t\t\t");
				builder.OpenElement(44, "div");
				builder.AddAttribute(45, "class", "pos-actions");
				builder.OpenElement(46, "button");
				builder.AddAttribute(47, "class", "pos-secondary");
				builder.AddAttribute(48, "data-hotkey", "Escape");
				builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
				builder.AddContent(50, T["Luk"]);
				builder.CloseElement();
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(51, "label");
				builder.AddAttribute(52, "class", "pos-check");
				builder.OpenElement(53, "input");
				builder.AddAttribute(54, "type", "checkbox");
				// Checked only when every candidate customer is ticked; _customers only ever
				// receives candidate ids, so comparing counts is enough.
				builder.AddAttribute(55, "checked", _customers.Count == _candidates.Count);
				builder.AddAttribute(56, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
					(ChangeEventArgs e) => TickAll(e.Value is bool on && on)));
				builder.CloseElement();
				builder.AddContent(57, " ");
				builder.AddContent(58, T["Vælg alle"]);
				builder.CloseElement();
				builder.AddMarkupContent(59, "\n\t\t\t");
				builder.OpenElement(60, "div");
				builder.AddAttribute(61, "class", "bulk-invoicing-list");
				// Elements inside loops reuse the same sequence numbers on every iteration, as
				// Blazor expects for repeated content.
				foreach (var candidate in _candidates)
				{
					var ticked = _customers.Contains(candidate.CustomerId);
					builder.OpenElement(62, "div");
					builder.AddAttribute(63, "class", "pos-card-section bulk-invoicing-customer " + (ticked ? "" : "pos-muted"));
					builder.OpenElement(64, "label");
					builder.AddAttribute(65, "class", "pos-check bulk-invoicing-customer-name");
					builder.OpenElement(66, "input");
					builder.AddAttribute(67, "type", "checkbox");
					builder.AddAttribute(68, "checked", ticked);
					builder.AddAttribute(69, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
						(ChangeEventArgs e) => TickCustomer(candidate.CustomerId, e.Value is bool on && on)));
					builder.CloseElement();
					builder.AddContent(70, " ");
					builder.OpenElement(71, "strong");
					builder.AddContent(72, candidate.Customer);
					builder.CloseElement();
					builder.CloseElement();
					foreach (var order in candidate.Orders)
					{
						builder.OpenElement(73, "div");
						builder.AddAttribute(74, "class", "bulk-invoicing-order");
						// With a single order there is no radio, because that order is the only
						// possible main.
						if (candidate.Orders.Count > 1)
						{
							builder.OpenElement(75, "label");
							builder.AddAttribute(76, "class", "pos-check bulk-invoicing-main");
							builder.OpenElement(77, "input");
							builder.AddAttribute(78, "type", "radio");
							builder.AddAttribute(79, "name", "main-" + candidate.CustomerId.ToString());
							// Radios share one name per customer, so choosing one clears the
							// others; GetValueOrDefault yields 0 for a customer missing from
							// _main, which matches no order id.
							builder.AddAttribute(80, "checked", _main.GetValueOrDefault(candidate.CustomerId) == order.Id);
							builder.AddAttribute(81, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
								() => SetMain(candidate.CustomerId, order.Id)));
							builder.CloseElement();
							builder.AddContent(82, " ");
							builder.AddContent(83, T["Hoved"]);
							builder.CloseElement();
						}
						builder.OpenElement(84, "label");
						builder.AddAttribute(85, "class", "pos-check bulk-invoicing-order-pick");
						builder.OpenElement(86, "input");
						builder.AddAttribute(87, "type", "checkbox");
						builder.AddAttribute(88, "checked", _orders.Contains(order.Id));
						builder.AddAttribute(89, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
							(ChangeEventArgs e) => TickOrder(order.Id, e.Value is bool on && on)));
						builder.CloseElement();
						builder.AddContent(90, " ");
						builder.AddContent(91, order.Identifier);
						// The subject and its separator are added only when the order has a
						// subject.
						builder.AddContent(92, order.Subject != null ? " · " + order.Subject : "");
						builder.AddMarkupContent(93, " · ");
						builder.AddContent(94, order.Total.ToString("N2", Danish));
						builder.CloseElement();
						builder.AddMarkupContent(95, "\n\t\t\t\t\t\t\t\t");
						builder.OpenElement(96, "button");
						builder.AddAttribute(97, "class", "pos-link bulk-invoicing-open");
						builder.AddAttribute(98, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenOrder.InvokeAsync(order.Id)));
						builder.AddContent(99, T["Åbn"]);
						builder.CloseElement();
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.AddMarkupContent(100, "\n\t\t\t");
				builder.OpenElement(101, "div");
				builder.AddAttribute(102, "class", "pos-actions");
				builder.OpenElement(103, "button");
				builder.AddAttribute(104, "class", "pos-secondary");
				builder.AddAttribute(105, "data-hotkey", "Escape");
				builder.AddAttribute(106, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Close));
				builder.AddContent(107, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(108, "\n\t\t\t\t");
				builder.OpenElement(109, "button");
				builder.AddAttribute(110, "class", "pos-primary bulk-invoicing-create");
				// Choices() is recomputed here and on the label line, so both follow the current
				// ticks; a ticked customer with no ticked orders is counted in neither.
				builder.AddAttribute(111, "disabled", _busy || Choices().Count == 0);
				builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, InvoiceAsync));
				builder.AddContent(113, T.Format("Opret fakturaer ({0} kunder)", Choices().Count));
				builder.CloseElement();
				builder.CloseElement();
				builder.AddMarkupContent(114, "\n\t\t\t");
				builder.OpenElement(115, "p");
				builder.AddAttribute(116, "class", "pos-muted");
				builder.AddContent(117, T["Sapera laver én faktura pr. kunde."]);
				builder.CloseElement();
			}

			builder.CloseElement();
			builder.CloseElement();
		}

		protected override async Task OnInitializedAsync()
		{
			try
			{
				(_candidates, _pendingEarlier) = await Bulk.CandidatesAsync();
				// Everything starts ticked: every customer, every order, and each customer's first
				// listed order as main.
				foreach (var candidate in _candidates)
				{
					_customers.Add(candidate.CustomerId);
					_orders.UnionWith(candidate.Orders.Select(it => it.Id));
					_main[candidate.CustomerId] = candidate.Orders[0].Id;
				}
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				// Kandidaterne kommer fra Sapera - er den nede, viser dialogen den fejl; uden kandidater kan den
				// ingenting
				_candidates = System.Array.Empty<BulkCandidate>();
				// The empty list assigned just before makes the render show the no-candidates
				// message next to this error instead of the loading text.
				_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
			}
		}

		Task Close() => OnClose.InvokeAsync();

		// Hver kunde og ordre har sin afkrydsning - «Vælg alle» tænder og slukker alle kunder samlet
		void TickAll(bool on)
		{
			// Before loading finishes there is nothing to tick, so the null case is handled as an
			// empty list.
			foreach (var candidate in _candidates ?? System.Array.Empty<BulkCandidate>())
			{
				TickCustomer(candidate.CustomerId, on);
			}
		}

		/// <summary>
		/// Only the customer set changes; the customer's order ticks are kept as they are.
		/// </summary>
		void TickCustomer(int customerId, bool on)
		{
			if (on)
			{
				_customers.Add(customerId);
			}
			else
			{
				_customers.Remove(customerId);
			}
		}

		/// <summary>
		/// Unticking the current main order is allowed; Choices then picks another ticked order as
		/// main.
		/// </summary>
		void TickOrder(int orderId, bool on)
		{
			if (on)
			{
				_orders.Add(orderId);
			}
			else
			{
				_orders.Remove(orderId);
			}
		}

		// Hovedordren er en af de indslåede
		void SetMain(int customerId, int orderId)
		{
			_main[customerId] = orderId;
			// Ticking the order as well stops Choices from replacing the chosen main, which it
			// does whenever the main is not ticked.
			_orders.Add(orderId);
		}

		/// <summary>
		/// Example: customer 7 has orders 10, 11 and 12 with 11 as main, and 11 is unticked. Picked
		/// is then [10, 12], 11 is not among them, so main becomes 10 and the result is
		/// BulkChoice(10, [12]). A ticked customer whose orders are all unticked is dropped
		/// entirely.
		/// </summary>
		IReadOnlyList<BulkChoice> Choices()
			=> (_candidates ?? System.Array.Empty<BulkCandidate>())
			   .Where(it => _customers.Contains(it.CustomerId))
			   .Select(it => new
			   {
				   CustomerId = it.CustomerId,
				   Picked = it.Orders.Where(order => _orders.Contains(order.Id)).Select(order => order.Id).ToList()
			   })
			   .Where(it => it.Picked.Count > 0)
			   .Select(it =>
			   {
				   var pickedMain = _main.GetValueOrDefault(it.CustomerId);
				   var main = it.Picked.Contains(pickedMain) ? pickedMain : it.Picked[0];
				   return new BulkChoice(main, it.Picked.Where(id => id != main).ToList());
			   })
			   .ToList();

		async Task InvoiceAsync()
		{
			// Samles en kunde til over grænsen stopper det her
			var over = (_candidates ?? System.Array.Empty<BulkCandidate>()).FirstOrDefault(it =>
				it.Orders.Count(order => _orders.Contains(order.Id)) > MaxOrdersPerInvoice
				&& _customers.Contains(it.CustomerId));
			if (over is not null)
			{
				_error = T.Format("{0} har flere end {1} ordrer valgt. Sapera samler højst {1} på én faktura - fjern nogle.",
					over.Customer, MaxOrdersPerInvoice);
				return;
			}

			// The old error is cleared only once the limit check passes, so a message from an
			// earlier failed attempt does not linger during the request.
			_busy = true;
			_error = null;
			try
			{
				// The event callback re-renders when this await yields, so the create button shows
				// as disabled while the request runs; on success the outcome view replaces the
				// list.
				_outcome = await Bulk.InvoiceAsync(Choices());
			}
			catch (Exception ex) when (ex is not OutOfMemoryException)
			{
				// On failure _outcome stays null, so the selection list remains visible and the
				// user can adjust it and try again.
				_error = ex is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(ex);
			}
			finally
			{
				// Running in finally re-enables the create button after both success and failure.
				_busy = false;
			}
		}
	}
}
