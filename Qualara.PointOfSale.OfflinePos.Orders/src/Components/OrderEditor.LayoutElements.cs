/*
 * Builds the Blazor fragments for the order editor's configurable layout. Element turns each
 * layout cell's field kind into one of these: a read-only value, a text, date or memo input, a
 * select, or rich text, with each input bound to an Order property through a setter lambda.
 * Task-related fields work together. Editing the description, task state or start time through the
 * "Nu" button fills an empty Order.TaskTypeId from FallbackTaskTypeId, and changing the task type
 * clears or realigns the assignee and state. Payment terms load once into _paymentTerms, and the
 * _paymentTermChoices counter lets a manual choice made while a customer's default term is still
 * loading win over that default. Almost every input is disabled while Order.IsEditable is false.
 */
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

public partial class OrderEditor : ComponentBase
{
	// ---- layout -------------------------------------------------------------

	RenderFragment Element(LayoutCell cell) => cell.Kind switch
	{
		SalesOrderFieldKind.Identifier => ReadOnly(T["Nummer"], Order.Identifier ?? T["Ny"]),
		SalesOrderFieldKind.State => ReadOnly(T["Status"], Order.StateName ?? T["Kladde"]),
		SalesOrderFieldKind.OrderType => (RenderFragment)(__builder2 =>
		{
			// Order type picker: the select's value is Order.TypeId, and a change is handed to
			// ChangeTypeAsync.
			__builder2.OpenElement(759, "label");
			__builder2.AddAttribute(760, "class", "ord-field");
			__builder2.OpenElement(761, "span");
			__builder2.AddContent(762, T["Ordretype"]);
			__builder2.CloseElement();
			__builder2.AddMarkupContent(763, "\n\t\t\t");
			__builder2.OpenElement(764, "select");
			__builder2.AddAttribute(765, "class", "pos-field ord-type");
			__builder2.AddAttribute(766, "value", (object) (Order.TypeId));
			__builder2.AddAttribute(767, "disabled", !(Order.IsEditable));
			__builder2.AddAttribute<ChangeEventArgs>(768, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Func<ChangeEventArgs, Task>) (ChangeTypeAsync)));
			// When the order's current TypeId is not among Types (for example when Types is
			// empty), an extra placeholder option with that id is emitted. This keeps the bound
			// value matching an option instead of the browser showing the first listed type.
			if (Types.All(it => it.Id != Order.TypeId))
			{
				__builder2.OpenElement(769, "option");
				__builder2.AddAttribute(770, "value", (object) (Order.TypeId));
				__builder2.AddContent(771, T["Vælg ordretype"]);
				__builder2.CloseElement();
			}
			foreach (OrderTypeInfo candidate in Types)
			{
				__builder2.OpenElement(772, "option");
				__builder2.AddAttribute(773, "value", (object) (candidate.Id));
				__builder2.AddContent(774, candidate.Name);
				__builder2.CloseElement();
			}
			__builder2.CloseElement();
			__builder2.CloseElement();
		}),
		SalesOrderFieldKind.RequisitionNumber => Text(T["Rekvisitionsnummer"], Order.RequisitionNumber, it => Order.RequisitionNumber = it),
		SalesOrderFieldKind.CustomerReferenceNumber => Text(T["Kundens reference"], Order.CustomerReferenceNumber, it => Order.CustomerReferenceNumber = it),
		SalesOrderFieldKind.Email => Text(T["E-mail"], Order.Email, it => Order.Email = it),
		SalesOrderFieldKind.Phone => Text(T["Telefon"], Order.Phone, it => Order.Phone = it),
		SalesOrderFieldKind.Subject => Text(T["Emne"], Order.Subject, it => Order.Subject = it),
		SalesOrderFieldKind.ProductInstance => InstanceElement(),
		SalesOrderFieldKind.PromisedCompletionDate => Date(T["Lovet færdig"], Order.PromisedAt, it => Order.PromisedAt = it, withTime: false),
		SalesOrderFieldKind.StartDate => StartElement(),
		SalesOrderFieldKind.EndDate => Date(T["Slut"], Order.TaskEnd, it => Order.TaskEnd = it, withTime: true),
		SalesOrderFieldKind.InvoiceDate => Date(T["Fakturadato"], Order.InvoiceDate, it => Order.InvoiceDate = it, withTime: false),
		SalesOrderFieldKind.MaxTotal => (RenderFragment)(__builder2 =>
		{
			// Maximum amount uses a text input with a decimal keyboard hint. Number formats
			// Order.MaxTotal for display, and Decimal converts the entered value back on change.
			__builder2.OpenElement(775, "label");
			__builder2.AddAttribute(776, "class", "ord-field ord-max-total");
			__builder2.OpenElement(777, "span");
			__builder2.AddContent(778, T["Maks. beløb"]);
			__builder2.CloseElement();
			__builder2.AddMarkupContent(779, "\n\t\t\t");
			__builder2.OpenElement(780, "input");
			__builder2.AddAttribute(781, "class", "pos-field");
			__builder2.AddAttribute(782, "type", "text");
			__builder2.AddAttribute(783, "inputmode", "decimal");
			__builder2.AddAttribute(784, "autocomplete", "off");
			__builder2.AddAttribute(785, "value", Number(Order.MaxTotal));
			__builder2.AddAttribute(786, "disabled", !(Order.IsEditable));
			__builder2.AddAttribute<ChangeEventArgs>(787, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Action<ChangeEventArgs>) (e => Order.MaxTotal = Decimal(e.Value))));
			__builder2.CloseElement();
			__builder2.CloseElement();
		}),
		SalesOrderFieldKind.PaymentTerm => PaymentTermElement(),
		SalesOrderFieldKind.OtherPayer => OtherPayerElement(),
		SalesOrderFieldKind.DeliveryAddress => AddressElement(),
		SalesOrderFieldKind.ParentSalesOrder => ParentOrderElement(),
		SalesOrderFieldKind.OrganizationalUnit => StoreElement(T["Afdeling"], "ord-unit", Order.OrganizationalUnitId, false, it => Order.OrganizationalUnitId = it ?? Order.OrganizationalUnitId),
		SalesOrderFieldKind.CollectAtOrganizationalUnit => StoreElement(T["Afhentes i"], "ord-collect-at", Order.CollectAtUnitId, true, it => Order.CollectAtUnitId = it),
		SalesOrderFieldKind.Description => (Order.TaskTypeId ?? FallbackTaskTypeId) is null
			? (RenderFragment)(__builder2 =>
			{
				// With neither Order.TaskTypeId nor FallbackTaskTypeId set, the memo is still
				// shown, but its setter writes only TaskDescription and a hint says the text is
				// stored only once the order has a task type.
				__builder2.OpenElement(788, "div");
				__builder2.AddContent(789, Memo(T["Opgavebeskrivelse"], Order.TaskDescription, it => Order.TaskDescription = it));
				__builder2.OpenElement(790, "div");
				__builder2.AddAttribute(791, "class", "pos-hint");
				__builder2.AddContent(792, T["Gemmes først, når ordren har en opgavetype."]);
				__builder2.CloseElement();
				__builder2.CloseElement();
				__builder2.AddMarkupContent(793, "\n");
			})
			: Memo(T["Opgavebeskrivelse"], Order.TaskDescription, it =>
			{
				// Otherwise, writing the description also fills an empty TaskTypeId from the
				// fallback. For example, TaskTypeId null and FallbackTaskTypeId 5 gives TaskTypeId
				// 5.
				Order.TaskDescription = it;
				Order.TaskTypeId ??= FallbackTaskTypeId;
			}),
		SalesOrderFieldKind.PublicNote => Memo(T["Note"], Order.PublicNote, it => Order.PublicNote = it),
		SalesOrderFieldKind.InternalNote => Memo(T["Intern note"], Order.InternalNote, it => Order.InternalNote = it),
		SalesOrderFieldKind.Currency => CurrencyElement(),
		SalesOrderFieldKind.Customer => CustomerElement(),
		SalesOrderFieldKind.Assignee => AssigneeElement(),
		SalesOrderFieldKind.TaskType => TaskTypeElement(),
		SalesOrderFieldKind.TaskState => TaskStateElement(),
		SalesOrderFieldKind.TypeField => Field(Type.Fields.First(it => it.Uuid == cell.FieldUuid)),

		// Rich text: sanitized, read-only.
		_ => (RenderFragment)(__builder2 =>
		{
			// Every kind not matched above lands here. cell.RichText is passed through
			// SafeHtml.Clean and added as a MarkupString, so it is inserted as HTML rather than
			// escaped text.
			__builder2.OpenElement(794, "div");
			__builder2.AddAttribute(795, "class", "ord-richtext");
			__builder2.AddContent(796, (MarkupString) SafeHtml.Clean(cell.RichText));
			__builder2.CloseElement();
		}),
	};

	/// <summary>
	/// Task type picker: the label gets " *" when TaskTypeRequired is set, and the select gets the
	/// ord-required-missing class while a required type is still unset.
	/// </summary>
	RenderFragment TaskTypeElement() => __builder2 =>
	{
		__builder2.OpenElement(797, "label");
		__builder2.AddAttribute(798, "class", "ord-field ord-task-type");
		__builder2.OpenElement(799, "span");
		__builder2.AddContent(800, "Opgavetype");
		__builder2.AddContent(801, TaskTypeRequired ? " *" : "");
		__builder2.CloseElement();
		__builder2.AddMarkupContent(802, "\n\t\t");
		__builder2.OpenElement(803, "select");
		__builder2.AddAttribute(804, "class", "pos-field " + (!TaskTypeRequired || Order.TaskTypeId.HasValue ? "" : "ord-required-missing"));
		// Also disabled when no task types are loaded, since there would be nothing to choose.
		__builder2.AddAttribute(805, "disabled", !(Order.IsEditable) || TaskTypes.Count == 0);
		// Invariant culture keeps the id string in the same form as the option values, so the
		// select matches the current type.
		__builder2.AddAttribute(806, "value", Order.TaskTypeId?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "");
		// The empty "Ingen" option fails int.TryParse and reaches SetTaskType as null, which
		// clears the type.
		__builder2.AddAttribute<ChangeEventArgs>(807, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Func<ChangeEventArgs, Task>) (async e => await SetTaskType(int.TryParse(e.Value?.ToString(), out int id) ? id : (int?) null))));
		// "Ingen" is offered only when a task type is optional or not yet set, so a required type,
		// once chosen, cannot be cleared from this list.
		if (!TaskTypeRequired || Order.TaskTypeId is null)
		{
			__builder2.OpenElement(808, "option");
			__builder2.AddAttribute(809, "value");
			__builder2.AddContent(810, T["Ingen"]);
			__builder2.CloseElement();
		}
		// Only types allowed by Type are listed, plus the currently set type even when it is not
		// allowed, so an existing value still shows.
		foreach (TaskTypeChoice choice in TaskTypes.Where(it => it.Id == Order.TaskTypeId || Type.AllowsTaskType(it.Id)))
		{
			__builder2.OpenElement(811, "option");
			__builder2.AddAttribute(812, "value", (object) (choice.Id));
			__builder2.AddContent(813, choice.Name);
			__builder2.CloseElement();
		}
		__builder2.CloseElement();
		__builder2.CloseElement();
	};

	/// <summary>
	/// Applies a task type chosen in the select, keeps dependent fields consistent with it, then
	/// notifies the parent through OnTaskTypeChanged.
	/// </summary>
	async Task SetTaskType(int? taskTypeId)
	{
		// Set first: TaskStates reads Order.TaskTypeId, so the state check below sees the new
		// type's states.
		Order.TaskTypeId = taskTypeId;
		// Clearing the type also clears the assignee and the task state.
		if (taskTypeId is null)
		{
			Order.AssigneeUserId = null;
			Order.AssigneeName = null;
			Order.TaskStateId = null;
		}
		else if (TaskStates is { Count: > 0 } states && states.All(it => it.Id != Order.TaskStateId))
		{
			// A state not belonging to the new type is replaced by that type's first state. For
			// example, states [3, 4] with TaskStateId 9 gives 3. A type with no states leaves
			// TaskStateId unchanged.
			Order.TaskStateId = states[0].Id;
		}
		// Invoked only after Order has been updated, so the handler sees the final type and state.
		await OnTaskTypeChanged.InvokeAsync();
	}

	/// <summary>
	/// States of the order's task type, or of FallbackTaskTypeId when none is set. Empty when no
	/// loaded type matches.
	/// </summary>
	IReadOnlyList<TaskStateChoice> TaskStates => TaskTypes.FirstOrDefault(it => it.Id == (Order.TaskTypeId ?? FallbackTaskTypeId))?.States ?? [];

	RenderFragment TaskStateElement()
	{
		return RenderTaskState;
	}

	/// <summary>
	/// Choosing a state also fills an empty TaskTypeId from FallbackTaskTypeId, the same type
	/// TaskStates falls back to when listing states.
	/// </summary>
	void SetTaskState(int? stateId)
	{
		Order.TaskStateId = stateId;
		Order.TaskTypeId ??= FallbackTaskTypeId;
	}

	/// <summary>
	/// Task start field: a datetime-local input next to a "Nu" button that calls StartNow.
	/// </summary>
	RenderFragment StartElement() => __builder2 =>
	{
		__builder2.OpenElement(830, "div");
		__builder2.AddAttribute(831, "class", "ord-field ord-task-start");
		__builder2.OpenElement(832, "span");
		__builder2.AddContent(833, T["Start"]);
		__builder2.CloseElement();
		__builder2.AddMarkupContent(834, "\n\t\t");
		__builder2.OpenElement(835, "span");
		__builder2.AddAttribute(836, "class", "ord-date-with-button");
		__builder2.OpenElement(837, "input");
		__builder2.AddAttribute(838, "class", "pos-field " + (Order.TaskStart is null ? "ord-empty" : ""));
		__builder2.AddAttribute(839, "type", "datetime-local");
		__builder2.AddAttribute(840, "disabled", !(Order.IsEditable));
		// TaskStart is shown in local time in the yyyy-MM-ddTHH:mm form that datetime-local uses.
		// A null TaskStart gives no value, and the ord-empty class marks it.
		__builder2.AddAttribute(841, "value", Order.TaskStart?.ToLocalTime().ToString("yyyy-MM-ddTHH:mm", CultureInfo.InvariantCulture));
		// The input carries no offset, so AssumeLocal applies the local one. Empty or unparsable
		// input sets TaskStart to null. Unlike StartNow, this path does not fill TaskTypeId.
		__builder2.AddAttribute<ChangeEventArgs>(842, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Action<ChangeEventArgs>) (e => Order.TaskStart = DateTimeOffset.TryParse(e.Value?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTimeOffset start) ? start : null)));
		__builder2.CloseElement();
		__builder2.AddMarkupContent(843, "\n\t\t\t");
		__builder2.OpenElement(844, "button");
		__builder2.AddAttribute(845, "type", "button");
		__builder2.AddAttribute(846, "class", "pos-secondary ord-start-now");
		__builder2.AddAttribute(847, "disabled", !(Order.IsEditable));
		__builder2.AddAttribute<MouseEventArgs>(848, "onclick", EventCallback.Factory.Create<MouseEventArgs>((object) this, (Action) StartNow));
		__builder2.AddContent(849, T["Nu"]);
		__builder2.CloseElement();
		__builder2.CloseElement();
		__builder2.CloseElement();
	};

	/// <summary>Current quarter-hour.</summary>
	void StartNow()
	{
		// Rounds the current time to the nearest quarter hour. For example, 10:07:30 is 607.5
		// minutes; 607.5 / 15 = 40.5 rounds away from zero to 41, which is 615 minutes, so 10:15.
		// 10:07:29 gives 40.49, rounded to 40, so 10:00.
		DateTimeOffset now = DateTimeOffset.Now;
		double minutes = Math.Round((now.Hour * 60 + now.Minute + now.Second / 60d) / 15d, MidpointRounding.AwayFromZero);
		// Minutes are added to local midnight with the current offset. For example, 23:53 rounds
		// to 1440 minutes, which becomes 00:00 the next day.
		Order.TaskStart = new DateTimeOffset(now.Year, now.Month, now.Day, 0, 0, 0, now.Offset).AddMinutes(minutes * 15);
		// Like the other task fields, setting the start fills an empty task type from the
		// fallback.
		Order.TaskTypeId ??= FallbackTaskTypeId;
	}

	// ---- payment terms -------------------------------------------------------

	RenderFragment PaymentTermElement()
	{
		// Payment term picker. Its value is the term's Identifier, and "" matches the leading "–"
		// option, which stands for no term.
		return __builder2 =>
		{
			__builder2.OpenElement(850, "label");
			__builder2.AddAttribute(851, "class", "ord-field ord-payment-term");
			__builder2.OpenElement(852, "span");
			__builder2.AddContent(853, T["Betalingsbetingelse"]);
			__builder2.CloseElement();
			__builder2.AddMarkupContent(854, "\n\t\t");
			__builder2.OpenElement(855, "select");
			__builder2.AddAttribute(856, "class", "pos-field");
			__builder2.AddAttribute(857, "disabled", !(Order.IsEditable));
			__builder2.AddAttribute(858, "value", Order.PaymentTerm?.Identifier ?? "");
			__builder2.AddAttribute<ChangeEventArgs>(859, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Action<ChangeEventArgs>) (e => SetPaymentTerm(e.Value?.ToString()))));
			// Keying the select on the _paymentTerms instance makes Blazor build a fresh select
			// when the list is replaced, for example after loading.
			__builder2.SetKey(_paymentTerms);
			__builder2.OpenElement(860, "option");
			__builder2.AddAttribute(861, "value");
			__builder2.AddMarkupContent(862, "–");
			__builder2.CloseElement();
			OrderPaymentTerm? current = Order.PaymentTerm;
			// A current term missing from the loaded list is still listed, by its identifier, so
			// the select keeps showing it.
			if (current is not null && _paymentTerms.All(it => it.Term.Identifier != current.Identifier))
			{
				__builder2.OpenElement(863, "option");
				__builder2.AddAttribute(864, "value", (object) (current.Identifier));
				__builder2.AddContent(865, current.Identifier);
				__builder2.CloseElement();
			}
			foreach (OrderPaymentTermChoice option in _paymentTerms)
			{
				__builder2.OpenElement(866, "option");
				__builder2.AddAttribute(867, "value", (object) (option.Term.Identifier));
				__builder2.AddContent(868, option.Name);
				__builder2.CloseElement();
			}
			__builder2.CloseElement();
			__builder2.CloseElement();
		};
	}

	void SetPaymentTerm(string? identifier)
	{
		// Bumping the counter tells any customer-term lookup already in flight that a manual
		// choice was made.
		_paymentTermChoices++;
		// Empty selection clears the term. An identifier not found in _paymentTerms keeps the
		// existing term. Either way the term is marked manual.
		Order.PaymentTerm = string.IsNullOrEmpty(identifier)
			? null
			: _paymentTerms.FirstOrDefault(it => it.Term.Identifier == identifier)?.Term ?? Order.PaymentTerm;
		Order.IsPaymentTermManual = true;
	}

	/// <summary>Once per editor.</summary>
	async Task LoadPaymentTermsAsync()
	{
		// Quotes and layouts without a payment-term cell skip the load entirely.
		if (_paymentTermsLoaded || Order.IsQuote || Layout.All(it => it.Kind != SalesOrderFieldKind.PaymentTerm))
			return;

		// Set before awaiting, so a second call during the load returns at once. It stays true
		// after a failure, so no retry happens.
		_paymentTermsLoaded = true;
		try
		{
			_paymentTerms = await Editing.PaymentTermsAsync();
		}
		catch (Exception exc) when (exc is not OutOfMemoryException)
		{
			// Only the first line of the message is kept for display.
			_problem = exc.Message.Split('\n')[0];
		}
	}

	/// <summary>
	/// The customer's default payment term. A choice made while the answer is on the way
	/// wins over the answer.
	/// </summary>
	async Task TakeCustomersPaymentTermAsync(int customerId)
	{
		// Needs an organizational unit, because the lookup is scoped to it as well as to the
		// customer.
		if (Order.IsQuote || Order.OrganizationalUnitId is not int organizationalUnitId)
			return;

		// Snapshot of the choice counter, compared once the answer arrives.
		int choices = _paymentTermChoices;
		try
		{
			OrderPaymentTerm? term = await Editing.CustomerPaymentTermAsync(customerId, organizationalUnitId);
			// The answer is dropped if the customer changed or the user chose a term meanwhile.
			// For example, snapshot 2 and counter now 3 means the user chose, so the answer is
			// ignored.
			if (Order.CustomerId != customerId || choices != _paymentTermChoices)
				return;

			Order.PaymentTerm = term;
			// A term taken from the customer is marked non-manual.
			Order.IsPaymentTermManual = false;
		}
		catch (OfflineException)
		{
		}
		catch (Exception exc) when (exc is not OutOfMemoryException)
		{
			// OfflineException is ignored above. Any other failure shows the first line of its
			// message.
			_problem = exc.Message.Split('\n')[0];
		}
	}

	// ---- currency --------------------------------------------------------------

	RenderFragment CurrencyElement()
	{
		return __builder2 =>
		{
			__builder2.OpenElement(869, "label");
			__builder2.AddAttribute(870, "class", "ord-field");
			__builder2.AddMarkupContent(871, "<span>Valuta</span>\n\t\t");
			__builder2.OpenElement(872, "select");
			__builder2.AddAttribute(873, "class", "pos-field ord-currency");
			// Currency can change only when ExchangeRate is available.
			__builder2.AddAttribute(874, "disabled", !(Order.IsEditable) || ExchangeRate is null);
			// With no currency set on the order, the select shows the default currency's id.
			__builder2.AddAttribute(875, "value", Order.CurrencyId ?? Currencies.FirstOrDefault(it => it.IsDefault)?.Id);
			__builder2.AddAttribute<ChangeEventArgs>(876, "onchange", EventCallback.Factory.Create<ChangeEventArgs>((object) this, (Func<ChangeEventArgs, Task>) (ChangeCurrencyAsync)));
			foreach (QuoteCurrency currency in Currencies)
			{
				__builder2.OpenElement(877, "option");
				__builder2.AddAttribute(878, "value", (object) (currency.Id));
				__builder2.AddContent(879, currency.IsoCode);
				__builder2.CloseElement();
			}
			__builder2.CloseElement();
			// A currency problem takes precedence over the rate note.
			if (_currencyProblem is not null)
			{
				__builder2.OpenElement(880, "small");
				__builder2.AddAttribute(881, "class", "pos-error ord-currency-problem");
				__builder2.AddContent(882, _currencyProblem);
				__builder2.CloseElement();
			}
			else if (Order.ExchangeRate is { } used && used != 100)
			{
				__builder2.OpenElement(883, "small");
				__builder2.AddAttribute(884, "class", "pos-muted ord-currency-rate");
				// A rate is shown only when it is set and not exactly 100, formatted with up to
				// four decimals using Danish.
				__builder2.AddContent(885, T.Format("Kurs {0}", used.ToString("0.####", Danish)));
				__builder2.CloseElement();
			}
			__builder2.CloseElement();
		};
	}

	/// <summary>
	/// A label and a plain value span, with no input element, used for the number and status
	/// fields.
	/// </summary>
	RenderFragment ReadOnly(string label, string value) => __builder2 =>
	{
		__builder2.OpenElement(886, "label");
		__builder2.AddAttribute(887, "class", "ord-field");
		__builder2.OpenElement(888, "span");
		__builder2.AddContent(889, label);
		__builder2.CloseElement();
		__builder2.OpenElement(890, "span");
		__builder2.AddAttribute(891, "class", "ord-value");
		__builder2.AddContent(892, value);
		__builder2.CloseElement();
		__builder2.CloseElement();
	};
}
