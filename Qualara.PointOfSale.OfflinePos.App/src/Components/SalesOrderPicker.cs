/*
 * Wraps a SalesOrderList in a modal with a search box and forwards the row the user clicks to
 * OnPick. The search text goes down to the list as its Search parameter on every render.
 * Submitting the form asks the captured list instance to reload. A click on the background or on
 * Cancel closes the picker through OnClose.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Threading.Tasks;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class SalesOrderPicker : ComponentBase
{
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Store.Localization.Texts T { get; set; } = null!;

	/// <summary>
	/// Receives the clicked row unchanged, because it is passed straight through as the list's
	/// OnRowClick.
	/// </summary>
	[Parameter, EditorRequired] public EventCallback<SalesOrderListItem> OnPick { get; set; }
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	[Parameter, EditorRequired] public string Title { get; set; } = "";

	/// <summary>
	/// Set by the component reference capture after the list first renders; until then it is null.
	/// </summary>
	SalesOrderList? _list;
	string? _search;

	/// <inheritdoc />
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay picker-overlay");
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog picker-dialog");
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "pos-page-head");
		builder.OpenElement(8, "h2");
		builder.AddContent(9, Title);
		builder.CloseElement();
		builder.AddMarkupContent(10, "\n\t\t\t");
		builder.OpenElement(11, "form");
		builder.AddAttribute(12, "class", "pos-line-edit");
		// Reloads the embedded list on submit. Before the reference is captured it returns a
		// completed task and nothing happens.
		builder.AddAttribute(13, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () => _list?.ReloadAsync() ?? Task.CompletedTask));
		builder.OpenElement(14, "input");
		builder.AddAttribute(15, "class", "pos-field pos-search-input picker-search");
		builder.AddAttribute(16, "data-autofocus");
		builder.AddAttribute(17, "placeholder", T["Nummer, kunde, serienummer …"]);
		builder.AddAttribute(18, "autocomplete", "off");
		builder.AddAttribute(19, "data-scan", "field");
		builder.AddAttribute(20, "value", BindConverter.FormatValue(_search));
		// Bound on input, not on change, so each keystroke updates _search and re-renders, giving
		// the list a new Search value.
		builder.AddAttribute(21, "oninput", EventCallback.Factory.CreateBinder(this, value => _search = value, _search));
		builder.SetUpdatesAttributeName("value");
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(22, "\n\t\t");

		builder.OpenElement(23, "div");
		builder.AddAttribute(24, "class", "picker-list");
		builder.OpenComponent<SalesOrderList>(25);
		builder.AddComponentParameter(26, "Search", _search);
		// Every row gets the same picker-row class no matter which order it shows.
		builder.AddComponentParameter(27, "RowClass", new Func<SalesOrderListItem, string>(_ => "picker-row"));
		builder.AddComponentParameter(28, "OnRowClick", EventCallback.Factory.Create<SalesOrderListItem>(this, OnPick));
		builder.AddComponentReferenceCapture(29, value => _list = (SalesOrderList)value);
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(30, "\n\t\t");

		builder.OpenElement(31, "div");
		builder.AddAttribute(32, "class", "pos-actions");
		builder.OpenElement(33, "button");
		builder.AddAttribute(34, "class", "pos-secondary");
		builder.AddAttribute(35, "data-hotkey", "Escape");
		builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(37, T["Annullér"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}
}
