/*
 * Shows a modal dialog that loads a grouped report menu for TagName once on initialization, lets
 * the user pick a report, fill in its parameters and print it. Choose seeds _values from
 * ReportDefaults, each input handler writes its raw text back into _values under the parameter
 * name, and PrintAsync validates those texts, builds arguments, renders the report through Reports
 * and either sends it to PrintRouter or shows it as a PDF preview. Parameters named in Context are
 * hidden from the form and always sent as integer arguments with the Context value.
 * BuildRenderTree switches between three views: the chosen report, the loading text and the menu.
 */
using System.Collections.Generic;
using System.Globalization;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Printing;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.Reports.Web.ServiceClients;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// En dialog med de rapporter, Sapera har lagt på udskriftsknappen, ordnet i
/// grupper. Man vælger en rapport, udfylder dens parametre og udskriver.
/// </summary>
public class PrintMenuDialog : ComponentBase
{
	/// <summary>Tagget, som rapporterne hentes under.</summary>
	[Parameter] public string TagName { get; set; } = "PrintButtonReportTag";

	/// <summary>
	/// Raised by a click on the backdrop and by the close button in the menu view; the dialog does
	/// not hide itself.
	/// </summary>
	[Parameter] public EventCallback OnClose { get; set; }

    // Titlen, når der endnu ikke er valgt en rapport.
    [Parameter] public string? Caption { get; set; }

    // Parametre, der er givet på forhånd og derfor ikke spørges om.
    [Parameter] public IReadOnlyDictionary<string, int>? Context { get; set; }

	[Inject] private TimeProvider Time { get; set; } = default!;
	[Inject] private RegisterAccess Access { get; set; } = default!;
	[Inject] private SnapshotCatalog Catalog { get; set; } = default!;
	[Inject] private ReportPrints Reports { get; set; } = default!;
	[Inject] private LogicalPrinters PrintRouter { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Qualara.PointOfSale.OfflinePos.Store.Localization.Texts T { get; set; } = default!;

	/// <summary>
	/// Null until the menu load finishes, which shows the loading text; an empty list shows the
	/// no-reports text, and a failed load also leaves an empty list.
	/// </summary>
	IReadOnlyList<ReportGroup>? _groups;
	/// <summary>
	/// Null means the menu view is shown; set by Choose and cleared by the back button.
	/// </summary>
	MenuReport? _report;
	/// <summary>
	/// Raw text per parameter name, replaced as a whole by Choose, so entries never carry over from
	/// one report to the next.
	/// </summary>
	Dictionary<string, string> _values = new();
	/// <summary>
	/// A PDF data URL, set only when PrintRouter cannot print.
	/// </summary>
	string? _preview;
	string? _error;
	string? _message;
	/// <summary>
	/// True while PrintAsync runs; it disables the action buttons and relabels the print button.
	/// </summary>
	bool _busy;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		// A click on the backdrop closes the dialog; the inner div stops propagation so clicks
		// inside the dialog do not reach this handler.
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenElement(3, "div");
		builder.AddAttribute(4, "class", "pos-dialog pos-print-menu");
		builder.AddEventStopPropagationAttribute(5, "onclick", true);

		builder.OpenElement(6, "h2");
		builder.OpenComponent<Icon>(7);
		builder.AddComponentParameter(8, "Name", "print");
		builder.AddComponentParameter(9, "Size", 22);
		builder.CloseComponent();
		builder.AddContent(10, " ");
		// The title falls back from the chosen report's name to Caption and then to a fixed text.
		builder.AddContent(11, _report?.Name ?? Caption ?? T["Udskrift"]);
		if (_report?.HelpTag is { } helpTag)
		{
			builder.OpenComponent<HelpLink>(12);
			builder.AddComponentParameter(13, "Tag", helpTag);
			builder.CloseComponent();
		}
		builder.CloseElement();

		if (_error != null)
		{
			builder.OpenElement(14, "p");
			builder.AddAttribute(15, "class", "pos-error");
			builder.AddContent(16, _error);
			builder.CloseElement();
		}
		if (_message != null)
		{
			builder.OpenElement(17, "p");
			builder.AddAttribute(18, "class", "pos-hint");
			builder.AddContent(19, _message);
			builder.CloseElement();
		}

		if (_report is { } report)
		{
			if (report.Tooltip != null)
			{
				builder.OpenElement(20, "p");
				builder.AddAttribute(21, "class", "pos-muted");
				builder.AddContent(22, report.Tooltip);
				builder.CloseElement();
			}

			builder.OpenElement(23, "div");
			builder.AddAttribute(24, "class", "pos-report-parameters");
			// Uses the same Context filter as PrintAsync, so a parameter is either asked for here
			// or taken from Context, never both.
			foreach (var parameter in report.Parameters.Where(it => Context?.ContainsKey(it.Name) != true))
			{
				builder.OpenElement(25, "label");
				builder.AddAttribute(26, "class", "pos-label");
				builder.AddContent(27, parameter.Prompt);
				builder.AddContent(28, parameter.IsRequired ? " *" : "");
				if (parameter.Choices.Count > 0)
				{
					builder.OpenElement(29, "select");
					builder.AddAttribute(30, "class", "pos-field");
					// A null change value is stored as null, which Text then returns, and the
					// required check counts it as blank.
					builder.AddAttribute(31, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _values[parameter.Name] = e.Value?.ToString()!));
					builder.OpenElement(32, "option");
					// The empty option lets a choice be cleared; an empty value fails the required
					// check in PrintAsync.
					builder.AddAttribute(33, "value");
					builder.AddMarkupContent(34, "–");
					builder.CloseElement();
					foreach (var (value, label) in parameter.Choices)
					{
						builder.OpenElement(35, "option");
						builder.AddAttribute(36, "value", value);
						builder.AddAttribute(37, "selected", Text(parameter) == value);
						builder.AddContent(38, label);
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				else if (parameter.IsOrganizationalUnit)
				{
					builder.OpenElement(39, "select");
					builder.AddAttribute(40, "class", "pos-field");
					builder.AddAttribute(41, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _values[parameter.Name] = e.Value?.ToString()!));
					foreach (var (id, name) in Catalog.OrganizationalUnits())
					{
						builder.OpenElement(42, "option");
						builder.AddAttribute(43, "value", id);
						// The id is formatted with the invariant culture, so for example 1234 is
						// compared as "1234" with no group separator.
						builder.AddAttribute(44, "selected", Text(parameter) == id.ToString(CultureInfo.InvariantCulture));
						builder.AddContent(45, name);
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				else if (parameter.Kind == ReportParameterKind.DateTime)
				{
					builder.OpenElement(46, "input");
					builder.AddAttribute(47, "class", "pos-field");
					// A date input reports its value as yyyy-MM-dd text, which is stored
					// unchanged.
					builder.AddAttribute(48, "type", "date");
					builder.AddAttribute(49, "value", Text(parameter));
					builder.AddAttribute(50, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _values[parameter.Name] = e.Value?.ToString()!));
					builder.CloseElement();
				}
				else if (parameter.Kind == ReportParameterKind.Boolean)
				{
					builder.OpenElement(51, "input");
					builder.AddAttribute(52, "type", "checkbox");
					// Accepts "true", "True" or "1" as checked; SetFlag writes back only "true" or
					// "false".
					builder.AddAttribute(53, "checked", Text(parameter) is "true" or "True" or "1");
					// A checkbox change event carries a bool, so any other value counts as
					// unchecked.
					builder.AddAttribute(54, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => SetFlag(parameter, e.Value is true)));
					builder.CloseElement();
				}
				else
				{
					// Integer and Float parameters get a decimal keyboard and the amount style;
					// every other kind is plain text.
					var numeric = parameter.Kind is ReportParameterKind.Integer or ReportParameterKind.Float;
					builder.OpenElement(55, "input");
					builder.AddAttribute(56, "data-scan", "field");
					builder.AddAttribute(57, "class", "pos-field " + (numeric ? "pos-amount" : ""));
					builder.AddAttribute(58, "value", Text(parameter));
					builder.AddAttribute(59, "inputmode", numeric ? "decimal" : "text");
					builder.AddAttribute(60, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, e => _values[parameter.Name] = e.Value?.ToString()!));
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(61, "\r\n\t\t\t");

			builder.OpenElement(62, "div");
			builder.AddAttribute(63, "class", "pos-actions");
			builder.OpenElement(64, "button");
			builder.AddAttribute(65, "class", "pos-secondary");
			builder.AddAttribute(66, "disabled", _busy);
			// Returns to the menu; _values stays until the next Choose replaces it.
			builder.AddAttribute(67, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				_report = null;
				_preview = null;
			}));
			builder.OpenComponent<Icon>(68);
			builder.AddComponentParameter(69, "Name", "chevron-left");
			builder.CloseComponent();
			builder.AddContent(70, T["Andre rapporter"]);
			builder.CloseElement();
			// Offered only when PrintRouter reports a dialog; it calls the same PrintAsync with
			// withDialog set.
			if (PrintRouter.HasDialog)
			{
				builder.OpenElement(71, "button");
				builder.AddAttribute(72, "class", "pos-secondary");
				builder.AddAttribute(73, "disabled", _busy);
				builder.AddAttribute(74, "title", T["Vælg printeren i udskriftsdialogen denne gang"]);
				builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsync(true)));
				builder.AddContent(76, T["Vælg printer …"]);
				builder.CloseElement();
			}
			builder.OpenElement(77, "button");
			builder.AddAttribute(78, "class", "pos-primary");
			builder.AddAttribute(79, "disabled", _busy);
			builder.AddAttribute(80, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => PrintAsync(false)));
			builder.OpenComponent<Icon>(81);
			builder.AddComponentParameter(82, "Name", "print");
			builder.CloseComponent();
			builder.AddContent(83, _busy ? T["Danner …"] : T["Udskriv"]);
			builder.CloseElement();
			builder.CloseElement();

			// The iframe shows the PDF from the data URL that PrintAsync built.
			if (_preview is { } preview)
			{
				builder.OpenElement(84, "iframe");
				builder.AddAttribute(85, "class", "pos-pdf-preview");
				builder.AddAttribute(86, "src", preview);
				builder.AddAttribute(87, "title", report.Name);
				builder.CloseElement();
			}
		}
		else if (_groups == null)
		{
			builder.OpenElement(88, "p");
			builder.AddAttribute(89, "class", "pos-muted");
			builder.AddContent(90, T["Henter rapporter …"]);
			builder.CloseElement();
		}
		else
		{
			if (_groups.Count == 0)
			{
				builder.OpenElement(91, "p");
				builder.AddAttribute(92, "class", "pos-muted");
				// The empty-menu text differs only when TagName still has its default value.
				builder.AddContent(93, TagName == "PrintButtonReportTag"
					? T["Sapera har ingen rapporter på udskriftsknappen."]
					: T["Sapera har ingen rapporter til udskrift her."]);
				builder.CloseElement();
			}

			builder.OpenElement(94, "div");
			builder.AddAttribute(95, "class", "pos-print-groups");
			foreach (var group in _groups)
			{
				builder.OpenElement(96, "div");
				builder.AddAttribute(97, "class", "pos-print-group");
				builder.OpenElement(98, "h4");
				builder.AddContent(99, group.Name);
				builder.CloseElement();
				foreach (var item in group.Reports)
				{
					builder.OpenElement(100, "button");
					builder.AddAttribute(101, "class", "pos-print-report");
					builder.AddAttribute(102, "title", item.Tooltip);
					builder.AddAttribute(103, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Choose(item)));
					builder.OpenComponent<Icon>(104);
					builder.AddComponentParameter(105, "Name", "file");
					builder.CloseComponent();
					builder.AddContent(106, item.Name);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(107, "\r\n\t\t\t");

			builder.OpenElement(108, "div");
			builder.AddAttribute(109, "class", "pos-actions");
			builder.OpenElement(110, "button");
			builder.AddAttribute(111, "class", "pos-primary");
			builder.AddAttribute(112, "data-hotkey", "Escape");
			builder.AddAttribute(113, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
			builder.AddContent(114, T["Luk"]);
			builder.CloseElement();
			builder.CloseElement();
		}

		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// Runs once per dialog instance, so reopening is the only way to reload the menu.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		// Menuen hentes fra Sapera én gang ved åbning.
		try
		{
			_groups = await Reports.PrintMenuAsync(TagName);
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_groups = [];
			// An OfflineException gets a fixed unreachable-server text; any other error shows the
			// text that Errors.Report returns.
			_error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
		}
	}

	void Choose(MenuReport report)
	{
		_report = report;
		_preview = null;
		_message = null;
		// Defaults are computed from today's local date and the register's organizational unit,
		// and they overwrite anything typed for an earlier report.
		_values = ReportDefaults.Texts(report, Time.GetLocalNow().Date, Access.OrganizationalUnitId);
	}

	/// <summary>
	/// Returns null for a parameter that has no entry yet.
	/// </summary>
	string? Text(ReportParameterInfo parameter)
		=> _values.GetValueOrDefault(parameter.Name);

	void SetFlag(ReportParameterInfo parameter, bool on) => _values[parameter.Name] = on ? "true" : "false";

	async Task PrintAsync(bool withDialog)
	{
		// PrintAsync is called only from buttons in the report view, which exists only while
		// _report is set.
		var report = _report!;
		// A parameter counts as missing when it is not in Context, is required, is not Boolean and
		// its text is null, empty or whitespace. Booleans are skipped because an unchecked box is
		// a valid false.
		var missing = report.Parameters
			.Where(it => Context?.ContainsKey(it.Name) != true && it.IsRequired && it.Kind != ReportParameterKind.Boolean && string.IsNullOrWhiteSpace(Text(it)))
			.Select(it => it.Prompt)
			.ToList();
		// With two blank required prompts A and B, the error reads with "A, B" and nothing is
		// rendered; _busy is never set on this path.
		if (missing.Count > 0)
		{ _error = T.Format("Udfyld: {0}", string.Join(", ", missing)); return; }

		_busy = true;
		_error = null;
		try
		{
            // Argument conversion is left to ReportDefaults; Context names are then dropped and
            // re-added from Context. For example, Context {"Id": 7} always yields an Integer
            // argument Id with value 7, whatever the form holds.
            var arguments = ReportDefaults.Arguments(report, _values)
                .Where(it => Context?.ContainsKey(it.Name) != true)
                .Concat((Context ?? new Dictionary<string, int>()).Select(it => new ReportArgument(it.Key, ReportParameterKind.Integer, it.Value)))
                .ToList();
			var document = await Reports.RenderAsync(report.Id, report.Name, arguments);

			if (PrintRouter.CanPrint)
			{
				var outcome = await PrintRouter.PrintAsync(document, withDialog);
				// A non-null outcome from the router replaces the default sent-to-printer message.
				_message = outcome ?? T.Format("{0} er sendt til printeren.", report.Name);
			}
			else
			{
				// Uden printer vises PDF'en som forhåndsvisning.
				_preview = "data:application/pdf;base64," + Convert.ToBase64String(document.Pdf);
			}
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			_error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
		}
		finally
		{
			// Reset in finally so the buttons come back after a failure as well as after success.
			_busy = false;
		}
	}
}
