/*
 * Renders the whole calendar page from the component's fields on each render: a header with view
 * tabs, period navigation, filters and actions, an optional filter panel, offline, error and move
 * banners, a main area, a detail card for the opened item, and two optional dialogs. The main area
 * holds the unscheduled list and the day, week, month or time-grid view. Each control calls back
 * into handlers such as SwitchAsync, StepAsync, MoveAsync, ChangeStateAsync and CreateAsync. Those
 * handlers change fields like _view, _mode, _filter, _period, _open, _task, _log and _create,
 * which the next render reads back to choose what to show. Actions that need the server are
 * disabled or hidden whenever Access.IsOnline is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Mobile.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.CompilerServices;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// The calendar as a page of its own: see the day, the week or the month, filter the tasks,
/// and plan, move or create them.
/// </summary>
public partial class CalendarPage : ComponentBase, IAsyncDisposable
{
	/// <summary>
	/// Blazor calls this on every render and diffs the result against the previous tree. The
	/// integer passed first to each builder call is a sequence number that identifies a fixed
	/// position in this method. Keep them literal and unique per position: reusing or computing
	/// them lets the diff match unrelated nodes. Callbacks created through EventCallback.Factory
	/// with this as receiver make the component re-render after the handler finishes. That is why
	/// delegates that only assign a field, such as the filter toggle, still update the screen.
	/// </summary>
	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page cal-page");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-page-head cal-head");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Kalender"]);
		builder.CloseElement();
		builder.AddMarkupContent(6, "\n\t\t");
		builder.OpenElement(7, "div");
		builder.AddAttribute(8, "class", "cal-tabs");
		builder.OpenElement(9, "button");
		// Each view tab gets the cal-tab-on class only when _view matches it, so exactly one of
		// the three top tabs is highlighted at a time.
		builder.AddAttribute(10, "class", _view == CalendarPage.CalendarView.Day ? "cal-tab-on" : "");
		// The lambda passes a fixed CalendarView to SwitchAsync, so one handler serves all three
		// tabs. The cast to Func<Task> picks the asynchronous overload, so the re-render waits for
		// the switch to complete.
		builder.AddAttribute<MouseEventArgs>(11, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => SwitchAsync(CalendarPage.CalendarView.Day))));
		builder.AddContent(12, T["Dag"]);
		builder.CloseElement();
		builder.AddMarkupContent(13, "\n\t\t\t");
		builder.OpenElement(14, "button");
		builder.AddAttribute(15, "class", _view == CalendarPage.CalendarView.Week ? "cal-tab-on" : "");
		builder.AddAttribute<MouseEventArgs>(16, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => SwitchAsync(CalendarPage.CalendarView.Week))));
		builder.AddContent(17, T["Uge"]);
		builder.CloseElement();
		builder.AddMarkupContent(18, "\n\t\t\t");
		builder.OpenElement(19, "button");
		builder.AddAttribute(20, "class", _view == CalendarPage.CalendarView.Calendar ? "cal-tab-on" : "");
		builder.AddAttribute<MouseEventArgs>(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => SwitchAsync(CalendarPage.CalendarView.Calendar))));
		builder.AddContent(22, T["Kalender"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(23, "\n\t\t");
		builder.OpenElement(24, "div");
		builder.AddAttribute(25, "class", "cal-nav");
		builder.OpenElement(26, "button");
		builder.AddAttribute(27, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(28, "title", T["Forrige"]);
		// The previous and next buttons share StepAsync and differ only in the sign of the step,
		// -1 for back and 1 for forward.
		builder.AddAttribute<MouseEventArgs>(29, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => StepAsync(-1))));
		builder.OpenComponent<Shared.Components.Icon>(30);
		builder.AddComponentParameter(31, "Name", (object)"chevron-left");
		builder.AddComponentParameter(32, "Size", (object)RuntimeHelpers.TypeCheck<int>(20));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(33, "\n\t\t\t");
		builder.OpenElement(34, "button");
		builder.AddAttribute(35, "class", "pos-secondary");
		builder.AddAttribute<MouseEventArgs>(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(TodayAsync)));
		builder.AddContent(37, T["I dag"]);
		builder.CloseElement();
		builder.AddMarkupContent(38, "\n\t\t\t");
		builder.OpenElement(39, "button");
		builder.AddAttribute(40, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(41, "title", T["Næste"]);
		builder.AddAttribute<MouseEventArgs>(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => StepAsync(1))));
		builder.OpenComponent<Shared.Components.Icon>(43);
		builder.AddComponentParameter(44, "Name", (object)"chevron-right");
		builder.AddComponentParameter(45, "Size", (object)RuntimeHelpers.TypeCheck<int>(20));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(46, "\n\t\t\t");
		builder.OpenElement(47, "span");
		builder.AddAttribute(48, "class", "cal-period");
		// PeriodText is read on every render, so the label follows whatever period the last step,
		// today jump or view switch selected.
		builder.AddContent(49, PeriodText);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(50, "\n\t\t");
		builder.OpenElement(51, "div");
		builder.AddAttribute(52, "class", "cal-options");
		// The options row depends on the view. Day view adds an interval select, Calendar view
		// adds the smaller day, week and month mode tabs, and Week view adds nothing here; the
		// shared filter controls below follow in every view.
		switch (_view)
		{
		case CalendarPage.CalendarView.Day:
		{
			int[] slots = Slots;
			builder.OpenElement(53, "select");
			builder.AddAttribute(54, "class", "pos-field cal-select");
			builder.AddAttribute(55, "title", T["Interval"]);
			// Setting value to _slot keeps the select showing the current interval after
			// re-renders, even though the options are rebuilt from Slots each time.
			builder.AddAttribute(56, "value", (object)_slot);
			builder.AddAttribute<ChangeEventArgs>(57, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Action<ChangeEventArgs>(SlotChangedAsync)));
			for (int index = 0; index < slots.Length; index++)
			{
				int slot = slots[index];
				builder.OpenElement(58, "option");
				builder.AddAttribute(59, "value", (object)slot);
				// Each option's value is the raw slot number, while SlotText supplies the readable
				// label. SlotChangedAsync therefore receives the number back in the change event.
				builder.AddContent(60, SlotText(slot));
				builder.CloseElement();
			}
			builder.CloseElement();
			break;
		}
		case CalendarPage.CalendarView.Calendar:
			builder.OpenElement(61, "div");
			builder.AddAttribute(62, "class", "cal-tabs cal-tabs-small");
			builder.OpenElement(63, "button");
			builder.AddAttribute(64, "class", _mode == CalendarPage.CalendarMode.Day ? "cal-tab-on" : "");
			builder.AddAttribute<MouseEventArgs>(65, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ModeAsync(CalendarPage.CalendarMode.Day))));
			builder.AddContent(66, T["Dag"]);
			builder.CloseElement();
			builder.AddMarkupContent(67, "\n\t\t\t\t\t\t");
			builder.OpenElement(68, "button");
			builder.AddAttribute(69, "class", _mode == CalendarPage.CalendarMode.Week ? "cal-tab-on" : "");
			builder.AddAttribute<MouseEventArgs>(70, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ModeAsync(CalendarPage.CalendarMode.Week))));
			builder.AddContent(71, T["Uge"]);
			builder.CloseElement();
			builder.AddMarkupContent(72, "\n\t\t\t\t\t\t");
			builder.OpenElement(73, "button");
			builder.AddAttribute(74, "class", _mode == CalendarPage.CalendarMode.Month ? "cal-tab-on" : "");
			builder.AddAttribute<MouseEventArgs>(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ModeAsync(CalendarPage.CalendarMode.Month))));
			builder.AddContent(76, T["Måned"]);
			builder.CloseElement();
			builder.CloseElement();
			break;
		}
		builder.OpenElement(77, "select");
		builder.AddAttribute(78, "class", "pos-field cal-select cal-whose");
		builder.AddAttribute(79, "title", T["Vis opgaver for"]);
		// WhoseChoice decides which option the select shows. It must match the value of one
		// rendered option: "all", "me", "several" or a person's user id.
		builder.AddAttribute(80, "value", WhoseChoice);
		builder.AddAttribute<ChangeEventArgs>(81, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Action<ChangeEventArgs>(WhoseChanged)));
		builder.OpenElement(82, "option");
		builder.AddAttribute(83, "value", "all");
		builder.AddContent(84, T["Alle"]);
		builder.CloseElement();
		builder.AddMarkupContent(85, "\n\t\t\t\t");
		builder.OpenElement(86, "option");
		builder.AddAttribute(87, "value", "me");
		builder.AddContent(88, T["Mine opgaver"]);
		builder.CloseElement();
		// The disabled "several" option exists only when WhoseChoice is "several", which occurs
		// when more users are picked than the select can express. It shows the count of
		// _filter.UserIds, for example "3 valgt" for three chosen users, and being disabled it
		// cannot be chosen by hand.
		if (WhoseChoice == "several")
		{
			builder.OpenElement(89, "option");
			builder.AddAttribute(90, "value", "several");
			builder.AddAttribute(91, "disabled");
			builder.AddContent(92, T.Format("{0} valgt", (object)_filter.UserIds.Count));
			builder.CloseElement();
		}
		foreach (CalendarPerson person in _people)
		{
			builder.OpenElement(93, "option");
			builder.AddAttribute(94, "value", (object)person.UserId);
			builder.AddContent(95, person.Name);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(96, "\n\t\t\t");
		builder.OpenElement(97, "label");
		builder.AddAttribute(98, "class", "cal-check");
		builder.OpenElement(99, "input");
		builder.AddAttribute(100, "type", "checkbox");
		builder.AddAttribute(101, "class", "cal-unassigned");
		// The checkbox reflects _filter.ShowUnassigned, and UnassignedChanged receives the new
		// checked state through the change event.
		builder.AddAttribute(102, "checked", _filter.ShowUnassigned);
		builder.AddAttribute<ChangeEventArgs>(103, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Action<ChangeEventArgs>(UnassignedChanged)));
		builder.CloseElement();
		builder.AddContent(104, " ");
		builder.AddContent(105, T["Ikke tildelt"]);
		builder.CloseElement();
		// The weekend toggle appears only where whole weeks are laid out: the Week view, or the
		// Calendar view in week mode. Day and month layouts do not offer it.
		if (_view == CalendarPage.CalendarView.Week || (_view == CalendarPage.CalendarView.Calendar && _mode == CalendarPage.CalendarMode.Week))
		{
			builder.OpenElement(106, "label");
			builder.AddAttribute(107, "class", "cal-check");
			builder.OpenElement(108, "input");
			builder.AddAttribute(109, "type", "checkbox");
			builder.AddAttribute(110, "class", "cal-weekend");
			builder.AddAttribute(111, "checked", _filter.Weekend);
			builder.AddAttribute<ChangeEventArgs>(DayHourHeight, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Action<ChangeEventArgs>(WeekendChangedAsync)));
			builder.CloseElement();
			builder.AddContent(113, " ");
			builder.AddContent(114, T["Weekend"]);
			builder.CloseElement();
		}
		builder.OpenElement(115, "button");
		// The filter button is highlighted while the panel is open or while any filter is active,
		// so active filters stay visible after the panel is closed.
		builder.AddAttribute(116, "class", "pos-secondary " + (_showFilters || FilterCount > 0 ? "cal-on" : ""));
		builder.AddAttribute<MouseEventArgs>(117, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
		{
			_showFilters = !_showFilters;
		}));
		builder.OpenComponent<Shared.Components.Icon>(118);
		builder.AddComponentParameter(119, "Name", (object)"filter");
		builder.AddComponentParameter(120, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
		builder.CloseComponent();
		// FilterCount is shown in the label only when positive, for example "Filtre (2)" with two
		// filters active, and plain "Filtre" otherwise.
		builder.AddContent(121, (FilterCount > 0) ? T.Format("Filtre ({0})", (object)FilterCount) : T["Filtre"]);
		builder.CloseElement();
		builder.AddMarkupContent(122, "\n\t\t\t");
		builder.OpenElement(123, "button");
		builder.AddAttribute(124, "class", "pos-secondary " + (_showNotScheduled ? "cal-on" : ""));
		builder.AddAttribute<MouseEventArgs>(125, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)ToggleNotScheduledAsync));
		// _notScheduled is null until the unscheduled list has been loaded, so the count falls
		// back to an ellipsis. An empty loaded list shows 0.
		builder.AddContent(126, T.Format("Ikke planlagt ({0})", (object)(_notScheduled?.Count.ToString(CultureInfo.CurrentCulture) ?? "…")));
		builder.CloseElement();
		builder.AddMarkupContent(127, "\n\t\t\t");
		builder.OpenElement(128, "button");
		builder.AddAttribute(129, "class", "pos-secondary pos-icon-button");
		builder.AddAttribute(130, "title", T["Opdatér"]);
		builder.AddAttribute(131, "data-hotkey", "F5");
		// The refresh button is disabled while _busy is set, so a reload cannot start while
		// another operation is running.
		builder.AddAttribute(132, "disabled", _busy);
		builder.AddAttribute<MouseEventArgs>(133, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(LoadAsync)));
		builder.OpenComponent<Shared.Components.Icon>(134);
		builder.AddComponentParameter(135, "Name", (object)"refresh");
		builder.AddComponentParameter(136, "Size", (object)RuntimeHelpers.TypeCheck<int>(20));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(137, "\n\t\t\t");
		builder.OpenElement(138, "button");
		builder.AddAttribute(139, "class", "pos-secondary pos-icon-button cal-feed-button");
		builder.AddAttribute(140, "title", T["Abonnér i din kalender"]);
		builder.AddAttribute<MouseEventArgs>(141, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
		{
			_feedOpen = true;
		}));
		builder.OpenComponent<Shared.Components.Icon>(142);
		builder.AddComponentParameter(143, "Name", (object)"calendar");
		builder.AddComponentParameter(144, "Size", (object)RuntimeHelpers.TypeCheck<int>(20));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(145, "\n\t\t\t");
		builder.OpenElement(146, "button");
		builder.AddAttribute(147, "class", "pos-primary pos-icon-button pos-create");
		builder.AddAttribute(148, "data-hotkey", "Alt+N F1");
		// Creating a task needs a connection. Offline the button is disabled and its tooltip
		// changes to explain why.
		builder.AddAttribute(149, "title", Access.IsOnline ? T["Opret opgave"] : T["Kræver forbindelse"]);
		builder.AddAttribute(150, "disabled", !Access.IsOnline);
		builder.AddAttribute<MouseEventArgs>(151, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<Task>(CreateNowAsync)));
		builder.OpenComponent<Shared.Components.Icon>(152);
		builder.AddComponentParameter(153, "Name", (object)"plus");
		builder.AddComponentParameter(154, "Size", (object)RuntimeHelpers.TypeCheck<int>(26));
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		// The filter panel is rendered only while _showFilters is set. Its chips change _filter
		// through ToggleType, TogglePerson, SetTimeOfDay, OnlyOpenChanged and ResetFilters, and
		// each change shows on the next render.
		if (_showFilters)
		{
			builder.OpenElement(155, "div");
			builder.AddAttribute(156, "class", "cal-filters");
			builder.OpenElement(157, "div");
			builder.AddAttribute(158, "class", "cal-filter-group");
			builder.OpenElement(159, "span");
			builder.AddAttribute(160, "class", "cal-filter-label");
			builder.AddContent(161, T["Opgavetyper"]);
			builder.CloseElement();
			builder.AddMarkupContent(162, "\n\t\t\t\t");
			builder.OpenElement(163, "button");
			// The "Alle" chip is on exactly when no type id is selected, and ToggleType(null) is
			// its way of clearing the selection; the person chips below follow the same pattern
			// with UserIds.
			builder.AddAttribute(164, "class", "cal-chip-toggle " + (_filter.TypeIds.Count == 0 ? "cal-chip-on" : ""));
			builder.AddAttribute<MouseEventArgs>(165, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => ToggleType(null))));
			builder.AddContent(166, T["Alle"]);
			builder.CloseElement();
			// C# gives each foreach iteration its own variable, so every chip's lambda captures
			// its own type and passes that id to ToggleType. The same holds for person and mode in
			// the loops below.
			foreach (CalendarTaskType type in _types)
			{
				builder.OpenElement(167, "button");
				builder.AddAttribute(168, "class", "cal-chip-toggle " + (_filter.TypeIds.Contains(type.Id) ? "cal-chip-on" : ""));
				// The type colour is passed as the CSS custom property --cal-color, so the
				// stylesheet can tint each chip without a per-type class.
				builder.AddAttribute(169, "style", "--cal-color: " + type.Color);
				builder.AddAttribute<MouseEventArgs>(170, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => ToggleType(type.Id))));
				builder.AddContent(171, type.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(172, "\n\t\t\t");
			builder.OpenElement(173, "div");
			builder.AddAttribute(174, "class", "cal-filter-group");
			builder.OpenElement(175, "span");
			builder.AddAttribute(176, "class", "cal-filter-label");
			builder.AddContent(177, T["Medarbejdere"]);
			builder.CloseElement();
			builder.AddMarkupContent(178, "\n\t\t\t\t");
			builder.OpenElement(179, "button");
			builder.AddAttribute(180, "class", "cal-chip-toggle " + (_filter.UserIds.Count == 0 ? "cal-chip-on" : ""));
			builder.AddAttribute<MouseEventArgs>(181, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => TogglePerson(null))));
			builder.AddContent(182, T["Alle"]);
			builder.CloseElement();
			foreach (CalendarPerson person in _people)
			{
				builder.OpenElement(183, "button");
				builder.AddAttribute(184, "class", "cal-chip-toggle " + (_filter.UserIds.Contains(person.UserId) ? "cal-chip-on" : ""));
				builder.AddAttribute<MouseEventArgs>(185, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => TogglePerson(person.UserId))));
				builder.AddContent(186, person.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.AddMarkupContent(187, "\n\t\t\t");
			builder.OpenElement(188, "div");
			builder.AddAttribute(189, "class", "cal-filter-group");
			builder.OpenElement(190, "span");
			builder.AddAttribute(191, "class", "cal-filter-label");
			builder.AddContent(192, T["Tidsrum"]);
			builder.CloseElement();
			(int, string)[] timeModes = TimeModes;
			foreach (var timeMode in timeModes)
			{
				int mode = timeMode.Item1;
				string key = timeMode.Item2;
				builder.OpenElement(193, "button");
				builder.AddAttribute(194, "class", "cal-chip-toggle " + (_filter.TimeOfDay == mode ? "cal-chip-on" : ""));
				builder.AddAttribute<MouseEventArgs>(195, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)(() => SetTimeOfDay(mode))));
				builder.AddContent(196, T[key]);
				builder.CloseElement();
			}
			builder.OpenElement(197, "label");
			builder.AddAttribute(198, "class", "cal-check");
			builder.OpenElement(199, "input");
			builder.AddAttribute(200, "type", "checkbox");
			builder.AddAttribute(201, "checked", _filter.OnlyOpen);
			builder.AddAttribute<ChangeEventArgs>(202, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, new Action<ChangeEventArgs>(OnlyOpenChanged)));
			builder.CloseElement();
			builder.AddContent(203, " ");
			builder.AddContent(204, T["Kun uløste"]);
			builder.CloseElement();
			// The reset link is offered only while at least one filter is active, because with
			// FilterCount at 0 there is nothing to reset.
			if (FilterCount > 0)
			{
				builder.OpenElement(205, "button");
				builder.AddAttribute(206, "class", "pos-link");
				builder.AddAttribute<MouseEventArgs>(207, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)ResetFilters));
				builder.AddContent(208, T["Nulstil"]);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
		}
		CalendarPeriod period = _period;
		// This hint appears only for a period marked offline. A FetchedAt of
		// DateTimeOffset.MinValue stands for a period never fetched. Any other value is printed as
		// day-month and time, such as "03-04 14:05", to tell the user how old the shown data is.
		if (period != null && period.IsOffline)
		{
			builder.OpenElement(209, "p");
			builder.AddAttribute(210, "class", "pos-hint");
			builder.AddContent(211, period.FetchedAt == DateTimeOffset.MinValue ? T["Offline — kalenderen for denne periode er ikke hentet endnu."] : T.Format("Offline — viser kalenderen som den var {0:dd-MM HH:mm}. Opgaver flyttes, når der er forbindelse.", (object)period.FetchedAt));
			builder.CloseElement();
		}
		if (_error != null)
		{
			builder.OpenElement(212, "p");
			builder.AddAttribute(213, "class", "pos-error");
			builder.AddContent(214, _error);
			builder.CloseElement();
		}
		// The multi-pick banner needs at least two picked tasks and no move in progress. With a
		// move running, the move banner below takes its place instead of both showing at once.
		if (_picked.Count > 1 && _moving == null)
		{
			builder.OpenElement(215, "div");
			builder.AddAttribute(216, "class", "cal-move-banner cal-picked-banner");
			builder.OpenComponent<Shared.Components.Icon>(217);
			builder.AddComponentParameter(218, "Name", (object)"calendar");
			builder.AddComponentParameter(219, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
			builder.CloseComponent();
			builder.AddMarkupContent(220, "\n\t\t\t");
			builder.OpenElement(221, "span");
			builder.AddContent(222, T.Format("{0} opgaver valgt: træk en af dem for at flytte dem alle.", (object)_picked.Count));
			builder.CloseElement();
			builder.AddMarkupContent(223, "\n\t\t\t");
			builder.OpenElement(224, "button");
			builder.AddAttribute(225, "class", "pos-secondary");
			builder.AddAttribute<MouseEventArgs>(226, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
			{
				// Clearing _picked removes the selection; the re-render after the callback then
				// hides this banner, because the count drops below two.
				_picked.Clear();
			}));
			builder.AddContent(227, T["Fravælg"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		// The field is copied to a local so the lambdas below keep the item that was moving when
		// the tree was built, even if _moving changes before a click.
		CalendarItem moving = _moving;
		if (moving != null)
		{
			builder.OpenElement(228, "div");
			builder.AddAttribute(229, "class", "cal-move-banner");
			builder.OpenComponent<Shared.Components.Icon>(230);
			builder.AddComponentParameter(231, "Name", (object)"calendar");
			builder.AddComponentParameter(232, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
			builder.CloseComponent();
			builder.AddMarkupContent(233, "\n\t\t\t");
			builder.OpenElement(234, "span");
			builder.AddContent(235, T.Format("Tryk, hvor \"{0}\" skal flyttes hen.", (object)moving.Title));
			builder.CloseElement();
			builder.AddMarkupContent(236, "\n\t\t\t");
			builder.OpenElement(237, "button");
			builder.AddAttribute(238, "class", "pos-secondary");
			// The "remove from plan" button calls MoveAsync with a null target and false, in
			// contrast to the "make floating" button further down, which passes the item's own day
			// and true.
			builder.AddAttribute<MouseEventArgs>(239, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => MoveAsync(moving, null, false, null))));
			builder.AddContent(240, T["Fjern fra planen"]);
			builder.CloseElement();
			builder.AddMarkupContent(241, "\n\t\t\t");
			builder.OpenElement(242, "button");
			builder.AddAttribute(243, "class", "pos-secondary");
			builder.AddAttribute<MouseEventArgs>(244, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
			{
				// Cancelling only drops _moving, and the item stays where it was.
				_moving = null;
			}));
			builder.AddContent(245, T["Annullér"]);
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.OpenElement(246, "div");
		// The pos-products-open class on the body marks that a detail card is open, and the card
		// column below is filled only in that case.
		builder.AddAttribute(247, "class", "pos-products cal-body " + ((_open != null) ? "pos-products-open" : ""));
		builder.OpenElement(248, "div");
		builder.AddAttribute(249, "class", "cal-main");
		// The reference to the main area is stored in _swipeArea whenever this element is
		// rendered, so the field holds a valid ElementReference only after the first render.
		builder.AddElementReferenceCapture(250, (Action<ElementReference>)delegate(ElementReference __value)
		{
			_swipeArea = __value;
		});
		if (_showNotScheduled)
		{
			builder.OpenElement(251, "div");
			builder.AddAttribute(252, "class", "cal-unplanned");
			builder.OpenElement(253, "h3");
			builder.AddContent(254, T["Ikke planlagt"]);
			builder.CloseElement();
			IReadOnlyList<CalendarItem> notScheduled = _notScheduled;
			// A null list and an empty list both show the "all tasks are planned" text. Cards are
			// built only for a non-empty list, and only for items that Visible lets through the
			// filters.
			if (notScheduled == null || notScheduled.Count <= 0)
			{
				builder.OpenElement(255, "p");
				builder.AddAttribute(256, "class", "pos-muted");
				builder.AddContent(257, T["Alle opgaver er planlagt."]);
				builder.CloseElement();
			}
			else
			{
				foreach (CalendarItem it in Visible(notScheduled))
				{
					// Card is called with a null day and true for every unscheduled item, the same
					// fixed arguments for each card in this list.
					builder.AddContent(258, Card(it, null, true));
				}
			}
			builder.CloseElement();
		}
		// Until a period has been loaded, only a loading text is shown. After that, the view
		// decides: Day and Week have their own renderers, and the Calendar view uses MonthView in
		// month mode and TimeGridView in its day and week modes.
		if (_period == null)
		{
			builder.OpenElement(259, "p");
			builder.AddAttribute(260, "class", "pos-muted");
			builder.AddContent(261, T["Henter kalenderen …"]);
			builder.CloseElement();
		}
		else
		{
			switch (_view)
			{
			case CalendarPage.CalendarView.Day:
				builder.AddContent(262, DayView());
				break;
			case CalendarPage.CalendarView.Week:
				builder.AddContent(263, WeekView());
				break;
			default:
				if (_mode == CalendarPage.CalendarMode.Month)
				{
					builder.AddContent(264, MonthView());
				}
				else
				{
					builder.AddContent(265, TimeGridView());
				}
				break;
			}
		}
		builder.CloseElement();
		builder.AddMarkupContent(266, "\n\n\t\t");
		builder.OpenElement(267, "div");
		builder.AddAttribute(268, "class", "pos-product-card");
		// The opened item is copied to a local so every callback in the card refers to the same
		// item, even if _open is replaced before a click arrives.
		CalendarItem open = _open;
		if (open != null)
		{
			builder.OpenElement(269, "button");
			builder.AddAttribute(270, "class", "pos-link pos-card-close");
			builder.AddAttribute(271, "title", T["Luk"]);
			builder.AddAttribute<MouseEventArgs>(272, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
			{
				// Closing the card only clears _open; _task and any running log form are left as
				// they are.
				_open = null;
			}));
			builder.OpenComponent<Shared.Components.Icon>(273);
			builder.AddComponentParameter(274, "Name", (object)"x");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(275, "\n\t\t\t\t");
			builder.OpenElement(276, "div");
			builder.AddAttribute(277, "class", "pos-card-section cal-detail");
			builder.AddAttribute(278, "style", "--cal-color: " + open.Color);
			builder.OpenElement(279, "div");
			builder.AddAttribute(280, "class", "cal-detail-top");
			if (open.TypeName != null)
			{
				builder.OpenElement(281, "span");
				builder.AddAttribute(282, "class", "pos-order-number");
				builder.AddContent(283, open.TypeName);
				builder.CloseElement();
			}
			if (open.StateName != null)
			{
				builder.OpenComponent<Shared.Components.StatusChip>(284);
				builder.AddComponentParameter(285, "Text", (object)RuntimeHelpers.TypeCheck<string>(open.StateName));
				// Tone maps the item's StateKind to the chip tone, so the chip's colour follows
				// the kind of state and not its display name.
				builder.AddComponentParameter(286, "Tone", (object)RuntimeHelpers.TypeCheck<string>(Tone(open.StateKind)));
				builder.CloseComponent();
			}
			builder.CloseElement();
			if (open.Headline != null)
			{
				builder.OpenElement(287, "div");
				builder.AddAttribute(288, "class", "cal-detail-headline");
				builder.AddContent(289, open.Headline);
				builder.CloseElement();
			}
			builder.OpenElement(290, "div");
			builder.AddAttribute(291, "class", "pos-order-customer");
			builder.AddContent(292, open.Title);
			builder.CloseElement();
			builder.AddMarkupContent(293, "\n\t\t\t\t\t");
			builder.OpenElement(294, "div");
			builder.AddAttribute(295, "class", "cal-meta");
			builder.OpenElement(296, "span");
			builder.OpenComponent<Shared.Components.Icon>(297);
			builder.AddComponentParameter(298, "Name", (object)"clock");
			builder.AddComponentParameter(299, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
			builder.CloseComponent();
			builder.AddContent(300, TimeText(open));
			builder.CloseElement();
			builder.AddMarkupContent(301, "\n\t\t\t\t\t\t");
			builder.OpenElement(302, "span");
			builder.OpenComponent<Shared.Components.Icon>(303);
			builder.AddComponentParameter(304, "Name", (object)"user");
			builder.AddComponentParameter(305, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
			builder.CloseComponent();
			builder.AddContent(306, AssigneesText(open));
			builder.CloseElement();
			if (open.SalesOrder != null)
			{
				builder.OpenElement(307, "span");
				builder.OpenComponent<Shared.Components.Icon>(308);
				builder.AddComponentParameter(309, "Name", (object)"file");
				builder.AddComponentParameter(310, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(311, T.Format("Salgsordre: {0}", (object)open.SalesOrder));
				builder.CloseElement();
			}
			if (open.Customer != null)
			{
				builder.OpenElement(312, "span");
				builder.OpenComponent<Shared.Components.Icon>(313);
				builder.AddComponentParameter(314, "Name", (object)"user");
				builder.AddComponentParameter(315, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(316, open.Customer);
				builder.CloseElement();
			}
			if (open.Reference != null)
			{
				builder.OpenElement(317, "span");
				builder.OpenComponent<Shared.Components.Icon>(318);
				builder.AddComponentParameter(319, "Name", (object)"tag");
				builder.AddComponentParameter(320, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(321, T.Format("Reference: {0}", (object)open.Reference));
				builder.CloseElement();
			}
			if (open.IsTimerRunning)
			{
				builder.OpenElement(322, "span");
				builder.AddAttribute(323, "class", "cal-detail-timer");
				builder.OpenComponent<Shared.Components.Icon>(324);
				builder.AddComponentParameter(325, "Name", (object)"play");
				builder.AddComponentParameter(326, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(327, T["Tidstagning i gang"]);
				builder.CloseElement();
			}
			if (open.IsBlocked)
			{
				builder.OpenElement(328, "span");
				builder.AddAttribute(329, "class", "cal-detail-blocked");
				builder.OpenComponent<Shared.Components.Icon>(330);
				builder.AddComponentParameter(331, "Name", (object)"alert");
				builder.AddComponentParameter(332, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(333, T["Blokeret: en linje på salgsordren har en blokerende tilstand"]);
				builder.CloseElement();
			}
			if (open.IsRecurring)
			{
				builder.OpenElement(334, "span");
				builder.OpenComponent<Shared.Components.Icon>(335);
				builder.AddComponentParameter(336, "Name", (object)"refresh");
				builder.AddComponentParameter(337, "Size", (object)RuntimeHelpers.TypeCheck<int>(15));
				builder.CloseComponent();
				builder.AddContent(338, T["Gentages"]);
				builder.CloseElement();
			}
			builder.CloseElement();
			// PlainText turns the stored description into plain text, and the paragraph is
			// rendered only when that result is non-null and non-empty.
			string description = PlainText(open.Description);
			if (description != null && description.Length > 0)
			{
				builder.OpenElement(339, "p");
				builder.AddAttribute(340, "class", "cal-description");
				builder.AddContent(341, description);
				builder.CloseElement();
			}
			builder.CloseElement();
			TaskView task = _task;
			// _task describes a single task loaded for the detail card. Checking its Id against
			// open.TaskId keeps states from a previously opened task off this card. The section is
			// skipped entirely when there are no states to pick.
			if (task != null && task.States != null && task.States.Count > 0 && task.Id == open.TaskId)
			{
				int? pending = PendingStateId(task.Id);
				builder.OpenElement(342, "div");
				builder.AddAttribute(343, "class", "pos-card-section cal-states");
				builder.OpenElement(344, "h4");
				builder.AddContent(345, T["Status"]);
				builder.CloseElement();
				builder.AddMarkupContent(346, "\n\t\t\t\t\t\t");
				builder.OpenElement(347, "div");
				builder.AddAttribute(348, "class", "pos-tabs");
				foreach (TaskStateOption state in task.States)
				{
					// A pending state change overrides the stored state. For example, with StateId
					// 1 and a pending id of 3, only the state with id 3 is marked current and gets
					// the "(venter)" suffix. Once nothing is pending, the state matching StateId
					// is the current one.
					bool current = pending.HasValue ? pending == state.Id : task.StateId == state.Id;
					builder.OpenElement(349, "button");
					builder.AddAttribute(350, "class", "pos-tab " + (current ? "pos-tab-on" : ""));
					builder.AddAttribute(351, "disabled", _busy);
					// Both task and state are captured per iteration, so each tab asks
					// ChangeStateAsync for its own state. All tabs are disabled while _busy is
					// set.
					builder.AddAttribute<MouseEventArgs>(352, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ChangeStateAsync(task, state))));
					builder.AddContent(353, state.Name);
					builder.AddContent(354, ((current && pending.HasValue) ? T[" (venter)"] : ""));
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.CloseElement();
			}
			TaskView logTask = _task;
			if (logTask != null && logTask.Id == open.TaskId)
			{
				builder.OpenElement(355, "div");
				builder.AddAttribute(356, "class", "pos-card-section cal-time-log");
				builder.OpenElement(357, "h4");
				builder.AddContent(358, T["Min tid på opgaven"]);
				builder.CloseElement();
				// The timer panel needs a sales order id, so tasks without one get only the manual
				// log list and form below. When the panel reports a change, LoadAsync reloads the
				// calendar data.
				if (open.SalesOrderId is int trackedOrderId)
				{
					builder.OpenComponent<TimeTrackerPanel>(359);
					builder.AddComponentParameter(360, "TaskId", (object)RuntimeHelpers.TypeCheck<int?>(logTask.Id));
					builder.AddComponentParameter(361, "SalesOrderId", (object)RuntimeHelpers.TypeCheck<int>(trackedOrderId));
					builder.AddComponentParameter(362, "OnChanged", (object)RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, (Func<Task>)LoadAsync)));
					builder.CloseComponent();
				}
				if (logTask.Worklogs.Count == 0)
				{
					builder.OpenElement(363, "p");
					builder.AddAttribute(364, "class", "pos-muted");
					builder.AddContent(365, T["Ingen tid registreret endnu."]);
					builder.CloseElement();
				}
				// At most five worklogs are listed, in the order they already have in Worklogs.
				foreach (WorklogView worklog in logTask.Worklogs.Take(5))
				{
					builder.OpenElement(366, "div");
					builder.AddAttribute(367, "class", "cal-worklog");
					builder.OpenElement(368, "span");
					builder.AddContent(369, worklog.Date.ToString("dd-MM", CultureInfo.CurrentCulture));
					builder.CloseElement();
					builder.OpenElement(370, "span");
					// MinutesRange turns the start and end minute counts into the time span shown,
					// and Hours formats the logged minutes as the total.
					builder.AddContent(371, MinutesRange(worklog.StartMinutes, worklog.EndMinutes));
					builder.CloseElement();
					builder.OpenElement(372, "strong");
					builder.AddContent(373, Hours(worklog.Minutes));
					builder.CloseElement();
					builder.OpenElement(374, "span");
					builder.AddAttribute(375, "class", "pos-muted");
					builder.AddContent(376, worklog.Description);
					builder.CloseElement();
					builder.CloseElement();
				}
				LogForm log = _log;
				// While _log is null, only the "register time" button is shown, and StartLog(open)
				// creates the form. The form's inputs then write straight into that LogForm object
				// until it is registered or cancelled.
				if (log != null)
				{
					builder.OpenElement(377, "div");
					builder.AddAttribute(378, "class", "cal-log-form");
					builder.OpenElement(379, "input");
					builder.AddAttribute(380, "class", "pos-field");
					builder.AddAttribute(381, "type", "date");
					// HTML date inputs exchange values as yyyy-MM-dd, so the invariant culture is
					// used to keep the format from depending on the user's locale.
					builder.AddAttribute(382, "value", log.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
					builder.AddAttribute<ChangeEventArgs>(383, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
					{
						// ParseDate gets the current date as fallback, so input it cannot read
						// leaves log.Date unchanged; ParseTime is called the same way for the two
						// time fields.
						log.Date = ParseDate(e.Value, log.Date);
					}));
					builder.CloseElement();
					builder.AddMarkupContent(384, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(385, "input");
					builder.AddAttribute(386, "class", "pos-field");
					builder.AddAttribute(387, "type", "time");
					// HTML time inputs expect HH:mm. The quoted colon is a literal character, so
					// the culture's time separator is not substituted.
					builder.AddAttribute(388, "value", log.From.ToString("HH':'mm", CultureInfo.InvariantCulture));
					builder.AddAttribute<ChangeEventArgs>(389, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
					{
						log.From = ParseTime(e.Value, log.From);
					}));
					builder.CloseElement();
					builder.AddMarkupContent(390, "\n\t\t\t\t\t\t\t\t");
					builder.AddMarkupContent(391, "<span>–</span>\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(392, "input");
					builder.AddAttribute(393, "class", "pos-field");
					builder.AddAttribute(394, "type", "time");
					builder.AddAttribute(395, "value", log.To.ToString("HH':'mm", CultureInfo.InvariantCulture));
					builder.AddAttribute<ChangeEventArgs>(396, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
					{
						log.To = ParseTime(e.Value, log.To);
					}));
					builder.CloseElement();
					builder.AddMarkupContent(397, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(398, "input");
					builder.AddAttribute(399, "data-scan", "field");
					builder.AddAttribute(400, "class", "pos-field cal-log-text");
					builder.AddAttribute(401, "placeholder", T["Beskrivelse"]);
					builder.AddAttribute(402, "value", BindConverter.FormatValue(log.Description));
					// The binder writes the typed text into log.Description when the field
					// changes. SetUpdatesAttributeName marks "value" as the attribute that the
					// event keeps in sync with the browser.
					builder.AddAttribute<ChangeEventArgs>(403, "onchange", Microsoft.AspNetCore.Components.EventCallbackFactoryBinderExtensions.CreateBinder(EventCallback.Factory, this, (Action<string>)delegate(string __value)
					{
						log.Description = __value;
					}, log.Description, (CultureInfo)null));
					builder.SetUpdatesAttributeName("value");
					builder.CloseElement();
					builder.AddMarkupContent(404, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(405, "button");
					builder.AddAttribute(406, "class", "pos-primary");
					// The handler captures this form and task, so RegisterTimeAsync receives the
					// objects the form was rendered for.
					builder.AddAttribute<MouseEventArgs>(407, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => RegisterTimeAsync(logTask, log))));
					builder.AddContent(408, T["Registrér"]);
					builder.CloseElement();
					builder.AddMarkupContent(409, "\n\t\t\t\t\t\t\t\t");
					builder.OpenElement(410, "button");
					builder.AddAttribute(411, "class", "pos-secondary");
					builder.AddAttribute<MouseEventArgs>(412, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
					{
						_log = null;
					}));
					builder.AddContent(413, T["Annullér"]);
					builder.CloseElement();
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(414, "button");
					builder.AddAttribute(415, "class", "pos-secondary");
					builder.AddAttribute<MouseEventArgs>(416, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
					{
						StartLog(open);
					}));
					builder.OpenComponent<Shared.Components.Icon>(417);
					builder.AddComponentParameter(418, "Name", (object)"clock");
					builder.AddComponentParameter(419, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
					builder.CloseComponent();
					builder.AddContent(420, T["Registrér tid"]);
					builder.CloseElement();
				}
				if (_logMessage != null)
				{
					builder.OpenElement(421, "p");
					// The same paragraph shows success and failure messages of the log form, and
					// _logMessageIsError chooses the error or hint style.
					builder.AddAttribute(422, "class", _logMessageIsError ? "pos-error" : "pos-hint");
					builder.AddContent(423, _logMessage);
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			// Rescheduling is offered only online and only for non-recurring items. Recurring ones
			// are moved per occurrence through the "move this time" button instead.
			if (Access.IsOnline && !open.IsRecurring)
			{
				builder.OpenElement(424, "div");
				builder.AddAttribute(425, "class", "pos-card-section cal-schedule");
				builder.OpenElement(426, "h4");
				builder.AddContent(427, T["Ændr planlægning"]);
				builder.CloseElement();
				builder.AddMarkupContent(428, "\n\t\t\t\t\t\t");
				builder.OpenElement(429, "div");
				builder.AddAttribute(430, "class", "pos-actions");
				builder.OpenElement(431, "input");
				builder.AddAttribute(432, "class", "pos-field cal-new-start");
				builder.AddAttribute(433, "type", "time");
				// _newStart is a nullable TimeOnly bound through an HH:mm:ss invariant format, and
				// the binder parses the input back into it. The "change start" button stays
				// disabled until a time has been entered.
				builder.AddAttribute(434, "value", BindConverter.FormatValue(_newStart, "HH:mm:ss", CultureInfo.InvariantCulture));
				builder.AddAttribute<ChangeEventArgs>(435, "onchange", Microsoft.AspNetCore.Components.EventCallbackFactoryBinderExtensions.CreateBinder(EventCallback.Factory, this, (Action<TimeOnly?>)delegate(TimeOnly? __value)
				{
					_newStart = __value;
				}, _newStart, "HH:mm:ss", CultureInfo.InvariantCulture));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
				builder.AddMarkupContent(436, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(437, "button");
				builder.AddAttribute(438, "class", "pos-secondary cal-set-start");
				builder.AddAttribute(439, "disabled", _busy || !_newStart.HasValue);
				builder.AddAttribute<MouseEventArgs>(440, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => SetStartAsync(open))));
				builder.AddContent(441, T["Skift starttid"]);
				builder.CloseElement();
				builder.AddMarkupContent(442, "\n\t\t\t\t\t\t\t");
				builder.OpenElement(443, "button");
				builder.AddAttribute(444, "class", "pos-secondary cal-plan-now");
				builder.AddAttribute(445, "disabled", _busy);
				builder.AddAttribute<MouseEventArgs>(446, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => PlanNowAsync(open))));
				builder.AddContent(447, T["Planlæg nu"]);
				builder.CloseElement();
				// ScheduleOptions supplies the preset reschedulings for the opened item. Each
				// button hands its own option to ApplyScheduleAsync.
				foreach (ScheduleOption option in ScheduleOptions(open))
				{
					builder.OpenElement(448, "button");
					builder.AddAttribute(449, "class", "pos-secondary cal-schedule-option");
					builder.AddAttribute(450, "disabled", _busy);
					builder.AddAttribute<MouseEventArgs>(451, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => ApplyScheduleAsync(open, option))));
					builder.AddContent(452, option.Text);
					builder.CloseElement();
				}
				builder.CloseElement();
				builder.CloseElement();
			}
			// Sales order actions require both a linked order and a connection. Their change
			// callback reloads the calendar through LoadAsync.
			if (open.SalesOrderId is int salesOrderId)
			{
				if (Access.IsOnline)
				{
					builder.OpenComponent<TaskOrderActions>(453);
					builder.AddComponentParameter(454, "SalesOrderId", (object)RuntimeHelpers.TypeCheck<int>(salesOrderId));
					builder.AddComponentParameter(455, "OnChanged", (object)RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, (Func<Task>)LoadAsync)));
					builder.CloseComponent();
				}
			}
			builder.OpenElement(456, "div");
			builder.AddAttribute(457, "class", "pos-card-actions");
			builder.OpenElement(458, "button");
			builder.AddAttribute(459, "class", "pos-primary cal-move");
			builder.AddAttribute(460, "disabled", !Access.IsOnline || _busy);
			builder.AddAttribute<MouseEventArgs>(461, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
			{
				StartMove(open);
			}));
			// When online, the title is null, and Blazor leaves out an attribute whose value is
			// null, so the tooltip appears only offline.
			builder.AddAttribute(462, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.OpenComponent<Shared.Components.Icon>(463);
			builder.AddComponentParameter(464, "Name", (object)"calendar");
			builder.AddComponentParameter(465, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
			builder.CloseComponent();
			// For recurring items the label reads "move this time", since the move applies to the
			// single occurrence the card shows.
			builder.AddContent(466, open.IsRecurring ? T["Flyt denne gang"] : T["Flyt"]);
			builder.CloseElement();
			if (open.IsRecurring && Access.IsOnline)
			{
				builder.OpenElement(467, "button");
				builder.AddAttribute(468, "class", "pos-secondary cal-delete-occurrence");
				builder.AddAttribute(469, "disabled", _busy);
				builder.AddAttribute<MouseEventArgs>(470, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => DeleteOccurrenceAsync(open))));
				builder.OpenComponent<Shared.Components.Icon>(471);
				builder.AddComponentParameter(472, "Name", (object)"x");
				builder.AddComponentParameter(473, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
				builder.CloseComponent();
				builder.AddContent(474, T["Slet denne gang"]);
				builder.CloseElement();
			}
			// "Make floating" is offered only for items that have a start time and are not already
			// floating. It is disabled offline, for recurring items and while busy, and it moves
			// the item to Day(open) with the floating flag set to true.
			if (open.From.HasValue && !open.IsFloating)
			{
				builder.OpenElement(475, "button");
				builder.AddAttribute(476, "class", "pos-secondary");
				builder.AddAttribute(477, "disabled", !Access.IsOnline || open.IsRecurring || _busy);
				builder.AddAttribute<MouseEventArgs>(478, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => MoveAsync(open, Day(open), true, null))));
				builder.AddAttribute(479, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
				builder.OpenComponent<Shared.Components.Icon>(480);
				builder.AddComponentParameter(481, "Name", (object)"pin");
				builder.AddComponentParameter(482, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
				builder.CloseComponent();
				builder.AddContent(483, T["Gør flydende"]);
				builder.CloseElement();
			}
			if (open.SalesOrderId is int orderId)
			{
				builder.OpenElement(484, "button");
				builder.AddAttribute(485, "data-opens");
				builder.AddAttribute(486, "class", "pos-secondary");
				// The sales order id is handed to the parent through OnOpenOrder, and this
				// component does not open the order itself.
				builder.AddAttribute<MouseEventArgs>(487, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => OnOpenOrder.InvokeAsync(orderId))));
				builder.OpenComponent<Shared.Components.Icon>(488);
				builder.AddComponentParameter(489, "Name", (object)"file");
				builder.AddComponentParameter(490, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
				builder.CloseComponent();
				builder.AddContent(491, T["Åbn salgsordre"]);
				builder.CloseElement();
			}
			// Deletion takes two steps. Clicking "delete task" sets _confirmDelete to the task id
			// and shows a confirmation. When _confirmWorklogs holds the id, the stronger warning
			// about logged hours replaces it and DeleteAsync is called with true; cancelling there
			// clears both markers.
			if (_confirmWorklogs == open.TaskId)
			{
				builder.OpenElement(492, "span");
				builder.AddAttribute(493, "class", "pos-hint calendar-delete-worklogs");
				builder.AddContent(494, T["Opgaven har arbejdstimer. De slettes sammen med opgaven. Vil du slette opgaven?"]);
				builder.CloseElement();
				builder.AddMarkupContent(495, "\n\t\t\t\t\t\t");
				builder.OpenElement(496, "button");
				builder.AddAttribute(497, "class", "pos-danger calendar-delete-worklogs-yes");
				builder.AddAttribute(498, "disabled", _busy);
				builder.AddAttribute<MouseEventArgs>(499, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => DeleteAsync(open, true))));
				builder.OpenComponent<Shared.Components.Icon>(500);
				builder.AddComponentParameter(501, "Name", (object)"x");
				builder.AddComponentParameter(502, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
				builder.CloseComponent();
				builder.AddContent(503, T["Ja, slet opgaven"]);
				builder.CloseElement();
				builder.AddMarkupContent(504, "\n\t\t\t\t\t\t");
				builder.OpenElement(505, "button");
				builder.AddAttribute(506, "class", "pos-secondary");
				builder.AddAttribute<MouseEventArgs>(507, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
				{
					_confirmWorklogs = null;
					_confirmDelete = null;
				}));
				builder.AddContent(508, T["Annullér"]);
				builder.CloseElement();
			}
			else
			{
				if (_confirmDelete == open.TaskId)
				{
					builder.OpenElement(509, "button");
					builder.AddAttribute(510, "class", "pos-danger");
					builder.AddAttribute(511, "disabled", _busy);
					builder.AddAttribute<MouseEventArgs>(512, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => DeleteAsync(open, false))));
					builder.OpenComponent<Shared.Components.Icon>(513);
					builder.AddComponentParameter(514, "Name", (object)"x");
					builder.AddComponentParameter(515, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
					builder.CloseComponent();
					builder.AddContent(516, T["Ja, slet opgaven"]);
					builder.CloseElement();
					builder.AddMarkupContent(517, "\n\t\t\t\t\t\t");
					builder.OpenElement(518, "button");
					builder.AddAttribute(519, "class", "pos-secondary");
					builder.AddAttribute<MouseEventArgs>(520, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
					{
						_confirmDelete = null;
					}));
					builder.AddContent(521, T["Annullér"]);
					builder.CloseElement();
				}
				else
				{
					// The plain delete button is offered only for tasks without a sales order, and
					// it only arms the confirmation; nothing is deleted until "Ja, slet opgaven"
					// is clicked.
					if (!open.SalesOrderId.HasValue)
					{
						builder.OpenElement(522, "button");
						builder.AddAttribute(523, "class", "pos-secondary");
						builder.AddAttribute(524, "disabled", !Access.IsOnline || _busy);
						builder.AddAttribute<MouseEventArgs>(525, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
						{
							_confirmDelete = open.TaskId;
						}));
						builder.AddAttribute(526, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
						builder.OpenComponent<Shared.Components.Icon>(527);
						builder.AddComponentParameter(528, "Name", (object)"x");
						builder.AddComponentParameter(529, "Size", (object)RuntimeHelpers.TypeCheck<int>(18));
						builder.CloseComponent();
						builder.AddContent(530, T["Slet opgave"]);
						builder.CloseElement();
					}
				}
			}
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.CloseElement();
		// The calendar feed dialog is shown while _feedOpen is set, and its OnClose callback
		// clears the flag to remove it.
		if (_feedOpen)
		{
			builder.OpenComponent<CalendarFeedDialog>(531);
			builder.AddComponentParameter(532, "OnClose", (object)RuntimeHelpers.TypeCheck<EventCallback>(EventCallback.Factory.Create(this, (Action)delegate
			{
				_feedOpen = false;
			})));
			builder.CloseComponent();
		}
		// The create dialog appears whenever _create holds a form. Its inputs write straight into
		// that NewTaskForm, and setting _create back to null, as Annullér does, discards
		// everything entered.
		NewTaskForm create = _create;
		if (create != null)
		{
			builder.OpenElement(533, "div");
			builder.AddAttribute(534, "class", "pos-overlay");
			builder.OpenElement(535, "div");
			builder.AddAttribute(536, "class", "pos-dialog cal-create");
			// Stopping propagation keeps clicks inside the dialog from reaching the surrounding
			// overlay element.
			builder.AddEventStopPropagationAttribute(537, "onclick", true);
			builder.OpenElement(538, "h2");
			builder.AddContent(539, T["Opret opgave"]);
			builder.CloseElement();
			builder.AddMarkupContent(540, "\n\t\t\t\t");
			builder.OpenElement(541, "label");
			builder.AddAttribute(542, "class", "cal-form-row");
			builder.OpenElement(543, "span");
			builder.AddContent(544, T["Opgavetype"]);
			builder.CloseElement();
			builder.AddMarkupContent(545, "\n\t\t\t\t\t");
			builder.OpenElement(546, "select");
			builder.AddAttribute(547, "class", "pos-field");
			builder.AddAttribute(548, "value", (object)create.TypeId);
			// Changing the type goes through TypeChanged and not a plain assignment, and
			// CanAssign(create) is evaluated again on every render after it.
			builder.AddAttribute<ChangeEventArgs>(549, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
			{
				TypeChanged(create, e);
			}));
			foreach (CalendarTaskType type in _types)
			{
				builder.OpenElement(550, "option");
				builder.AddAttribute(551, "value", (object)type.Id);
				builder.AddContent(552, type.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(553, "\n\t\t\t\t");
			builder.OpenElement(554, "label");
			builder.AddAttribute(555, "class", "cal-form-row");
			builder.OpenElement(556, "span");
			builder.AddContent(557, T["Titel"]);
			builder.CloseElement();
			builder.OpenElement(558, "input");
			builder.AddAttribute(559, "data-scan", "field");
			builder.AddAttribute(560, "class", "pos-field cal-create-title");
			builder.AddAttribute(561, "value", BindConverter.FormatValue(create.Title));
			// The title binds on oninput, unlike the headline, so the Opret button, whose disabled
			// state depends on a non-blank title, becomes enabled while the user types.
			builder.AddAttribute<ChangeEventArgs>(562, "oninput", Microsoft.AspNetCore.Components.EventCallbackFactoryBinderExtensions.CreateBinder(EventCallback.Factory, this, (Action<string>)delegate(string __value)
			{
				create.Title = __value;
			}, create.Title, (CultureInfo)null));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(563, "\n\t\t\t\t");
			builder.OpenElement(564, "label");
			builder.AddAttribute(565, "class", "cal-form-row");
			builder.OpenElement(566, "span");
			builder.AddContent(567, T["Overskrift"]);
			builder.CloseElement();
			builder.OpenElement(568, "input");
			builder.AddAttribute(569, "data-scan", "field");
			builder.AddAttribute(570, "class", "pos-field");
			builder.AddAttribute(571, "value", BindConverter.FormatValue(create.Headline));
			builder.AddAttribute<ChangeEventArgs>(572, "onchange", Microsoft.AspNetCore.Components.EventCallbackFactoryBinderExtensions.CreateBinder(EventCallback.Factory, this, (Action<string>)delegate(string __value)
			{
				create.Headline = __value;
			}, create.Headline, (CultureInfo)null));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(573, "\n\t\t\t\t");
			builder.OpenElement(574, "label");
			builder.AddAttribute(575, "class", "cal-form-row");
			builder.OpenElement(576, "span");
			builder.AddContent(577, T["Medarbejder"]);
			builder.CloseElement();
			builder.AddMarkupContent(578, "\n\t\t\t\t\t");
			builder.OpenElement(579, "select");
			builder.AddAttribute(580, "class", "pos-field");
			// When CanAssign is false, the select is disabled and forced to show 0, the "not
			// assigned" option, whatever UserId the form holds.
			builder.AddAttribute(581, "value", (object)(CanAssign(create) ? create.UserId : 0));
			builder.AddAttribute(582, "disabled", !CanAssign(create));
			builder.AddAttribute<ChangeEventArgs>(583, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
			{
				// Text that does not parse as an integer becomes 0, which is the value of the "not
				// assigned" option. For example, "7" assigns user 7, and an empty value unassigns.
				create.UserId = (int.TryParse(e.Value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var userId) ? userId : 0);
			}));
			builder.OpenElement(584, "option");
			builder.AddAttribute(585, "value", "0");
			builder.AddContent(586, T["Ikke tildelt"]);
			builder.CloseElement();
			foreach (CalendarPerson person in _people)
			{
				builder.OpenElement(587, "option");
				builder.AddAttribute(588, "value", (object)person.UserId);
				builder.AddContent(589, person.Name);
				builder.CloseElement();
			}
			builder.CloseElement();
			builder.CloseElement();
			if (!CanAssign(create))
			{
				builder.OpenElement(590, "p");
				builder.AddAttribute(591, "class", "pos-hint");
				builder.AddContent(592, T["Opgavens type kan ikke tildeles en person."]);
				builder.CloseElement();
			}
			builder.OpenElement(593, "label");
			builder.AddAttribute(594, "class", "cal-check");
			builder.OpenElement(595, "input");
			builder.AddAttribute(596, "type", "checkbox");
			builder.AddAttribute(597, "checked", create.Planned);
			builder.AddAttribute<ChangeEventArgs>(598, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
			{
				// The checkbox change event carries a bool, and any other value is treated as
				// unchecked.
				create.Planned = e.Value is bool planned && planned;
			}));
			builder.CloseElement();
			builder.AddContent(599, " ");
			builder.AddContent(600, T["Planlagt"]);
			builder.CloseElement();
			if (create.Planned)
			{
				builder.OpenElement(601, "div");
				builder.AddAttribute(602, "class", "cal-form-row cal-form-when");
				builder.OpenElement(603, "span");
				builder.AddContent(604, T["Tid"]);
				builder.CloseElement();
				builder.AddMarkupContent(605, "\n\t\t\t\t\t\t");
				builder.OpenElement(606, "input");
				builder.AddAttribute(607, "class", "pos-field");
				builder.AddAttribute(608, "type", "date");
				builder.AddAttribute(609, "value", create.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
				builder.AddAttribute<ChangeEventArgs>(610, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
				{
					create.Date = ParseDate(e.Value, create.Date);
				}));
				builder.CloseElement();
				// Floating tasks are planned for a date only, so the time and duration fields are
				// rendered only when Floating is off.
				if (!create.Floating)
				{
					builder.OpenElement(611, "input");
					builder.AddAttribute(612, "class", "pos-field");
					builder.AddAttribute(613, "type", "time");
					builder.AddAttribute(614, "value", create.Time.ToString("HH':'mm", CultureInfo.InvariantCulture));
					builder.AddAttribute<ChangeEventArgs>(615, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
					{
						create.Time = ParseTime(e.Value, create.Time);
					}));
					builder.CloseElement();
					builder.AddMarkupContent(616, "\n\t\t\t\t\t\t\t");
					builder.OpenElement(617, "select");
					builder.AddAttribute(618, "class", "pos-field");
					builder.AddAttribute(619, "value", (object)create.Minutes);
					builder.AddAttribute<ChangeEventArgs>(620, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
					{
						// An unparsable duration keeps the previous create.Minutes, so the select
						// can never set an invalid number.
						create.Minutes = (int.TryParse(e.Value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out var minutes) ? minutes : create.Minutes);
					}));
					// The form's current duration is appended before Distinct and Order, so it is
					// always selectable even if Durations lacks it. For example, a form holding 45
					// minutes adds 45 to the list in sorted position, while a value already
					// present is not repeated.
					foreach (int hit in Durations.Append<int>(create.Minutes).Distinct<int>().Order<int>())
					{
						builder.OpenElement(621, "option");
						builder.AddAttribute(622, "value", (object)hit);
						builder.AddContent(623, Hours(hit));
						builder.CloseElement();
					}
					builder.CloseElement();
				}
				builder.OpenElement(624, "label");
				builder.AddAttribute(625, "class", "cal-check");
				builder.OpenElement(626, "input");
				builder.AddAttribute(627, "type", "checkbox");
				builder.AddAttribute(628, "checked", create.Floating);
				builder.AddAttribute<ChangeEventArgs>(629, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (Action<ChangeEventArgs>)delegate(ChangeEventArgs e)
				{
					create.Floating = e.Value is bool floating && floating;
				}));
				builder.CloseElement();
				builder.AddContent(630, " ");
				builder.AddContent(631, T["Flydende"]);
				builder.CloseElement();
				builder.CloseElement();
			}
			if (_createError != null)
			{
				builder.OpenElement(632, "p");
				builder.AddAttribute(633, "class", "pos-error");
				builder.AddContent(634, _createError);
				builder.CloseElement();
			}
			builder.OpenElement(635, "div");
			builder.AddAttribute(636, "class", "pos-actions");
			builder.OpenElement(637, "button");
			builder.AddAttribute(638, "class", "pos-secondary");
			builder.AddAttribute(639, "data-hotkey", "Escape");
			builder.AddAttribute<MouseEventArgs>(640, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Action)delegate
			{
				_create = null;
			}));
			builder.AddContent(641, T["Annullér"]);
			builder.CloseElement();
			// The "new sales order here" button exists only when the parent has bound OnNewOrder.
			// NewOrderAsync receives the form so the parent can use what has been entered.
			if (OnNewOrder.HasDelegate)
			{
				builder.OpenElement(642, "button");
				builder.AddAttribute(643, "class", "pos-secondary cal-create-order");
				builder.AddAttribute<MouseEventArgs>(644, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => NewOrderAsync(create))));
				builder.AddContent(645, T["Ny salgsordre her"]);
				builder.CloseElement();
			}
			builder.OpenElement(646, "button");
			builder.AddAttribute(647, "class", "pos-primary");
			// Creating requires a non-blank title, a connection and no operation in progress.
			// Offline, the tooltip explains why the button is disabled.
			builder.AddAttribute(648, "disabled", _busy || string.IsNullOrWhiteSpace(create.Title) || !Access.IsOnline);
			builder.AddAttribute<MouseEventArgs>(649, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, (Func<Task>)(() => CreateAsync(create))));
			builder.AddAttribute(650, "title", Access.IsOnline ? null : T["Kræver forbindelse"]);
			builder.AddContent(651, T["Opret"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}
		builder.CloseElement();
	}
}
