/*
 * Draws the open work tabs as a row of show and close buttons and hands each click to the parent
 * through OnShow or OnClose, without changing the list itself. Active and Next are matched by
 * reference, so the parent must pass the same WorkTab instances that are in Tabs. The component
 * subscribes to the BackTrail report event when it starts and unsubscribes in Dispose, redrawing
 * on each report.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Topmenuens arbejdsfane-række. Viser alle åbne skærme som faner med lukke-X.
/// </summary>
public class WorkTabBar : ComponentBase, IDisposable {
	/// <summary>De åbne faner i rækkefølge.</summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<WorkTab> Tabs { get; set; } = [];

	/// <summary>Fanens overskrift.</summary>
	[Parameter, EditorRequired]
	public Func<WorkTab, string> Label { get; set; } = null!;

	/// <summary>Fanen som Ctrl+Tab skifter til.</summary>
	[Parameter, EditorRequired]
	public WorkTab? Next { get; set; }

	/// <summary>Den aktive fane — fremhæves, og Ctrl+W lukker den.</summary>
	[Parameter, EditorRequired]
	public WorkTab? Active { get; set; }

	/// <summary>Fanen vælges.</summary>
	[Parameter]
	public EventCallback<WorkTab> OnShow { get; set; }

	/// <summary>Fanen lukkes.</summary>
	[Parameter]
	public EventCallback<WorkTab> OnClose { get; set; }

	[Inject]
	private BackTrail Trail { get; set; } = null!;
	[Inject]
	private UiErrors Errors { get; set; } = null!;
	[Inject]
	private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(RenderTreeBuilder builder) {
		builder.OpenElement(0, "nav");
		builder.AddAttribute(1, "class", "pos-worktabs");
		foreach (WorkTab tab in Tabs) {
			// This is a reference comparison, so an equal but separate WorkTab object would not be
			// treated as active.
			bool isActive = ReferenceEquals(tab, Active);
			builder.OpenElement(2, "div");
			builder.AddAttribute(3, "class", "pos-worktab " + (isActive ? "pos-worktab-on" : ""));
			// Keying by Id lets the renderer keep each tab's elements when tabs are added, closed
			// or reordered.
			builder.SetKey(tab.Id);

			builder.OpenElement(4, "button");
			builder.AddAttribute(5, "class", "pos-worktab-show");
			// The Ctrl+Tab hint is left off when the next tab is also the active one, since
			// switching to it would do nothing.
			builder.AddAttribute(6, "data-hotkey", ReferenceEquals(tab, Next) && !isActive ? "Ctrl+Tab" : null);
			builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnShow.InvokeAsync(tab)));
			builder.AddContent(8, Label(tab));
			builder.CloseElement();

			// Whitespace between the two buttons, so they are spaced as they would be in written
			// markup.
			builder.AddMarkupContent(9, "\n\t\t\t");

			builder.OpenElement(10, "button");
			builder.AddAttribute(11, "class", "pos-worktab-close");
			builder.AddAttribute(12, "title", T["Luk fane"]);
			builder.AddAttribute(13, "data-hotkey", isActive ? "Ctrl+W" : null);
			builder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnClose.InvokeAsync(tab)));
			builder.OpenComponent<Icon>(15);
			builder.AddComponentParameter(16, "Name", "x");
			builder.AddComponentParameter(17, "Size", 14);
			builder.CloseComponent();
			builder.CloseElement();

			builder.CloseElement();
		}
		builder.CloseElement();
	}

	protected override void OnInitialized() {
		// This must be paired with the removal in Dispose, or the trail keeps a reference to a
		// component that has been removed.
		Trail.Reported += Redraw;
	}

	public void Dispose() {
		Trail.Reported -= Redraw;
	}

	/// <summary>
	/// InvokeAsync moves the redraw onto the renderer's dispatcher, because the event may be raised
	/// from another context.
	/// </summary>
	private void Redraw(BackPlace before, BackPlace now) => _ = InvokeAsync(StateHasChanged);
}
