/*
 * Lists the store's posting drafts and switches between three views: that list, an entries editor
 * for one draft, and a dialog for creating or editing a draft. Private fields drive the switching;
 * each click handler sets them, and Blazor then re-renders. The list is fetched through
 * PostingDrafts on start and fetched again after the editor is closed, after a dialog save and
 * after a delete, so the names and line counts shown come from the latest fetch. When a voucher is
 * supplied, the draft whose Id equals the voucher's DraftId is opened right after the first load.
 * Deleting takes two steps: a row's delete button only marks the draft, and a separate confirm
 * button makes the call.
 */
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>The bookkeeping screen's list of Sapera posting drafts. Each row
/// shows the draft's name, its code and its number of lines, and whether it is
/// posted automatically. A draft opens in the entries editor, and can be
/// created, edited or deleted from here.</summary>
public class BookkeepingPage : ComponentBase
{
	[Inject] private PostingDrafts Books { get; set; } = default!;
	[Inject] private UiErrors Errors { get; set; } = default!;
	[Inject] private Store.Localization.Texts T { get; set; } = default!;

	/// <summary>The downloaded voucher being bookkept, when the screen was
	/// opened with one. Picks the draft to open, and its line prefills that
	/// draft.</summary>
	[Parameter] public MailVoucher? Voucher { get; set; }

	/// <summary>
	/// Null until the first fetch ends, which renders the loading text. Every failed fetch sets
	/// this to an empty list, so the empty-list text then shows beside the error instead of the
	/// loading text staying on screen.
	/// </summary>
	private IReadOnlyList<DraftSummary>? _drafts;
	/// <summary>
	/// While set, the whole list view is replaced by the entries editor for this draft; only
	/// BackAsync clears it.
	/// </summary>
	private DraftSummary? _open;
	/// <summary>
	/// The dialog shows while this is set or _creating is true. A null value with _creating true
	/// means create mode. Every handler sets the two together, so only one mode holds at a time.
	/// </summary>
	private DraftSummary? _editing;
	/// <summary>
	/// The row waiting for delete confirmation; DeleteAsync reads it and clears it.
	/// </summary>
	private DraftSummary? _confirmDelete;
	private bool _creating;
	/// <summary>
	/// Shown above the list. LoadAsync clears it at the start of each fetch, so an old message goes
	/// away on reload.
	/// </summary>
	private string? _error;

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "section");
		builder.AddAttribute(1, "class", "pos-page ledger-page");

		if (_open is { } open)
		{
			builder.OpenComponent<DraftEntriesEditor>(2);
			builder.AddComponentParameter(3, "Draft", open);
			// The voucher's line is passed only when the opened draft is the voucher's own. With a
			// voucher DraftId of 7, opening draft 7 prefills it, and opening draft 3 from the list
			// passes null.
			builder.AddComponentParameter(4, "Prefill",
				Voucher?.DraftId == open.Id ? Voucher!.Line : null);
			builder.AddComponentParameter(5, "OnBack",
				EventCallback.Factory.Create(this, BackAsync));
			// Keying on the draft id makes Blazor build a fresh editor when a different draft is
			// opened, instead of reusing the previous instance with new parameters.
			builder.SetKey(open.Id);
			builder.CloseComponent();
		}
		else
		{
			builder.OpenElement(6, "div");
			builder.AddAttribute(7, "class", "pos-page-head");
			builder.OpenElement(8, "h2");
			builder.AddContent(9, T["Posteringskladder"]);
			builder.OpenComponent<HelpLink>(10);
			builder.AddComponentParameter(11, "Tag", "ScreenAccountingDraftList");
			builder.CloseComponent();
			builder.CloseElement();
			builder.AddMarkupContent(12, "\n");
			builder.OpenElement(13, "button");
			builder.AddAttribute(14, "class", "pos-primary pos-icon-button pos-create draft-new");
			builder.AddAttribute(15, "data-hotkey", "Alt+N F1");
			builder.AddAttribute(16, "title", T["Ny kladde"]);
			builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
			{
				// Clearing _editing puts the dialog in create mode, because it then receives a
				// null Draft.
				_editing = null;
				_creating = true;
			}));
			builder.OpenComponent<Icon>(18);
			builder.AddComponentParameter(19, "Name", "plus");
			builder.AddComponentParameter(20, "Size", 26);
			builder.CloseComponent();
			builder.CloseElement();
			builder.CloseElement();

			if (_error is not null)
			{
				builder.OpenElement(21, "p");
				builder.AddAttribute(22, "class", "pos-error");
				builder.AddContent(23, _error);
				builder.CloseElement();
			}

			// Cancel only unmarks the row; the confirm button runs DeleteAsync.
			if (_confirmDelete is { } target)
			{
				builder.OpenElement(24, "div");
				builder.AddAttribute(25, "class", "pos-card-section ledger-confirm");
				builder.OpenElement(26, "span");
				builder.AddContent(27, T.Format("Slet {0}?", target.Name));
				builder.CloseElement();
				builder.AddMarkupContent(28, "\n");
				builder.OpenElement(29, "button");
				builder.AddAttribute(30, "class", "pos-secondary");
				builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
				{
					_confirmDelete = null;
				}));
				builder.AddContent(32, T["Annullér"]);
				builder.CloseElement();
				builder.AddMarkupContent(33, "\n");
				builder.OpenElement(34, "button");
				builder.AddAttribute(35, "class", "pos-primary pos-danger draft-delete-confirm");
				builder.AddAttribute(36, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, DeleteAsync));
				builder.AddContent(37, T["Slet"]);
				builder.CloseElement();
				builder.CloseElement();
			}

			if (_drafts is null)
			{
				builder.OpenElement(38, "p");
				builder.AddAttribute(39, "class", "pos-muted");
				builder.AddContent(40, T["Henter kladder …"]);
				builder.CloseElement();
			}
			else if (_drafts.Count == 0)
			{
				builder.OpenElement(41, "p");
				builder.AddAttribute(42, "class", "pos-muted");
				builder.AddContent(43, T["Butikken har ingen posteringskladder."]);
				builder.CloseElement();
			}
			else
			{
				builder.OpenElement(44, "div");
				builder.AddAttribute(45, "class", "ledger-drafts");
				// Each iteration has its own item variable, so the click lambdas below capture
				// that row's draft.
				foreach (DraftSummary item in _drafts)
				{
					builder.OpenElement(46, "div");
					builder.AddAttribute(47, "class", "ledger-draft-row");

					builder.OpenElement(48, "button");
					builder.AddAttribute(49, "class", "pos-history-row ledger-draft");
					builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
					{
						_open = item;
					}));
					builder.OpenElement(51, "span");
					builder.AddAttribute(52, "class", "pos-history-number");
					builder.AddContent(53, item.Name);
					builder.CloseElement();
					builder.AddMarkupContent(54, "\n");
					builder.OpenElement(55, "span");
					builder.AddAttribute(56, "class", "pos-muted");
					builder.AddContent(57, item.Identifier);
					builder.CloseElement();
					builder.AddMarkupContent(58, "\n");
					builder.OpenElement(59, "span");
					builder.AddAttribute(60, "class", "ledger-draft-count");
					builder.AddContent(61, T.Format("{0} linjer", item.LineCount));
					builder.CloseElement();
					if (item.IsAutoBook)
					{
						builder.OpenElement(62, "span");
						builder.AddAttribute(63, "class", "pos-badge");
						builder.AddContent(64, T["Bogføres automatisk"]);
						builder.CloseElement();
					}
					builder.CloseElement();

					builder.AddMarkupContent(65, "\n");
					builder.OpenElement(66, "button");
					builder.AddAttribute(67, "class", "pos-link draft-edit");
					builder.AddAttribute(68, "title", T["Ret kladde"]);
					builder.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
					{
						_editing = item;
						_creating = false;
					}));
					builder.AddContent(70, T["Ret"]);
					builder.CloseElement();

					builder.AddMarkupContent(71, "\n");
					builder.OpenElement(72, "button");
					builder.AddAttribute(73, "class", "pos-link draft-delete");
					builder.AddAttribute(74, "title", T["Slet kladde"]);
					builder.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
					{
						_confirmDelete = item;
					}));
					builder.AddContent(76, T["Slet"]);
					builder.CloseElement();

					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}

		builder.CloseElement();

		// Rendered after the section closes, so the dialog overlays whichever view is showing.
		if (_creating || _editing is not null)
		{
			builder.OpenComponent<DraftDialog>(77);
			builder.AddComponentParameter(78, "Draft", _editing);
			builder.AddComponentParameter(79, "OnClose", EventCallback.Factory.Create(this, () =>
			{
				// Closing without saving resets both flags and keeps the list as last fetched.
				_editing = null;
				_creating = false;
			}));
			builder.AddComponentParameter(80, "OnSaved", EventCallback.Factory.Create(this, SavedAsync));
			builder.CloseComponent();
		}
	}

	protected override async Task OnInitializedAsync()
	{
		await LoadAsync();
		// This runs after the load so the match can be made. If no draft has the voucher's
		// DraftId, or a failed fetch left an empty list, _open stays null and the list shows.
		if (Voucher is not null)
			_open = _drafts?.FirstOrDefault(it => it.Id == Voucher.DraftId);
	}

	private async Task LoadAsync()
	{
		_error = null;
		try
		{
			_drafts = await Books.DraftsAsync();
		}
		catch (JalbeZa.OfflineException)
		{
			_drafts = Array.Empty<DraftSummary>();
			_error = T["Sapera kan ikke nås lige nu. Bogføringen kræver forbindelse."];
		}
		catch (Exception exception)
		{
			_drafts = Array.Empty<DraftSummary>();
			_error = Errors.Report(exception);
		}
	}

	private async Task BackAsync()
	{
		// Clearing _open brings the list back, and the reload refreshes it from the store.
		_open = null;
		await LoadAsync();
	}

	private async Task SavedAsync()
	{
		_editing = null;
		_creating = false;
		await LoadAsync();
	}

	private async Task DeleteAsync()
	{
		// Captured and cleared before the awaited call, so the confirmation box is gone while the
		// delete runs, and a repeated confirm finds null and returns.
		DraftSummary? target = _confirmDelete;
		if (target is null)
			return;

		_confirmDelete = null;
		try
		{
			// The delete call returns a message rather than throwing for some outcomes; it is
			// shown as the error. It is kept across the reload right after, unless the reload
			// reports an error of its own.
			string? message = await Books.DeleteDraftAsync(target.Id);
			await LoadAsync();
			_error ??= message;
		}
		catch (Exception exception)
		{
			// LoadAsync handles its own failures, so this catches what DeleteDraftAsync throws;
			// the list is then not reloaded.
			_error = Errors.Report(exception);
		}
	}
}
