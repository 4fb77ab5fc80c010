/*
 * Holds the editor's small helpers: setters and closers for its pickers and dialogs, price edits
 * that follow the ex-VAT toggle, the task-state dropdown, and service-line classification. Each
 * setter stores one value in a field that the rest of the component reads. Each closer resets a
 * flag to false or a reference to null. The _exVat flag, written by SetExVat, decides which
 * SalesLine method ApplyPrice, ApplyBaseAmount and ApplyTotal call.
 */
using System.Globalization;
using System.Text.Json;
using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Orders;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Microsoft.AspNetCore.Components;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

/// <summary>
/// The sales-order editor, shared by sales quotes and the point-of-sale order.
/// </summary>
public partial class OrderEditor
{
	/// <summary>
	/// Pairs a main line with the related offers for it and the set picked so far; Chosen is a
	/// mutable set, so picks can change without building a new record.
	/// </summary>
	private sealed record RelatedChoice(
		OrderLineEdit Main,
		IReadOnlyList<RelatedOffer> Offers,
		HashSet<RelatedOffer> Chosen);

	/// <summary>
	/// Fetched once through GetCultureInfo, which returns a cached read-only culture.
	/// </summary>
	private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

	/// <summary>
	/// Every member here also appears in Shown, so this set only narrows what Shown allows.
	/// </summary>
	private static readonly HashSet<SalesOrderFieldKind> NotOnQuotes =
	[
		SalesOrderFieldKind.OtherPayer,
		SalesOrderFieldKind.PaymentTerm,
		SalesOrderFieldKind.PromisedCompletionDate,
		SalesOrderFieldKind.MaxTotal,
		SalesOrderFieldKind.InvoiceDate,
		SalesOrderFieldKind.TaskType,
		SalesOrderFieldKind.Assignee,
		SalesOrderFieldKind.TaskState,
		SalesOrderFieldKind.StartDate,
		SalesOrderFieldKind.EndDate
	];

	/// <summary>
	/// The fields Element draws, apart from those IsShown decides on by a setting of their own.
	/// </summary>
	private static readonly HashSet<SalesOrderFieldKind> Shown =
	[
		SalesOrderFieldKind.Identifier,
		SalesOrderFieldKind.State,
		SalesOrderFieldKind.OrderType,
		SalesOrderFieldKind.RequisitionNumber,
		SalesOrderFieldKind.Customer,
		SalesOrderFieldKind.OtherPayer,
		SalesOrderFieldKind.DeliveryAddress,
		SalesOrderFieldKind.CustomerReferenceNumber,
		SalesOrderFieldKind.PaymentTerm,
		SalesOrderFieldKind.Email,
		SalesOrderFieldKind.Phone,
		SalesOrderFieldKind.PromisedCompletionDate,
		SalesOrderFieldKind.Subject,
		SalesOrderFieldKind.MaxTotal,
		SalesOrderFieldKind.InvoiceDate,
		SalesOrderFieldKind.TaskType,
		SalesOrderFieldKind.Assignee,
		SalesOrderFieldKind.TaskState,
		SalesOrderFieldKind.StartDate,
		SalesOrderFieldKind.EndDate,
		SalesOrderFieldKind.PublicNote,
		SalesOrderFieldKind.InternalNote
	];

	/// <summary>
	/// Plain value record, so two totals are equal when all three amounts match.
	/// </summary>
	private sealed record LineTotals(decimal ExVat, decimal Vat, decimal Total);

	/// <summary>
	/// Copies the four editable parts of an address into settable properties for binding; a null
	/// address starts them all as null.
	/// </summary>
	private sealed class AddressDraft(OrderAddress address)
	{
		public string Line1 { get; set; } = address?.Line1;
		public string Line2 { get; set; } = address?.Line2;
		public string PostalCode { get; set; } = address?.PostalCode;
		public string City { get; set; } = address?.City;

		/// <summary>
		/// Line1 and PostalCode fall back to an empty string, while Line2 and City may stay null.
		/// Country is not editable and comes from the captured address. For example, a draft built
		/// from null with only City set gives ("", null, "", City, null).
		/// </summary>
		public OrderAddress ToAddress()
		{
			return new OrderAddress(
				Line1 ?? "",
				Line2,
				PostalCode ?? "",
				City,
				address?.Country);
		}
	}

	/// <summary>
	/// Each setter below stores its argument unchanged, without parsing or checks.
	/// </summary>
	private void SetStateToSet(string __value)
	{
		_stateToSet = __value;
	}

	private void CloseStatePicker()
	{
		_statePicking = false;
	}

	private void SetFixedTotal(string __value)
	{
		_fixedTotal = __value;
	}

	private void SetFixedQuantity(string __value)
	{
		_fixedQuantity = __value;
	}

	private void SetFixedAsOneLine(bool __value)
	{
		_fixedAsOneLine = __value;
	}

	private void SetFixedText(string __value)
	{
		_fixedText = __value;
	}

	private void CloseFixedPicker()
	{
		_fixedPicking = false;
	}

	/// <summary>
	/// With _exVat true, a v of 100 is taken as a price before VAT; otherwise the same 100 is a
	/// price including VAT. The two helpers below follow the same rule for base amount and total.
	/// </summary>
	private SalesLine ApplyPrice(
		SalesLine it,
		decimal v)
	{
		return _exVat
			? it.WithPriceExVat(v)
			: it.WithPrice(v);
	}

	private SalesLine ApplyBaseAmount(
		SalesLine it,
		decimal v)
	{
		return _exVat
			? it.WithBaseAmountExVat(v)
			: it.WithBaseAmount(v);
	}

	private SalesLine ApplyTotal(
		SalesLine it,
		decimal v)
	{
		return _exVat
			? it.WithTotalExVat(v)
			: it.WithTotal(v);
	}

	private void CloseCostConfirm()
	{
		_costConfirm = null;
	}

	private void SetCostQuery(string __value)
	{
		_costQuery = __value;
	}

	private void ClosePartSaleCost()
	{
		_partSaleCost = null;
	}

	private void SetSplitQuantity(string __value)
	{
		_splitQuantity = __value;
	}

	private void CloseSplit()
	{
		_splitting = null;
	}

	private void SetExVat(bool __value)
	{
		_exVat = __value;
	}

	private void CloseReplace()
	{
		_replacing = null;
		// Closing the replace dialog also resets the product search through ClearProductSearch.
		ClearProductSearch();
	}

	private void SetProductSearch(Microsoft.AspNetCore.Components.ElementReference __value)
	{
		_productSearch = __value;
	}

	private void CloseRelated()
	{
		_related = null;
	}

	private void RenderTaskState(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2)
	{
		__builder2.OpenElement(814, "label");
		__builder2.AddAttribute(815, "class", "ord-field ord-task-state");
		__builder2.OpenElement(816, "span");
		__builder2.AddContent(817, T["Opgavestatus"]);
		__builder2.CloseElement();
		__builder2.AddMarkupContent(818, "\n\t\t");
		__builder2.OpenElement(819, "select");
		__builder2.AddAttribute(820, "class", "pos-field");
		// The dropdown is locked when the order cannot be edited or there are no task states to
		// pick.
		__builder2.AddAttribute(
			821,
			"disabled",
			!Order.IsEditable || TaskStates.Count == 0);
		// Shows the order's own state if set, else the first state, else nothing. For example, a
		// null TaskStateId with states 7 and 9 gives "7".
		__builder2.AddAttribute(
			822,
			"value",
			(Order.TaskStateId ?? TaskStates.FirstOrDefault()?.Id)?.ToString(CultureInfo.InvariantCulture) ?? "");
		__builder2.AddAttribute<Microsoft.AspNetCore.Components.ChangeEventArgs>(
			823,
			"onchange",
			Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(
				this,
				e =>
				{
					// A value that is not an integer, such as the empty placeholder, calls
					// SetTaskState with null.
					SetTaskState(
						int.TryParse(e.Value?.ToString(), out var id)
							? id
							: null);
				}));
		if (TaskStates.Count == 0)
		{
			// A single dash option with an empty value stands in when no states exist.
			__builder2.OpenElement(824, "option");
			__builder2.AddAttribute(825, "value");
			__builder2.AddMarkupContent(826, "–");
			__builder2.CloseElement();
		}

		foreach (var state in TaskStates)
		{
			__builder2.OpenElement(827, "option");
			__builder2.AddAttribute(828, "value", state.Id);
			__builder2.AddContent(829, state.Name);
			__builder2.CloseElement();
		}

		__builder2.CloseElement();
		__builder2.CloseElement();
	}

	private void OnTaskStateChanged(Microsoft.AspNetCore.Components.ChangeEventArgs e)
	{
		// Uses the same parsing as the inline handler: "12" gives 12, and "" gives null.
		SetTaskState(
			int.TryParse(e.Value?.ToString(), out var id)
				? id
				: null);
	}

	/// <summary>
	/// A line with no action code counts as a service line; with a code it is a service line only
	/// when the matching action code books to its selected account, so an unknown code gives false.
	/// </summary>
	private bool IsServiceLine(OrderLineEdit line)
	{
		// An id that matches no action code makes the lookup null, and null never equals
		// UseSelectedAccount.
		if (line.ActionCodeId != null)
			return ActionCodes.FirstOrDefault(it => it.Id == line.ActionCodeId)
				       ?.AccountMode ==
			       ActionCodeAccountMode.UseSelectedAccount;

		return true;
	}
}
