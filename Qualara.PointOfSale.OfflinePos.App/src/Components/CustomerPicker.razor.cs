/*
 * A Blazor component writes its markup directly through a render tree builder. It shows a
 * full-screen overlay holding a dialog with a search form, a CustomerGrid list and a cancel
 * button. Typing only updates _search. Submitting the form passes that text to the grid's
 * ReloadAsync, reached through the reference captured while rendering. A row click goes unchanged
 * to OnPick, and clicking the backdrop or the cancel button raises OnClose.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>Modal: vælg kunde fra kunde-databasen. Søg (navn/telefon/e-mail/nummer; <c>Enter</c> i
/// søgefeltet genindlæser listen) → klik en række → <see cref="OnPick"/> med den valgte kunde;
/// <see cref="OnClose"/> ved <c>Escape</c>/baggrund/Annullér.</summary>
public class CustomerPicker : ComponentBase
{
	/// <summary>
	/// Stays null until the grid has been created and its reference capture has run, so the submit
	/// handler must check it.
	/// </summary>
	private CustomerGrid? _grid;

	protected override void BuildRenderTree(RenderTreeBuilder __builder)
	{
		__builder.OpenElement(0, "div");
		__builder.AddAttribute(1, "class", "pos-overlay picker-overlay");
		// A click anywhere on the overlay closes the picker; the stop-propagation attribute on the
		// inner dialog keeps clicks inside it from reaching this handler.
		__builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		__builder.OpenElement(3, "div");
		__builder.AddAttribute(4, "class", "pos-dialog picker-dialog customer-picker");
		WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 5, "onclick", true);
		__builder.OpenElement(6, "div");
		__builder.AddAttribute(7, "class", "pos-page-head");
		__builder.OpenElement(8, "h2");
		__builder.AddContent(9, T["Vælg kunde"]);
		__builder.CloseElement();
		__builder.AddMarkupContent(10, "\n\t\t\t");
		__builder.OpenElement(11, "form");
		__builder.AddAttribute(12, "class", "pos-line-edit");
		// If the grid reference is not set yet, submit finishes with a completed task and nothing
		// reloads.
		__builder.AddAttribute(13, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () => _grid?.ReloadAsync(_search) ?? Task.CompletedTask));
		__builder.OpenElement(14, "input");
		__builder.AddAttribute(15, "class", "pos-field pos-search-input picker-search");
		__builder.AddAttribute(16, "data-autofocus");
		__builder.AddAttribute(17, "placeholder", T["Navn, telefon, e-mail, nummer …"]);
		__builder.AddAttribute(18, "autocomplete", "off");
		__builder.AddAttribute(19, "data-scan", "field");
		__builder.AddAttribute(20, "value", BindConverter.FormatValue(_search));
		// Each input event stores the current text in _search without querying, so the list
		// changes only when the form is submitted.
		__builder.AddAttribute(21, "oninput", EventCallback.Factory.CreateBinder(this, RuntimeHelpers.TypeCheck<Action<string>>(__value => _search = __value), _search));
		__builder.SetUpdatesAttributeName("value");
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.AddMarkupContent(22, "\n\t\t");
		__builder.OpenElement(23, "div");
		__builder.AddAttribute(24, "class", "picker-list");
		__builder.OpenComponent<CustomerGrid>(25);
		// Every row gets the same class whatever the item is.
		__builder.AddComponentParameter(26, "RowClass", (object)new Func<CustomerListItem, string>(_ => "picker-row"));
		__builder.AddComponentParameter(27, "OnRowClick", (object)RuntimeHelpers.TypeCheck<EventCallback<CustomerListItem>>(EventCallback.Factory.Create<CustomerListItem>(this, OnPick)));
		// Runs when the grid instance exists and stores it for the submit handler above.
		__builder.AddComponentReferenceCapture(28, __value =>
		{
			_grid = (CustomerGrid)__value;
		});
		__builder.CloseComponent();
		__builder.CloseElement();
		__builder.AddMarkupContent(29, "\n\t\t");
		__builder.OpenElement(30, "div");
		__builder.AddAttribute(31, "class", "pos-actions");
		__builder.OpenElement(32, "button");
		__builder.AddAttribute(33, "class", "pos-secondary");
		// This button calls the same OnClose as the backdrop click.
		__builder.AddAttribute(34, "data-hotkey", "Escape");
		__builder.AddAttribute(35, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		__builder.AddContent(36, T["Annullér"]);
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
		__builder.CloseElement();
	}

	[Parameter, EditorRequired] public EventCallback<CustomerListItem> OnPick { get; set; }

	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	[Inject] private UiErrors Errors { get; set; }

	[Inject] private Texts T { get; set; }

	/// <summary>
	/// Starts as an empty string rather than null, so the input and the first reload receive ""
	/// until the user types.
	/// </summary>
	private string _search = "";
}
