/*
 * Lists the saved tab setups for one container and lets the user apply one or save the current tab
 * visibility under a name. Setups load once in OnInitializedAsync, and only when online. Choosing
 * a setup turns its hidden list into a list of visible tabs and passes it to OnChosen. Saving for
 * oneself or for everyone calls SaveSetupAsync directly. Saving for groups first loads the group
 * list, the checkboxes fill _chosenGroups, and a further button saves with those ids. A successful
 * save clears the name and the group choice and reloads the setups, while any failure is reported
 * and shown in the panel.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
///  The Sapera container's tab setups — picking one decides which tabs show.
///  Saving stores the visibility as it is right now, for oneself, for chosen
///  groups or for everyone.
/// </summary>
public class SaperaTabSetups : ComponentBase
{
	[Parameter, EditorRequired]
	public EventCallback<IReadOnlyList<string>> OnChosen { get; set; }

	[Parameter, EditorRequired]
	public string Container { get; set; } = "";

	[Parameter, EditorRequired]
	public IReadOnlyList<string> AllTabs { get; set; } = [];

	/// <summary>
	/// The tabs a setup controls: when choosing, tabs outside this set are always kept visible, and
	/// when saving, only tabs in this set are sent.
	/// </summary>
	[Parameter, EditorRequired]
	public IReadOnlySet<string> SaperaTabs { get; set; } = new HashSet<string>();

	/// <summary>
	/// The tabs visible right now, passed unchanged to SaveSetupAsync.
	/// </summary>
	[Parameter, EditorRequired]
	public IReadOnlyList<string> Visible { get; set; } = [];

	[Inject]
	private RegisterAccess Access { get; set; }

	[Inject]
	private TabChoices TabChoice { get; set; }

	[Inject]
	private UiErrors Errors { get; set; }

	[Inject]
	private Texts T { get; set; }

	/// <summary>
	/// Null while offline, before loading, or after a failed load; an empty list also hides the
	/// heading and the list.
	/// </summary>
	private IReadOnlyList<TabSetup> _setups;
	private readonly HashSet<int> _chosenGroups = [];
	private string _name = "";
	/// <summary>
	/// Null hides the group picker; ChooseGroupsAsync sets it and a successful save clears it.
	/// </summary>
	private IReadOnlyList<(int Id, string Name)> _groups;
	private bool _busy;
	private string _message;
	private string _error;

	protected override void BuildRenderTree( RenderTreeBuilder builder )
	{
		builder.OpenElement( 0, "div" );
		builder.AddAttribute( 1, "class", "tab-setups" );
		// Offline only this notice renders, and the setups are loaded only if the component is
		// online when initialised.
		if ( !Access.IsOnline ) {
			builder.OpenElement( 2, "p" );
			builder.AddAttribute( 3, "class", "pos-muted" );
			builder.AddContent( 4, T["Opsætninger i Sapera kræver forbindelse."] );
			builder.CloseElement();
		}
		else {
			if ( _setups is { Count: > 0 } setups ) {
				builder.OpenElement( 5, "h4" );
				builder.AddAttribute( 6, "class", "grid-dialog-section" );
				builder.AddContent( 7, T["Opsætninger i Sapera"] );
				builder.CloseElement();
				builder.AddMarkupContent( 8, "\n\t\t\t" );
				builder.OpenElement( 9, "div" );
				builder.AddAttribute( 10, "class", "tab-setups-list" );
				foreach ( var setup in setups ) {
					builder.OpenElement( 11, "button" );
					builder.AddAttribute( 12, "class", "pos-secondary tab-setup" );
					// The foreach variable is fresh on each pass, so each button's lambda applies
					// its own setup.
					builder.AddAttribute( 13, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => ChooseAsync( setup ) ) );
					builder.AddContent( 14, setup.Name );
					builder.CloseElement();
				}
				builder.CloseElement();
			}
			builder.OpenElement( 15, "h4" );
			builder.AddAttribute( 16, "class", "grid-dialog-section" );
			builder.AddContent( 17, T["Gem valget i Sapera"] );
			builder.CloseElement();
			builder.AddMarkupContent( 18, "\n\t\t" );
			builder.OpenElement( 19, "div" );
			builder.AddAttribute( 20, "class", "pos-line-edit" );
			builder.OpenElement( 21, "input" );
			builder.AddAttribute( 22, "class", "pos-field tab-setup-name" );
			builder.AddAttribute( 23, "data-no-dirty" );
			builder.AddAttribute( 24, "placeholder", T["Navn"] );
			builder.AddAttribute( 25, "autocomplete", "off" );
			builder.AddAttribute( 26, "value", BindConverter.FormatValue( _name ) );
			// The binder writes _name on every keystroke, so the save buttons enable and disable
			// as the user types.
			builder.AddAttribute( 27, "oninput", EventCallback.Factory.CreateBinder( this, (string value) => _name = value, _name ) );
			builder.SetUpdatesAttributeName( "value" );
			builder.CloseElement();
			builder.AddMarkupContent( 28, "\n\t\t\t" );
			builder.OpenElement( 29, "button" );
			builder.AddAttribute( 30, "class", "pos-secondary tab-setup-save-mine" );
			// A blank or whitespace-only name disables all three save buttons; the name is trimmed
			// on save, so "  A " is stored as "A".
			builder.AddAttribute( 31, "disabled", _busy || string.IsNullOrWhiteSpace( _name ) );
			builder.AddAttribute( 32, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => SaveAsync( false ) ) );
			builder.AddContent( 33, T["Gem for mig"] );
			builder.CloseElement();
			builder.AddMarkupContent( 34, "\n\t\t\t" );
			builder.OpenElement( 35, "button" );
			builder.AddAttribute( 36, "class", "pos-secondary tab-setup-save-groups" );
			builder.AddAttribute( 37, "disabled", _busy || string.IsNullOrWhiteSpace( _name ) );
			builder.AddAttribute( 38, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, ChooseGroupsAsync ) );
			builder.AddContent( 39, T["Gem for grupper …"] );
			builder.CloseElement();
			builder.AddMarkupContent( 40, "\n\t\t\t" );
			builder.OpenElement( 41, "button" );
			builder.AddAttribute( 42, "class", "pos-secondary tab-setup-save-all" );
			builder.AddAttribute( 43, "disabled", _busy || string.IsNullOrWhiteSpace( _name ) );
			builder.AddAttribute( 44, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => SaveAsync( true ) ) );
			builder.AddContent( 45, T["Gem for alle"] );
			builder.CloseElement();
			builder.CloseElement();
			if ( _groups is { } groups ) {
				builder.OpenElement( 46, "div" );
				builder.AddAttribute( 47, "class", "tab-setup-groups" );
				foreach ( var (id, name) in groups ) {
					builder.OpenElement( 48, "label" );
					builder.AddAttribute( 49, "class", "pos-check grid-columns-row" );
					builder.OpenElement( 50, "input" );
					builder.AddAttribute( 51, "type", "checkbox" );
					builder.AddAttribute( 52, "checked", _chosenGroups.Contains( id ) );
					// Only a boolean true counts as checked; any other value removes the group.
					builder.AddAttribute( 53, "onchange", EventCallback.Factory.Create<ChangeEventArgs>( this, (ChangeEventArgs e) => ToggleGroup( id, e.Value is true ) ) );
					builder.CloseElement();
					builder.AddContent( 54, " " );
					builder.AddContent( 55, name );
					builder.CloseElement();
				}
				builder.OpenElement( 56, "button" );
				builder.AddAttribute( 57, "class", "pos-secondary tab-setup-groups-save" );
				// Stays disabled until at least one group is checked.
				builder.AddAttribute( 58, "disabled", _busy || _chosenGroups.Count == 0 );
				// ToList passes a snapshot of the chosen ids rather than the live set.
				builder.AddAttribute( 59, "onclick", EventCallback.Factory.Create<MouseEventArgs>( this, () => SaveAsync( false, _chosenGroups.ToList() ) ) );
				builder.AddContent( 60, T["Gem for de valgte grupper"] );
				builder.CloseElement();
				builder.CloseElement();
			}
			if ( _message != null ) {
				builder.OpenElement( 61, "p" );
				builder.AddAttribute( 62, "class", "pos-hint" );
				builder.AddContent( 63, _message );
				builder.CloseElement();
			}
			if ( _error != null ) {
				builder.OpenElement( 64, "p" );
				builder.AddAttribute( 65, "class", "pos-error" );
				builder.AddContent( 66, _error );
				builder.CloseElement();
			}
		}
		builder.CloseElement();
	}

	protected override async Task OnInitializedAsync()
	{
		if ( !Access.IsOnline ) {
			return;
		}
		try {
			_setups = await TabChoice.SetupsAsync( Container );
		} catch ( Exception exception ) when ( exception is not OutOfMemoryException ) {
			_error = Errors.Report( exception );
		}
	}

	/// <summary>
	/// A tab is kept when it is outside SaperaTabs or absent from setup.Hidden, in AllTabs order;
	/// e.g. AllTabs [A,B,C], SaperaTabs {B,C}, Hidden {C} gives [A,B].
	/// </summary>
	private async Task ChooseAsync( TabSetup setup )
	{
		// the setup decides which offered tabs show — the rest are hidden
		await OnChosen.InvokeAsync( AllTabs.Where( it => !SaperaTabs.Contains( it ) || !setup.Hidden.Contains( it ) ).ToList() );
	}

	/// <summary>
	/// Only loads the groups to show the picker and saves nothing; the save buttons stay disabled
	/// while it runs.
	/// </summary>
	private async Task ChooseGroupsAsync()
	{
		_busy = true;
		_error = null;
		try {
			_groups = await TabChoice.GroupsAsync();
		} catch ( Exception exception ) when ( exception is not OutOfMemoryException ) {
			_error = Errors.Report( exception );
		}
		finally {
			_busy = false;
		}
	}

	/// <summary>
	/// HashSet makes a repeated add or a remove of an absent id harmless.
	/// </summary>
	private void ToggleGroup( int id, bool chosen )
	{
		if ( chosen ) {
			_chosenGroups.Add( id );
		}
		else {
			_chosenGroups.Remove( id );
		}
	}

	/// <summary>
	/// The buttons call this with false and no ids for the user's own setup, with true for
	/// everyone, and with false plus the chosen ids for groups.
	/// </summary>
	private async Task SaveAsync( bool forEveryone, IReadOnlyList<int> groupIds = null )
	{
		_busy = true;
		_error = null;
		_message = null;
		try {
			await TabChoice.SaveSetupAsync(
				Container,
				_name.Trim(),
				forEveryone,
				AllTabs.Where( SaperaTabs.Contains ).ToList(),
				Visible,
				groupIds );
			// The message is built from the name before the next line clears it.
			_message = T.Format( "\"{0}\" er gemt i Sapera.", _name.Trim() );
			_name = "";
			_groups = null;
			_chosenGroups.Clear();
			// Reloads so the new setup appears in the list; if the reload fails, the success
			// message and the error both show.
			_setups = await TabChoice.SetupsAsync( Container );
		} catch ( Exception exception ) when ( exception is not OutOfMemoryException ) {
			_error = Errors.Report( exception );
		}
		finally {
			// In finally, so the buttons are enabled again whether the save succeeded or failed.
			_busy = false;
		}
	}
}
