/*
 * A Blazor dialog, with its render tree built by hand, that loads the label drafts when it opens,
 * lets the user pick one or create a new one, and then files the label. Filing goes either through
 * LabelDrafts.AddAsync with a local quantity or through the Add callback with the chosen draft id.
 * Every async step runs through RunAsync, which manages the shared _busy and _error state. On
 * success it passes a message to OnAdded and then invokes OnClose, so the parent receives the
 * result before it closes the dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// "Tilføj til labelkladde" dialog: picks (or creates) a label draft and
/// files a label for the variant/instance in it with a chosen quantity.
/// Needs Sapera online - drafts are Sapera-persisted.
/// </summary>
public class AddToLabelDraftDialog : ComponentBase
{
	[Inject] private LabelDrafts Drafts { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;
	/// <summary>Product/variant to label. Ignored when <see cref="Add"/> is supplied.</summary>
	[Parameter] public int ProductId { get; set; }
	[Parameter] public int? VariantId { get; set; }
	/// <summary>The scanned unit - fill this, not the variant alone, when labeling a virt. product.</summary>
	[Parameter] public int? InstanceId { get; set; }
	/// <summary>Name shown in the dialog.</summary>
	[Parameter, EditorRequired] public string Name { get; set; } = "";
	/// <summary>Preset label count.</summary>
	[Parameter] public int Quantity { get; set; } = 1;
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }
	/// <summary>Called with the confirmation text, or with the result of <see cref="Add"/>.</summary>
	[Parameter] public EventCallback<string> OnAdded { get; set; }
	/// <summary>Overrides filing - e.g. create the variant first. null = file in the chosen draft.</summary>
	[Parameter] public Func<int, Task<string>>? Add { get; set; }

	/// <summary>
	/// Null while the list is still loading or after loading failed; the render tells the two apart
	/// by whether _error is set.
	/// </summary>
	private IReadOnlyList<LabelDraftSummary>? _drafts;
	/// <summary>
	/// The selected draft. While it is null the Add button stays disabled, which lets AddAsync use
	/// _draftId!.Value.
	/// </summary>
	private int? _draftId;
	private string? _error;
	private bool _busy;
	/// <summary>
	/// A local copy of Quantity, kept at 1 or more by OnInitializedAsync and the minus button.
	/// </summary>
	private int _quantity = 1;
	private string _newName = "";

	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "pos-overlay");
		builder.OpenElement(2, "div");
		builder.AddAttribute(3, "class", "pos-dialog");
		// Stops clicks inside the dialog from bubbling up to the surrounding overlay element.
		builder.AddEventStopPropagationAttribute(4, "onclick", true);

		builder.OpenElement(5, "h2");
		builder.AddContent(6, T["Tilføj til labelkladde"]);
		builder.CloseElement();
		builder.OpenElement(8, "p");
		builder.AddContent(9, Name);
		builder.CloseElement();

		// The loading text shows only while there is neither a list nor an error. If the first
		// load fails, only the error and the action buttons render.
		if (_drafts == null && _error == null)
		{
			builder.OpenElement(10, "p");
			builder.AddAttribute(11, "class", "pos-muted");
			builder.AddContent(12, T["Henter labelkladder …"]);
			builder.CloseElement();
		}
		else if (_drafts != null)
		{
			builder.OpenElement(13, "div");
			builder.AddAttribute(14, "class", "pos-cash");
			foreach (var draft in _drafts)
			{
				builder.OpenElement(15, "button");
				builder.AddAttribute(16, "class", draft.Id == _draftId ? "pos-chosen" : "");
				// foreach gives each iteration its own draft variable, so each button's lambda
				// selects its own draft.
				builder.AddAttribute(17, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _draftId = draft.Id));
				builder.AddContent(18, draft.Name);
				builder.AddContent(19, " (");
				builder.AddContent(20, draft.EntriesCount);
				builder.AddContent(21, ")");
				builder.CloseElement();
			}
			builder.CloseElement();

			builder.OpenElement(23, "form");
			builder.AddAttribute(24, "class", "pos-settings-row");
			builder.AddAttribute(25, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, CreateAsync));
			builder.OpenElement(26, "span");
			builder.AddContent(27, T["Ny kladde"]);
			builder.CloseElement();
			builder.OpenElement(29, "input");
			builder.AddAttribute(30, "data-scan", "field");
			builder.AddAttribute(31, "class", "pos-field");
			builder.AddAttribute(32, "placeholder", T["Navn på ny labelkladde"]);
			builder.AddAttribute(33, "autocomplete", "off");
			builder.AddAttribute(34, "value", BindConverter.FormatValue(_newName));
			// Updates _newName on every keystroke, which re-evaluates the disabled state of the
			// Create button.
			builder.AddAttribute(35, "oninput", EventCallback.Factory.CreateBinder(this, value => _newName = value, _newName));
			builder.SetUpdatesAttributeName("value");
			builder.CloseElement();
			builder.OpenElement(37, "button");
			builder.AddAttribute(38, "type", "submit");
			builder.AddAttribute(39, "class", "pos-secondary");
			builder.AddAttribute(40, "disabled", string.IsNullOrWhiteSpace(_newName));
			builder.AddContent(41, T["Opret"]);
			builder.CloseElement();
			builder.CloseElement();

			// The quantity stepper appears only for direct filing, because the Add callback path
			// never reads _quantity.
			if (Add == null)
			{
				builder.OpenElement(42, "div");
				builder.AddAttribute(43, "class", "pos-qty");
				builder.OpenElement(44, "span");
				builder.AddContent(45, T["Antal labels"]);
				builder.CloseElement();
				builder.OpenElement(47, "button");
				// Decrement is clamped at 1; the plus button has no upper limit.
				builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _quantity = Math.Max(1, _quantity - 1)));
				builder.AddAttribute(49, "disabled", _quantity <= 1);
				builder.AddContent(50, "−");
				builder.CloseElement();
				builder.OpenElement(52, "strong");
				builder.AddContent(53, _quantity);
				builder.CloseElement();
				builder.OpenElement(55, "button");
				builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _quantity++));
				builder.AddContent(57, "+");
				builder.CloseElement();
				builder.CloseElement();
			}
		}

		if (_error != null)
		{
			builder.OpenElement(58, "p");
			builder.AddAttribute(59, "class", "pos-error");
			builder.AddContent(60, _error);
			builder.CloseElement();
		}

		builder.OpenElement(61, "div");
		builder.AddAttribute(62, "class", "pos-actions");
		builder.OpenElement(63, "button");
		builder.AddAttribute(64, "class", "pos-secondary");
		builder.AddAttribute(65, "data-hotkey", "Escape");
		builder.AddAttribute(66, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.AddContent(67, T["Annullér"]);
		builder.CloseElement();
		builder.OpenElement(69, "button");
		builder.AddAttribute(70, "class", "pos-primary label-draft-add");
		// Disabled while a call is running, to prevent double filing, and while no draft is
		// chosen.
		builder.AddAttribute(71, "disabled", _busy || !_draftId.HasValue);
		builder.AddAttribute(72, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, AddAsync));
		builder.AddContent(73, _busy ? T["Tilføjer …"] : T["Tilføj"]);
		builder.CloseElement();
		builder.CloseElement();

		builder.CloseElement();
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		// Negative or zero presets are raised to 1, so Quantity = 0 starts the counter at 1.
		_quantity = Math.Max(1, Quantity);
		await RunAsync(async () =>
		{
			_drafts = await Drafts.ListAsync();
			// Preselects the last used draft if it is still in the list, otherwise the first
			// draft, otherwise null for an empty list. With an empty list, Add stays disabled
			// until a draft is created.
			_draftId = _drafts.FirstOrDefault(it => it.Id == Drafts.LastDraftId)?.Id
				?? _drafts.FirstOrDefault()?.Id;
		});
	}

	private Task CreateAsync() => RunAsync(async () =>
	{
		var draft = await Drafts.CreateAsync(_newName);
		// Appends the new draft locally instead of reloading the list, then selects it and clears
		// the name field.
		_drafts = (_drafts ?? Array.Empty<LabelDraftSummary>()).Append(draft).ToArray();
		_draftId = draft.Id;
		_newName = "";
	});

	private Task AddAsync() => RunAsync(async () =>
	{
		// Falls back to a generic name in the confirmation text if the selected id is not found in
		// the list.
		var draftName = _drafts?.FirstOrDefault(it => it.Id == _draftId)?.Name ?? "labelkladden";
		if (Add != null)
		{
			// Marks the draft through Used, then awaits Add and forwards the string it returns to
			// OnAdded.
			Drafts.Used(_draftId!.Value);
			await OnAdded.InvokeAsync(await Add(_draftId.Value));
		}
		else
		{
			await Drafts.AddAsync(_draftId!.Value, ProductId, VariantId, _quantity, InstanceId);
			// Chooses singular or plural text: a quantity of 1 gives the "label" form, 3 gives
			// "labels".
			await OnAdded.InvokeAsync(_quantity == 1
				? T.Format("{0} label tilføjet til {1}", _quantity, draftName)
				: T.Format("{0} labels tilføjet til {1}", _quantity, draftName));
		}
		// Reached only on success. An exception skips this line, so the dialog stays open and
		// shows the error.
		await OnClose.InvokeAsync();
	});

	/// <summary>
	/// Shared wrapper for the load, create and add steps: it sets _busy and clears the old error
	/// before running the action, then resets _busy in finally.
	/// </summary>
	private async Task RunAsync(Func<Task> action)
	{
		_busy = true;
		_error = null;
		try
		{
			await action();
		}
		catch (OfflineException)
		{
			// Offline failures get a fixed connection message.
			_error = T["Sapera kan ikke nås lige nu. Labelkladder kræver forbindelse."];
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Other exceptions, except OutOfMemoryException, are passed to Errors.Report, and its
			// returned text is shown; OutOfMemoryException propagates.
			_error = Errors.Report(ex);
		}
		finally
		{
			_busy = false;
		}
	}
}
