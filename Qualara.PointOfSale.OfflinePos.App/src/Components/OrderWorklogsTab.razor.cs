/*
 * Shows the worklog lines of one sales order and lets the user edit, split or delete them. It
 * draws them either as a list of line views, or as a data grid with the selected line opened below
 * it. OnParametersSetAsync loads the lines through the injected SalesOrderWorklogs service when
 * SalesOrderId changes. Each action handler runs its service calls inside RunAsync and reloads the
 * whole list on success. The fields _editing, _splitting and _confirmDelete each name at most one
 * line in that mode, and RowView reads them on every render to pick the edit form, the split form
 * or the plain view.
 */
using ExhaustiveMatching;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The tree is built by hand in BuildRenderTree, so every element carries a fixed sequence number.
/// Blazor's diff matches elements by these numbers, so each call site must keep its own constant
/// number when elements are added or moved.
/// </summary>
public class OrderWorklogsTab : ComponentBase
	{
		/// <summary>
		/// Empty until OnInitialized fills it, because the captions come from the injected T, which
		/// is not yet set when field initializers run.
		/// </summary>
		IReadOnlyList<GridColumn<OrderWorklog>> _columns = Array.Empty<GridColumn<OrderWorklog>>();

		[Inject] SalesOrderWorklogs Worklogs { get; set; } = default!;

		[Inject] UiErrors Errors { get; set; } = default!;

		[Inject] Texts T { get; set; } = default!;

		/// <summary>
		/// Passing a new value makes OnParametersSetAsync reload; passing the same value again
		/// reloads nothing.
		/// </summary>
		[Parameter, EditorRequired] public int SalesOrderId { get; set; }

		// A discarded order's worklog is read-only: nothing to edit, delete or split.
		[Parameter] public bool IsDiscarded { get; set; }

		// The worklog page files its worklogs as a table, with one expanded to edit below it.
		[Parameter] public bool AsTable { get; set; }

		protected override void OnInitialized() {
			// The hours column shows minutes as decimal hours in Danish form: 90 minutes is 1.5
			// hours, written "1,5". 60 minutes gives "1", because the format drops zero decimals.
			_columns = new[] {
				new GridColumn<OrderWorklog>
				{
					// The date is shown in local time and Danish day-month-year order, as RowView
					// shows it, so grid and line view agree.
					Key = nameof(OrderWorklog.Date), Caption = T["Dato"], Filter = GridFilterKind.DateRange,
					Text = it => it.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish),
					Date = it => it.Date,
				},
				new GridColumn<OrderWorklog>
				{
					Key = nameof(OrderWorklog.User), Caption = T["Medarbejder"], Filter = GridFilterKind.Options,
					Text = it => it.User,
				},
				new GridColumn<OrderWorklog>
				{
					Key = nameof(OrderWorklog.Minutes), Caption = T["Timer"], Filter = GridFilterKind.NumberRange,
					Text = it => (it.Minutes / 60m).ToString("0.##", Danish),
					Number = it => it.Minutes / 60m,
					Sum = true,
				},
				new GridColumn<OrderWorklog>
				{
					Key = nameof(OrderWorklog.HourProduct), Caption = T["Timeprodukt"], Filter = GridFilterKind.Options,
					Text = it => it.HourProduct ?? "",
				},
				new GridColumn<OrderWorklog> { Key = nameof(OrderWorklog.Description), Caption = T["Beskrivelse"], Text = it => it.Description ?? "" },
				new GridColumn<OrderWorklog>
				{
					Key = nameof(OrderWorklog.IsBooked), Caption = T["Bogført"], Filter = GridFilterKind.YesNo,
					Text = it => it.IsBooked ? T["Ja"] : T["Nej"],
					Flag = it => it.IsBooked,
				},
			};
		}

		/// <summary>
		/// Null while loading, and an empty list after a failed load, so rendering can tell the
		/// loading note from the empty note.
		/// </summary>
		IReadOnlyList<OrderWorklog>? _items;
		/// <summary>
		/// The order id the items were last loaded for; OnParametersSetAsync compares it with
		/// SalesOrderId to skip reloads.
		/// </summary>
		int? _loadedFor;

		/// <summary>
		/// Input of the one line open for editing, matched to its line by Id in RowView; null when
		/// no line is being edited.
		/// </summary>
		WorklogEdit? _editing;
		/// <summary>
		/// Input of the one line open for splitting, matched the same way; null when no split is
		/// open.
		/// </summary>
		WorklogSplit? _splitting;
		/// <summary>
		/// Hour products of the line's user, fetched when edit or split opens; RowView draws the
		/// product select only when this has options.
		/// </summary>
		MyDayHourProducts? _hourProducts;
		/// <summary>
		/// Id of the line whose delete is waiting for the second, confirming click.
		/// </summary>
		int? _confirmDelete;
		/// <summary>
		/// Id of the grid row clicked last in table mode; that line's RowView is drawn under the
		/// grid.
		/// </summary>
		int? _selectedKey;
		/// <summary>
		/// True while RunAsync runs; the save, split, edit and delete buttons render disabled
		/// meanwhile.
		/// </summary>
		bool _busy;
		/// <summary>
		/// Message shown above the lines. RunAsync clears it when an action starts, and the input
		/// checks set it without calling the service.
		/// </summary>
		string? _error;

		/// <summary>
		/// Danish culture uses a comma for decimals, so hours are both parsed and shown as "1,5".
		/// </summary>
		static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

		/// <summary>
		/// Draws the error first, then either the loading note or the total, the lines and the
		/// empty note. The total and the empty note exclude each other, since both test
		/// _items.Count.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder) {
			builder.OpenElement(0, "div");
			builder.AddAttribute(1, "class", "order-worklogs");

			if (_error is not null) {
				builder.OpenElement(2, "p");
				builder.AddAttribute(3, "class", "pos-error");
				builder.AddContent(4, _error);
				builder.CloseElement();
			}

			if (_items is null) {
				builder.OpenElement(5, "p");
				builder.AddAttribute(6, "class", "pos-muted");
				builder.AddContent(7, T["Henter arbejdslog …"]);
				builder.CloseElement();
			} else {
				if (_items.Count > 0) {
					builder.OpenElement(8, "p");
					builder.AddAttribute(9, "class", "pos-muted order-worklogs-total");
					// Both sums add the minutes of all lines before formatting: lines of 90 and 45
					// minutes give "2:15".
					builder.AddContent(10, T.Format("I alt {0} timer, heraf {1} bogført",
						Hours(_items.Sum(it => it.Minutes)), Hours(_items.Sum(it => it.BookedMinutes))));
					builder.CloseElement();
				}

				// Table mode shows only the selected line in full, below the grid; list mode shows
				// every line in full.
				if (AsTable) {
					builder.OpenElement(11, "div");
					builder.AddAttribute(12, "class", "order-worklog-table");
					builder.OpenComponent<DataGrid<OrderWorklog>>(13);
					builder.AddComponentParameter(14, "Name", "SaleOrderWorklogList");
					builder.AddComponentParameter(15, "Columns", _columns);
					builder.AddComponentParameter(16, "Rows", _items);
					builder.AddComponentParameter(17, "SavesToSapera", false);
					// The selected row gets the extra grid-row-marked class, so the clicked row
					// stays highlighted while its RowView is open.
					builder.AddComponentParameter(18, "RowClass", (Func<OrderWorklog, string>)(it =>
						it.Id == _selectedKey ? "grid-row-marked order-worklog-row" : "order-worklog-row"));
					// A row click only records the id. The component re-renders after the callback
					// and then draws that line below the grid.
					builder.AddComponentParameter(19, "OnRowClick",
						EventCallback.Factory.Create<OrderWorklog>(this, (OrderWorklog it) => { _selectedKey = it.Id; }));
					builder.CloseComponent();
					builder.CloseElement();

					// When the selected id is no longer among the reloaded items, as after
					// deleting that line, nothing is drawn below the grid.
					if (_items.FirstOrDefault(it => it.Id == _selectedKey) is { } selected) {
						builder.AddContent(20, RowView(selected));
					}
				} else {
					// Every line uses the same sequence number. Without keys, the diff pairs old
					// and new lines by their position in the list.
					foreach (OrderWorklog item in _items) {
						builder.AddContent(21, RowView(item));
					}
				}

				if (_items.Count == 0) {
					builder.OpenElement(22, "p");
					builder.AddAttribute(23, "class", "pos-muted");
					builder.AddContent(24, T["Ingen tid registreret på ordren endnu."]);
					builder.CloseElement();
				}
			}

			builder.CloseElement();
		}

		/// <summary>
		/// One worklog line: shown, or open to edit or to split.
		/// </summary>
		RenderFragment RowView(OrderWorklog item) => builder => {
			// The class string keeps a trailing space when the line is not locked; browsers ignore
			// it.
			builder.OpenElement(26, "div");
			builder.AddAttribute(27, "class", "order-worklog " + (item.IsLocked ? "order-worklog-locked" : ""));

			// Copying the fields into locals ties each input's callbacks to the object this render
			// saw, even if the field is later replaced.
			WorklogEdit? edit = _editing;
			WorklogSplit? split = _splitting;

			// The edit form is tested before the split form, so if both name this line, the edit
			// form is shown.
			if (edit is not null && edit.Id == item.Id) {
				builder.OpenElement(28, "div");
				builder.AddAttribute(29, "class", "order-worklog-edit");

				builder.OpenElement(30, "input");
				builder.AddAttribute(31, "class", "pos-field order-worklog-date");
				builder.AddAttribute(32, "type", "date");
				// Date and time values use invariant formats, yyyy-MM-dd and HH:mm:ss, matching
				// HTML date and time inputs regardless of the Danish display culture.
				builder.AddAttribute(33, "value", BindConverter.FormatValue(edit.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture));
				builder.AddAttribute(34, "onchange", EventCallback.Factory.CreateBinder(this,
					(DateTime value) => { edit.Date = value; }, edit.Date, "yyyy-MM-dd", CultureInfo.InvariantCulture));
				// Marks value as the attribute this onchange binding updates, as @bind does, so
				// re-rendering keeps input and model in step.
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(35, "\n");

				builder.OpenElement(36, "input");
				builder.AddAttribute(37, "class", "pos-field order-worklog-from");
				builder.AddAttribute(38, "type", "time");
				builder.AddAttribute(39, "value", BindConverter.FormatValue(edit.From, "HH:mm:ss", CultureInfo.InvariantCulture));
				// Changing either end recomputes the hours text from the interval. An hours value
				// typed by hand stays until From or To changes again.
				builder.AddAttribute(40, "onchange", EventCallback.Factory.CreateBinder(this,
					(TimeOnly? value) => { edit.From = value; edit.FromChanged(); }, edit.From, "HH:mm:ss", CultureInfo.InvariantCulture));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(41, "\n");
				builder.AddMarkupContent(42, "<span>–</span>\n");

				builder.OpenElement(43, "input");
				builder.AddAttribute(44, "class", "pos-field order-worklog-to");
				builder.AddAttribute(45, "type", "time");
				builder.AddAttribute(46, "value", BindConverter.FormatValue(edit.To, "HH:mm:ss", CultureInfo.InvariantCulture));
				builder.AddAttribute(47, "onchange", EventCallback.Factory.CreateBinder(this,
					(TimeOnly? value) => { edit.To = value; edit.ToChanged(); }, edit.To, "HH:mm:ss", CultureInfo.InvariantCulture));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(48, "\n");

				builder.OpenElement(49, "input");
				builder.AddAttribute(50, "class", "pos-field order-worklog-hours");
				builder.AddAttribute(51, "type", "text");
				builder.AddAttribute(52, "inputmode", "decimal");
				builder.AddAttribute(53, "placeholder", T["Timer"]);
				// Hours are free text so that both "1,5" and "1:30" can be typed; SaveAsync
				// converts the text through Minutes.
				builder.AddAttribute(54, "value", BindConverter.FormatValue(edit.HoursText));
				builder.AddAttribute(55, "onchange", EventCallback.Factory.CreateBinder(this,
					(string value) => { edit.HoursText = value; }, edit.HoursText));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();

				MyDayHourProducts? products = _hourProducts;
				// Without loaded products or with no options, no select is drawn, and the edit
				// keeps the line's HourProductId as it was.
				if (products?.Options is { Count: > 0 }) {
					builder.OpenElement(56, "select");
					builder.AddAttribute(57, "class", "pos-field order-worklog-product");
					builder.AddAttribute(58, "value", BindConverter.FormatValue(edit.HourProductId));
					builder.AddAttribute(59, "onchange", EventCallback.Factory.CreateBinder(this,
						(int? value) => { edit.HourProductId = value; }, edit.HourProductId));
					builder.SetUpdatesAttributeName("value");

					foreach (MyDayHourProduct product in products.Options) {
						builder.OpenElement(60, "option");
						builder.AddAttribute(61, "value", product.ProductId);
						builder.AddContent(62, product.Name);
						builder.CloseElement();
					}

					// The line's own product stays choosable even when it is no longer offered.
					if (edit.HourProductId is { } current && products.Options.All(it => it.ProductId != current)) {
						builder.OpenElement(63, "option");
						builder.AddAttribute(64, "value", current);
						// The extra option is labelled with the line's current product name, since
						// the offered list has no entry for it.
						builder.AddContent(65, item.HourProduct);
						builder.CloseElement();
					}

					builder.CloseElement();
				}

				builder.OpenElement(66, "input");
				builder.AddAttribute(67, "class", "pos-field order-worklog-text");
				builder.AddAttribute(68, "data-scan", "field");
				builder.AddAttribute(69, "placeholder", T["Beskrivelse"]);
				builder.AddAttribute(70, "value", BindConverter.FormatValue(edit.Description));
				builder.AddAttribute(71, "onchange", EventCallback.Factory.CreateBinder(this,
					(string? value) => { edit.Description = value; }, edit.Description));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(72, "\n");

				builder.OpenElement(73, "button");
				builder.AddAttribute(74, "class", "pos-secondary");
				// Cancel only drops the edit object. Nothing was sent to the service, so the line
				// shows its stored values again.
				builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _editing = null; }));
				builder.AddContent(76, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(77, "\n");

				builder.OpenElement(78, "button");
				builder.AddAttribute(79, "class", "pos-primary order-worklog-save");
				builder.AddAttribute(80, "disabled", _busy);
				builder.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, SaveAsync));
				builder.AddContent(82, T["Gem"]);
				builder.CloseElement();

				builder.CloseElement();
			} else if (split is not null && split.Id == item.Id) {
				builder.OpenElement(83, "div");
				builder.AddAttribute(84, "class", "order-worklog-edit order-worklog-split-edit");

				builder.OpenElement(85, "span");
				// The heading shows the line's total and the most that may be split off, both in
				// h:mm form.
				builder.AddContent(86, T.Format("Opdel {0} (højst {1})", Hours(item.Minutes), Hours(item.MaxSplitMinutes)));
				builder.CloseElement();
				builder.AddMarkupContent(87, "\n");

				builder.OpenElement(88, "input");
				builder.AddAttribute(89, "class", "pos-field order-worklog-split-hours");
				builder.AddAttribute(90, "type", "text");
				builder.AddAttribute(91, "inputmode", "decimal");
				builder.AddAttribute(92, "placeholder", T["Timer"]);
				builder.AddAttribute(93, "value", BindConverter.FormatValue(split.HoursText));
				builder.AddAttribute(94, "onchange", EventCallback.Factory.CreateBinder(this,
					(string value) => { split.HoursText = value; }, split.HoursText));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();

				MyDayHourProducts? products = _hourProducts;
				if (products?.Options is { Count: > 0 }) {
					builder.OpenElement(95, "select");
					builder.AddAttribute(96, "class", "pos-field order-worklog-split-product");
					builder.AddAttribute(97, "value", BindConverter.FormatValue(split.HourProductId));
					builder.AddAttribute(98, "onchange", EventCallback.Factory.CreateBinder(this,
						(int? value) => { split.HourProductId = value; }, split.HourProductId));
					builder.SetUpdatesAttributeName("value");

					foreach (MyDayHourProduct product in products.Options) {
						builder.OpenElement(99, "option");
						builder.AddAttribute(100, "value", product.ProductId);
						builder.AddContent(101, product.Name);
						builder.CloseElement();
					}

					builder.CloseElement();
				}

				builder.OpenElement(102, "input");
				builder.AddAttribute(103, "class", "pos-field order-worklog-split-text");
				builder.AddAttribute(104, "placeholder", T["Beskrivelse"]);
				builder.AddAttribute(105, "value", BindConverter.FormatValue(split.Description));
				builder.AddAttribute(106, "onchange", EventCallback.Factory.CreateBinder(this,
					(string value) => { split.Description = value; }, split.Description));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(107, "\n");

				builder.OpenElement(108, "button");
				builder.AddAttribute(109, "class", "pos-secondary");
				// Dropping the split object returns the line to its plain view; nothing has been
				// sent.
				builder.AddAttribute(110, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _splitting = null; }));
				builder.AddContent(111, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(112, "\n");

				builder.OpenElement(113, "button");
				builder.AddAttribute(114, "class", "pos-primary order-worklog-split-save");
				builder.AddAttribute(115, "disabled", _busy);
				// The handler passes the item as rendered, so SplitAsync checks the limit against
				// MaxSplitMinutes of that object.
				builder.AddAttribute(116, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SplitAsync(item)));
				builder.AddContent(117, T["Opdel"]);
				builder.CloseElement();

				builder.CloseElement();
			} else {
				builder.OpenElement(118, "span");
				builder.AddAttribute(119, "class", "order-worklog-when");
				// The date in local time is followed by the clock interval, which is empty on
				// lines without both start and end.
				builder.AddContent(120, item.Date.ToLocalTime().ToString("dd-MM-yyyy", Danish));
				builder.AddContent(121, " ");
				builder.AddContent(122, Interval(item));
				builder.CloseElement();
				builder.AddMarkupContent(123, "\n");

				builder.OpenElement(124, "strong");
				builder.AddAttribute(125, "class", "order-worklog-hours-shown");
				builder.AddContent(126, Hours(item.Minutes));
				builder.CloseElement();
				builder.AddMarkupContent(127, "\n");

				builder.OpenElement(128, "span");
				// Lines flagged IsUnderBooked get the pos-danger class on their booked text.
				builder.AddAttribute(129, "class", "order-worklog-booked " + (item.IsUnderBooked ? "pos-danger" : ""));
				builder.AddAttribute(130, "title", T["Bogført på ordren"]);
				builder.AddContent(131, item.IsBooked ? T.Format("bogført {0}", Hours(item.BookedMinutes)) : T["ikke bogført"]);
				builder.CloseElement();
				builder.AddMarkupContent(132, "\n");

				builder.OpenElement(133, "span");
				builder.AddAttribute(134, "class", "order-worklog-user");
				builder.AddContent(135, item.User);
				builder.CloseElement();
				builder.AddMarkupContent(136, "\n");

				builder.OpenElement(137, "span");
				builder.AddAttribute(138, "class", "pos-muted order-worklog-product-shown");
				builder.AddContent(139, item.HourProduct);
				builder.CloseElement();
				builder.AddMarkupContent(140, "\n");

				builder.OpenElement(141, "span");
				builder.AddAttribute(142, "class", "order-worklog-description");
				builder.AddContent(143, item.Description);
				builder.CloseElement();
				builder.AddMarkupContent(144, "\n");

				builder.OpenElement(145, "span");
				builder.AddAttribute(146, "class", "order-worklog-actions");

				if (item.IsLocked) {
					builder.OpenElement(147, "span");
					builder.AddAttribute(148, "class", "pos-muted");
					builder.AddAttribute(149, "title", T["Dagen er godkendt: tidsregistreringen kan ikke ændres"]);
					builder.OpenComponent<Icon>(150);
					builder.AddComponentParameter(151, "Name", "pin");
					builder.AddComponentParameter(152, "Size", 14);
					builder.CloseComponent();
					builder.CloseElement();
				}

				// On a discarded order, split, edit and delete are hidden whatever the line's
				// CanSplit, CanEdit and CanDelete say.
				if (!IsDiscarded && item.CanSplit) {
					builder.OpenElement(153, "button");
					builder.AddAttribute(154, "class", "pos-link order-worklog-split");
					builder.AddAttribute(155, "disabled", _busy);
					// Opening a split also closes any open edit; see StartSplitAsync.
					builder.AddAttribute(156, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartSplitAsync(item)));
					builder.AddContent(157, T["Opdel"]);
					builder.CloseElement();
				}

				if (!IsDiscarded && item.CanEdit) {
					builder.OpenElement(158, "button");
					builder.AddAttribute(159, "class", "pos-icon-button order-worklog-edit-button");
					builder.AddAttribute(160, "title", T["Ret"]);
					builder.AddAttribute(161, "disabled", _busy);
					builder.AddAttribute(162, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => EditAsync(item)));
					builder.OpenComponent<Icon>(163);
					builder.AddComponentParameter(164, "Name", "edit");
					builder.AddComponentParameter(165, "Size", 16);
					builder.CloseComponent();
					builder.CloseElement();
				}

				if (!IsDiscarded && item.CanDelete) {
					// Delete takes two clicks: the x button only sets _confirmDelete, and the line
					// then shows the confirming button and a cancel in its place.
					if (_confirmDelete == item.Id) {
						builder.OpenElement(166, "button");
						builder.AddAttribute(167, "class", "pos-danger order-worklog-delete-yes");
						builder.AddAttribute(168, "disabled", _busy);
						builder.AddAttribute(169, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => DeleteAsync(item)));
						builder.AddContent(170, T["Ja, slet"]);
						builder.CloseElement();
						builder.AddMarkupContent(171, "\n");

						builder.OpenElement(172, "button");
						builder.AddAttribute(173, "class", "pos-secondary");
						builder.AddAttribute(174, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = null; }));
						builder.AddContent(175, T["Annullér"]);
						builder.CloseElement();
					} else {
						builder.OpenElement(176, "button");
						builder.AddAttribute(177, "class", "pos-icon-button order-worklog-delete");
						builder.AddAttribute(178, "title", T["Slet"]);
						builder.AddAttribute(179, "disabled", _busy);
						builder.AddAttribute(180, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirmDelete = item.Id; }));
						builder.OpenComponent<Icon>(181);
						builder.AddComponentParameter(182, "Name", "x");
						builder.AddComponentParameter(183, "Size", 16);
						builder.CloseComponent();
						builder.CloseElement();
					}
				}

				builder.CloseElement();
			}

			builder.CloseElement();
		};

		protected override async Task OnParametersSetAsync() {
			// Reload only when the order itself changes, not on a user's every uI event.
			if (_loadedFor == SalesOrderId) return;
			// The id is recorded before loading, so a failed load is not tried again until
			// SalesOrderId changes.
			_loadedFor = SalesOrderId;

			// Clearing state before the await lets ComponentBase's render at the first yield show
			// the loading note, not the previous order's lines or forms.
			_items = null;
			_editing = null;
			_confirmDelete = null;
			_error = null;
			await RunAsync(async () => _items = await Worklogs.ListAsync(SalesOrderId));
			// After an error _items is still null. The empty list replaces the loading note, so
			// the error and the empty note show instead.
			_items ??= Array.Empty<OrderWorklog>();
		}

		/// <summary>
		/// Products for the line's own user are fetched before the edit object exists, so the
		/// select is ready on the form's first render. If the fetch fails, no edit opens.
		/// </summary>
		async Task EditAsync(OrderWorklog item) {
			await RunAsync(async () => {
				_hourProducts = await Worklogs.HourProductsAsync(item.UserId);
				_editing = new WorklogEdit(item);
			});
		}

		async Task SaveAsync() {
			WorklogEdit? edit = _editing;
			if (edit is null) return;

			// Minutes come from the hours text, not from the interval; the interval only rewrote
			// that text when From or To changed.
			int? minutes = edit.Minutes();
			// Catches text that did not parse (null) as well as zero or negative amounts; the form
			// stays open with the message.
			if (minutes is not > 0) {
				_error = T["Skriv tiden: fra og til, eller antal timer."];
				return;
			}

			await RunAsync(async () => {
				(int? from, int? to) = edit.Span();
				// An incomplete or reversed interval is sent as two nulls next to the minutes. The
				// date goes as midnight of the chosen day, and DateTimeOffset gives a DateTime of
				// unspecified kind the local offset.
				await Worklogs.UpdateAsync(edit.Id, new DateTimeOffset(edit.Date.Date), from, to,
					minutes.Value, edit.Description, edit.HourProductId);
				// The form closes and the list reloads only after the update returned. On an
				// exception, RunAsync leaves the form open with the reported message.
				_editing = null;
				_items = await Worklogs.ListAsync(SalesOrderId);
			});
		}

		/// <summary>
		/// Show an interval as hours and minutes: 450 minutes is 7:30.
		/// </summary>
		static string Hours(int minutes) => $"{minutes / 60}:{minutes % 60:00}";

		/// <summary>
		/// The clock interval of a line, or nothing on an old hours-only one.
		/// </summary>
		static string Interval(OrderWorklog item) =>
			item.StartMinutes is { } start && item.EndMinutes is { } end
				? $"{start / 60:00}:{start % 60:00}–{end / 60:00}:{end % 60:00}"
				: "";

		/// <summary>
		/// Open a line for splitting, with its timeprodukt open to change per part.
		/// </summary>
		async Task StartSplitAsync(OrderWorklog item) {
			// The open edit closes only after the products loaded, so a failed fetch leaves the
			// screen as it was.
			await RunAsync(async () => {
				// A split part can take another timeprodukt than its parent.
				_hourProducts = await Worklogs.HourProductsAsync(item.UserId);
				_splitting = new WorklogSplit(item);
				_editing = null;
			});
		}

		async Task SplitAsync(OrderWorklog item) {
			WorklogSplit? split = _splitting;
			if (split is null) return;

			// The amount must be above zero and at most MaxSplitMinutes. With a maximum of 120,
			// "2" passes, and "2,5" (150 minutes) is refused without calling the service.
			if (ParseMinutes(split.HoursText) is not { } minutes || minutes <= 0 || minutes > item.MaxSplitMinutes) {
				_error = T.Format("Skriv tiden der skal opdeles: højst {0}.", Hours(item.MaxSplitMinutes));
				return;
			}

			await RunAsync(async () => {
				// The service reports a refused split as a returned message rather than an
				// exception; the split form then stays open with that text.
				string? error = await Worklogs.SplitAsync(item.Id, minutes, split.HourProductId, split.Description);
				if (error is not null) {
					_error = error;
					return;
				}

				_splitting = null;
				_items = await Worklogs.ListAsync(SalesOrderId);
			});
		}

		/// <summary>
		/// A clock reading of hours and minutes, or a decimal number of hours.
		/// </summary>
		static int? ParseMinutes(string text) {
			// Text with one colon and whole numbers on both sides reads as hours and minutes:
			// "1:30" is 90. Minutes above 59 are not refused, so "1:75" gives 135. Any other text
			// is read as Danish decimal hours rounded to whole minutes: "0,33" is 19.8, giving 20.
			text = text.Trim();

			if (text.Split(':') is [string hours, string minutes]
				&& int.TryParse(hours, out int h) && int.TryParse(minutes, out int m)) {
				return h * 60 + m;
			}

			return decimal.TryParse(text, NumberStyles.Number, Danish, out decimal value)
				? (int)Math.Round(value * 60)
				: null;
		}

		/// <summary>
		/// _confirmDelete clears only after the delete returned; on failure, the confirming buttons
		/// remain below the error.
		/// </summary>
		async Task DeleteAsync(OrderWorklog item) {
			await RunAsync(async () => {
				await Worklogs.DeleteAsync(item.Id);
				_confirmDelete = null;
				_items = await Worklogs.ListAsync(SalesOrderId);
			});
		}

		/// <summary>
		/// Every service call passes through here. _busy disables the action buttons while the task
		/// runs, because Blazor renders once when the handler first awaits and again when it ends.
		/// Any exception except OutOfMemoryException becomes the message Errors.Report returns, and
		/// finally enables the buttons again.
		/// </summary>
		async Task RunAsync(Func<Task> action) {
			_busy = true;
			_error = null;
			try {
				await action();
			} catch (Exception exception) when (exception is not OutOfMemoryException) {
				_error = this.Errors.Report(exception);
			} finally {
				_busy = false;
			}
		}

		/// <summary>
		/// Class <c>WorklogSplit</c> holds the part to split off one worklog line, with its own timeprodukt.
		/// </summary>
		sealed class WorklogSplit {
			/// <summary>
			/// A split starts with empty hours and the parent's product and description, so the
			/// user only has to type the amount.
			/// </summary>
			public WorklogSplit(OrderWorklog item) {
				this.Id = item.Id;
				this.HoursText = "";
				this.HourProductId = item.HourProductId;
				this.Description = item.Description;
			}

			public int Id { get; }

			public string HoursText { get; set; }

			public int? HourProductId { get; set; }

			public string Description { get; set; }
		}

		/// <summary>
		/// Class <c>WorklogEdit</c> is handling the editing of registrated time.
		/// </summary>
		sealed class WorklogEdit {
			public WorklogEdit(OrderWorklog item) {
				this.Id = item.Id;

				// Takes the clock date in the value's own offset through DateTime, without the
				// ToLocalTime that the line view uses.
				this.Date = item.Date.DateTime;

				// Minutes from midnight become clock times: 495 is 08:15. A value of 1440 or more
				// makes TimeOnly.FromTimeSpan throw, which RunAsync in EditAsync reports. Lines
				// without a stored start or end leave that input empty.
				this.From = item.StartMinutes.HasValue ? TimeOnly.FromTimeSpan(TimeSpan.FromMinutes(item.StartMinutes.Value)) : null;
				this.To = item.EndMinutes.HasValue ? TimeOnly.FromTimeSpan(TimeSpan.FromMinutes(item.EndMinutes.Value)) : null;

				// The hours text starts from the stored minutes: 135 minutes gives "2,25".
				this.HoursText = ((decimal)item.Minutes / 60).ToString("0.##", Danish);
				this.Description = item.Description;
				this.HourProductId = item.HourProductId;
			}

			public int Id { get; }

			/// <summary>
			/// The day the time was worked on; it is saved as that day.
			/// </summary>
			public DateTime Date { get; set; }

			/// <summary>
			/// The interval of the worked time, if it was kept with the day. Typing one of them
			/// sets the amount of time.
			/// </summary>
			public TimeOnly? From { get; set; }

			public TimeOnly? To { get; set; }

			/// <summary>
			/// Show the entered interval as the amount of hours, so the two always agree.
			/// </summary>
			public void FromChanged() => FollowSpan();

			public void ToChanged() => FollowSpan();

			public string HoursText { get; set; }

			public string? Description { get; set; }

			public int? HourProductId { get; set; }

			/// <summary>
			/// The interval as minutes of a day, or nothing when one end is missing or the end is not after the start.
			/// </summary>
			public (int? From, int? To) Span() =>
				From is { } start && To is { } end && end > start
					? ((int)start.ToTimeSpan().TotalMinutes, (int)end.ToTimeSpan().TotalMinutes)
					: (null, null);

			/// <summary>
			/// Reads HoursText the same way as ParseMinutes: "7:30" and "7,5" are both 450, and
			/// text that parses as neither gives null.
			/// </summary>
			public int? Minutes() {
				string value = HoursText.Trim();

				if (value.Split(':') is [string hours, string minutes]
					&& int.TryParse(hours, out int h) && int.TryParse(minutes, out int m)) {
					return h * 60 + m;
				}

				return decimal.TryParse(value, NumberStyles.Number, Danish, out decimal number)
					? (int)Math.Round(number * 60)
					: null;
			}

			void FollowSpan() {
				// Only a complete interval whose end is after its start rewrites the hours. From
				// 08:00 to 09:30 gives 90 minutes, written "1,5"; otherwise the typed hours stay.
				if (Span() is (int start, int end)) {
					HoursText = HoursOf(end - start);
				}
			}

			/// <summary>
			/// Same Danish "0.##" form as the constructor uses, so 45 minutes is "0,75".
			/// </summary>
			static string HoursOf(int minutes) => (minutes / 60m).ToString("0.##", Danish);
		}
	}
