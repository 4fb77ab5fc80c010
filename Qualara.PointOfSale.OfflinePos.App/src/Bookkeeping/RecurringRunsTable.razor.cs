/*
 * Renders recurring-entry occurrences as a Blazor table, or a muted message when there are none.
 * Each row shows the occurrence date, optionally the template, the financial date, state text, an
 * appendix number and error text. Clicking an appendix number stores it in _appendixNo, and the
 * re-render after that event adds an AppendixDialog for that number. The dialog's OnClose callback
 * clears the field, so the next render drops the dialog.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

public class RecurringRunsTable : ComponentBase
{
	/// <summary>
	/// The empty default lets the Count check below run even when the parent has not supplied a
	/// list.
	/// </summary>
	[Parameter][EditorRequired] public IReadOnlyList<RecurringOccurrence> Runs { get; set; } = Array.Empty<RecurringOccurrence>();
	[Parameter] public bool           ShowTemplate { get; set; }
	[Inject]    private UiErrors      Errors           { get; set; } = null!;
	[Inject]    private Texts         T            { get; set; } = null!;
	/// <summary>
	/// Appendix number whose dialog is open; null means no dialog is shown.
	/// </summary>
	int?                              _appendixNo;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		if (Runs.Count == 0)
		{
			builder.OpenElement(0, "p");
			builder.AddAttribute(1, "class", "pos-muted");
			builder.AddContent(2, T["Ingen kørsler endnu."]);
			builder.CloseElement();
		}
		else
		{
			builder.OpenElement(3, "div");
			builder.AddAttribute(4, "class", "ledger-scroll");
			builder.OpenElement(5, "table");
			builder.AddAttribute(6, "class", "ledger recurring-runs");

			builder.OpenElement(7, "thead");
			builder.OpenElement(8, "tr");
			builder.OpenElement(9, "th");
			builder.AddAttribute(10, "class", "ledger-date");
			builder.AddContent(11, T["Forekomstdato"]);
			builder.CloseElement();
			// The template header and the template cell further down depend on the same flag, so
			// the headers stay aligned with the row cells.
			if (ShowTemplate)
			{
				builder.OpenElement(12, "th");
				builder.AddContent(13, T["Skabelon"]);
				builder.CloseElement();
			}
			builder.OpenElement(14, "th");
			builder.AddAttribute(15, "class", "ledger-date");
			builder.AddContent(16, T["Finansdato"]);
			builder.CloseElement();
			builder.AddMarkupContent(17, "\n\t\t\t\t\t");
			builder.OpenElement(18, "th");
			builder.AddContent(19, T["Status"]);
			builder.CloseElement();
			builder.AddMarkupContent(20, "\n\t\t\t\t\t");
			builder.OpenElement(21, "th");
			builder.AddAttribute(22, "class", "ledger-appendix");
			builder.AddContent(23, T["Bilagsnr."]);
			builder.CloseElement();
			builder.AddMarkupContent(24, "\n\t\t\t\t\t");
			builder.OpenElement(25, "th");
			builder.AddContent(26, T["Fejl"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();

			builder.AddMarkupContent(27, "\n\t\t\t");
			builder.OpenElement(28, "tbody");
			// Every row reuses sequence numbers 29–50, so Blazor's diffing matches each row's
			// cells across renders.
			foreach (var run in Runs)
			{
				builder.OpenElement(29, "tr");
				builder.AddAttribute(30, "class", "recurring-run");

				builder.OpenElement(31, "td");
				// Casts to DateOnly? so the date goes through the same Format call as the
				// financial date.
				builder.AddContent(32, RecurringAppendices.Format((DateOnly?)run.Date));
				builder.CloseElement();

				if (ShowTemplate)
				{
					builder.OpenElement(33, "td");
					builder.AddContent(34, run.Template);
					builder.CloseElement();
				}

				builder.OpenElement(35, "td");
				builder.AddContent(36, RecurringAppendices.Format(run.FinancialDate));
				builder.CloseElement();
				builder.AddMarkupContent(37, "\n\t\t\t\t\t\t");

				builder.OpenElement(38, "td");
				builder.AddAttribute(39, "class", "recurring-run-state");
				builder.AddContent(40, run.StateText);
				builder.CloseElement();
				builder.AddMarkupContent(41, "\n\t\t\t\t\t\t");

				builder.OpenElement(42, "td");
				// Rows without an appendix number get an empty cell instead of a button.
				if (run.AppendixNo is int appendixNo)
				{
					builder.OpenElement(43, "button");
					builder.AddAttribute(44, "class", "pos-link recurring-run-appendix");
					// The lambda captures this row's own appendixNo, so each button opens its own
					// appendix.
					builder.AddAttribute(45, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _appendixNo = appendixNo));
					builder.AddContent(46, appendixNo);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.AddMarkupContent(47, "\n\t\t\t\t\t\t");

				builder.OpenElement(48, "td");
				builder.AddAttribute(49, "class", "pos-error-text");
				builder.AddContent(50, run.Error);
				builder.CloseElement();

				builder.CloseElement();
			}
			builder.CloseElement();

			builder.CloseElement();
			builder.CloseElement();
		}

		// Sits outside the if/else, so an open dialog is rendered whichever branch ran. For
		// example, clicking 17 sets _appendixNo to 17, and the re-render passes 17 as AppendixNo.
		if (_appendixNo is int openAppendix)
		{
			builder.OpenComponent<AppendixDialog>(51);
			builder.AddComponentParameter(52, "AppendixNo", openAppendix);
			// Resetting to null makes the next render leave the dialog out.
			builder.AddComponentParameter(53, "OnClose", EventCallback.Factory.Create(this, () => _appendixNo = null));
			builder.CloseComponent();
		}
	}
}
