/*
 * Shows up to 100 recent change-journal entries and lets the user act on them. Entries are read
 * from ChangeJournal into _entries on initialization and again after every action, so the page
 * renders a snapshot rather than a live view. "Send nu", retry and take-over all change or read
 * the journal and then go through RunAsync, which runs JournalRunner with _busy set. Dropping only
 * marks the entry and reloads, without running the runner. Changed and Rejected entries are
 * highlighted with retry and drop buttons.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.JalbeZa.Changes;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

public class JournalPage : ComponentBase
{
	/// <summary>
	/// Holds the snapshot last read by Load. It is replaced as a whole and is never edited in place
	/// here.
	/// </summary>
	private IReadOnlyList<JournalEntry> _entries = Array.Empty<JournalEntry>();
	/// <summary>
	/// True while RunAsync awaits the runner; it disables "Send nu" so this button can't start a
	/// second run meanwhile.
	/// </summary>
	private bool _busy;

	[Inject]
	private SaperaSession Session { get; set; } = default!;

	[Inject]
	private JournalRunner Runner { get; set; } = default!;

	[Inject]
	private ChangeJournal Journal { get; set; } = default!;

	[Inject]
	private UiErrors Errors { get; set; } = default!;

	[Inject]
	private Texts T { get; set; } = default!;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "mobile-page");

		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "mobile-toolbar");
		builder.OpenElement(4, "h2");
		builder.AddContent(5, T["Ændringer"]);
		builder.CloseElement();
		builder.AddMarkupContent(6, "\n\t\t");
		builder.OpenElement(7, "button");
		builder.AddAttribute(8, "class", "pos-secondary");
		// Disabled when the session is offline or a run is in progress.
		builder.AddAttribute(9, "disabled", !Session.IsOnline || _busy);
		builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RunAsync));
		builder.AddContent(11, T["Send nu"]);
		builder.CloseElement();
		builder.CloseElement();

		// With no entries the empty-state text shows and the loop below renders nothing.
		if (_entries.Count == 0)
		{
			builder.OpenElement(12, "p");
			builder.AddAttribute(13, "class", "pos-empty");
			builder.AddContent(14, T["Ingen ændringer endnu."]);
			builder.CloseElement();
		}

		foreach (var entry in _entries)
		{
			// Only Changed and Rejected entries get the warning style and the action buttons
			// below.
			var needsAction = entry.State is JournalState.Changed or JournalState.Rejected;

			builder.OpenElement(15, "div");
			builder.AddAttribute(16, "class", "mobile-card " + (needsAction ? "mobile-card-warn" : ""));

			builder.OpenElement(17, "div");
			builder.AddAttribute(18, "class", "mobile-card-head");
			builder.OpenElement(19, "strong");
			builder.AddContent(20, entry.Description);
			builder.CloseElement();
			builder.AddMarkupContent(21, "\n\t\t\t\t");
			builder.OpenElement(22, "span");
			builder.AddAttribute(23, "class", "pos-tag");
			builder.AddContent(24, StateText(entry));
			builder.CloseElement();
			builder.CloseElement();
			builder.AddMarkupContent(25, "\n\t\t\t");

			builder.OpenElement(26, "small");
			// Day-month and 24-hour time, with no year. The Result, when present, is appended
			// after a dot separator.
			builder.AddContent(27, entry.CreatedAt.ToString("dd-MM HH:mm"));
			var result = entry.Result;
			builder.AddContent(28, result != null ? " · " + result : "");
			builder.CloseElement();

			var message = entry.Message;
			if (message != null)
			{
				builder.OpenElement(29, "p");
				builder.AddAttribute(30, "class", "pos-error");
				builder.AddContent(31, message);
				builder.CloseElement();
			}

			// Take-over is offered only for pending entries that belong to another user, and only
			// while someone is logged in. The captured login supplies the user name the click
			// handler passes on.
			if (entry.State == JournalState.Pending && !entry.BelongsTo(Session.Login?.UserId) && Session.Login is { } login)
			{
				builder.OpenElement(32, "div");
				builder.AddAttribute(33, "class", "mobile-card-actions");
				builder.OpenElement(34, "button");
				builder.AddAttribute(35, "class", "pos-secondary mobile-journal-take-over");
				builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => TakeOverAsync(entry, login.UserName)));
				builder.AddContent(37, T["Overtag"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			if (needsAction)
			{
				builder.OpenElement(38, "div");
				builder.AddAttribute(39, "class", "mobile-card-actions");
				// A Changed entry is retried with ignorePrecondition true and a Rejected one with
				// false.
				if (entry.State == JournalState.Changed)
				{
					builder.OpenElement(40, "button");
					builder.AddAttribute(41, "class", "pos-secondary");
					builder.AddAttribute(42, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(entry, true)));
					builder.AddContent(43, T["Gennemfør alligevel"]);
					builder.CloseElement();
				}
				else
				{
					builder.OpenElement(44, "button");
					builder.AddAttribute(45, "class", "pos-secondary");
					builder.AddAttribute(46, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RetryAsync(entry, false)));
					builder.AddContent(47, T["Prøv igen"]);
					builder.CloseElement();
				}
				builder.OpenElement(48, "button");
				builder.AddAttribute(49, "class", "pos-secondary pos-danger");
				builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Drop(entry)));
				builder.AddContent(51, T["Drop ændringen"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			builder.CloseElement();
		}

		builder.CloseElement();
	}

	protected override void OnInitialized()
	{
		Load();
	}

	private void Load()
	{
		_entries = Journal.Recent(100);
	}

	/// <summary>
	/// The finally block resets _busy and reloads even if the runner throws. The button then
	/// re-enables and the list shows whatever states the runner wrote, while the exception still
	/// propagates.
	/// </summary>
	private async Task RunAsync()
	{
		_busy = true;
		try { await Runner.RunAsync(); }
		finally { _busy = false; Load(); }
	}

	/// <summary>
	/// The journal is updated before the runner starts, so this run picks up the retried entry.
	/// </summary>
	private async Task RetryAsync(JournalEntry entry, bool ignorePrecondition)
	{
		Journal.Retry(entry.Id, ignorePrecondition);
		await RunAsync();
	}

	private async Task TakeOverAsync(JournalEntry entry, string userName)
	{
		// The note names the previous user, the new user and the local time as dd-MM HH:mm.
		Journal.TakeOver(entry.Id, T.Format("overtaget fra {0} af {1} {2}", entry.UserName, userName, DateTime.Now.ToString("dd-MM HH:mm")));
		await RunAsync();
	}

	/// <summary>
	/// Marks the entry Dropped with a local message and null as the last argument, then reloads;
	/// nothing is sent.
	/// </summary>
	private void Drop(JournalEntry entry)
	{
		Journal.Mark(entry.Id, JournalState.Dropped, T["Droppet på enheden"], null);
		Load();
	}

	/// <summary>
	/// Pending reads "Venter" for the current user's own entries and otherwise names the user it
	/// waits on. Any state not listed falls back to its enum name.
	/// </summary>
	private string StateText(JournalEntry entry) => entry.State switch
	{
		JournalState.Pending => entry.BelongsTo(Session.Login?.UserId) ? T["Venter"] : T.Format("Venter på {0}", entry.UserName),
		JournalState.Sent => T["I Sapera"],
		JournalState.Changed => T["Ændret i Sapera"],
		JournalState.Rejected => T["Afvist"],
		JournalState.Dropped => T["Droppet"],
		_ => entry.State.ToString()
	};
}
