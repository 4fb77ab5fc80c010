/*
 * Shows a gear button to logged-in users that opens a dialog of settings for one organizational
 * unit, where each change is saved at once. Opening resets the dialog and loads the current values
 * from ScreenSettings. If the screen gave a Choices loader, it then loads the options of every
 * choice setting. Each change goes through SaveAsync, which stores the value, replaces it in the
 * shown list and raises OnChanged. Both paths run inside RunAsync, which disables the inputs while
 * busy and turns a failure into the message at the top of the dialog.
 */
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

// The screen settings behind the gear: a dialog shared by every screen that carries the gear.
// The settings apply to everyone in the store.
public class ScreenSettingsGear : ComponentBase
{
	// The settings to show, given by the screen.
	[Parameter, EditorRequired]
	public IReadOnlyList<ScreenSetting> Of { get; set; } = Array.Empty<ScreenSetting>();

	// The options each choice-setting can take, loaded by the screen per setting.
	[Parameter] public Func<string, Task<IReadOnlyList<ScreenSettingChoice>>>? Choices { get; set; }
	/// <summary>
	/// Options keyed by setting SystemName and filled by OpenAsync; entries are overwritten on each
	/// open but never removed, so a key stays across openings.
	/// </summary>
	Dictionary<string, IReadOnlyList<ScreenSettingChoice>> _choices = new();

	[Inject] RegisterAccess Access { get; set; } = null!;
	[Inject] ScreenSettings Settings { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Store.Localization.Texts T { get; set; } = null!;

	[Parameter, EditorRequired] public int OrganizationalUnitId { get; set; }
	[Parameter] public EventCallback OnChanged { get; set; }

	bool _open, _busy;
	string? _error;
	List<ScreenSettingValue>? _values;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// Only the gear button depends on login; the dialog renders whenever _open is set.
		if (Access.IsLoggedIn)
		{
			__builder.OpenElement(0, "button");
			__builder.AddAttribute(1, "class", "pos-icon-button screen-settings-open");
			__builder.AddAttribute(2, "title", T["Skærmindstillinger"]);
			__builder.AddAttribute<MouseEventArgs>(3, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenAsync));
			__builder.OpenComponent<Icon>(4);
			__builder.AddComponentParameter(5, "Name", "settings");
			__builder.AddComponentParameter(6, "Size", 18);
			__builder.CloseComponent();
			__builder.CloseElement();
		}
		if (_open)
		{
			__builder.OpenElement(7, "div");
			__builder.AddAttribute(8, "class", "pos-overlay");
			// A click on the backdrop closes the dialog; values already picked were saved when
			// they changed.
			__builder.AddAttribute<MouseEventArgs>(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = false));
			__builder.OpenElement(10, "div");
			__builder.AddAttribute(11, "class", "pos-dialog grid-columns screen-settings");
			// Stops clicks inside the dialog from bubbling to the backdrop, whose handler would
			// close it.
			WebRenderTreeBuilderExtensions.AddEventStopPropagationAttribute(__builder, 12, "onclick", true);
			__builder.OpenElement(13, "h2");
			__builder.AddContent(14, T["Skærmindstillinger"]);
			__builder.CloseElement();
			__builder.AddMarkupContent(15, "\n\t\t\t");
			__builder.OpenElement(16, "p");
			__builder.AddAttribute(17, "class", "pos-muted");
			__builder.AddContent(18, T["Gælder for alle i butikken, også i Sapera."]);
			__builder.CloseElement();
			if (_error != null)
			{
				__builder.OpenElement(19, "p");
				__builder.AddAttribute(20, "class", "pos-error");
				__builder.AddContent(21, _error);
				__builder.CloseElement();
			}
			// Null while loading, and also after a failed load, in which case the error above and
			// this loading text show together.
			if (_values == null)
			{
				__builder.OpenElement(22, "p");
				__builder.AddAttribute(23, "class", "pos-muted");
				__builder.AddContent(24, T["Henter …"]);
				__builder.CloseElement();
			}
			else
			{
				foreach (var value in _values)
				{
					// Bool settings become checkboxes; every other kind becomes a select.
					if (value.Setting.Kind == ScreenSettingKind.Bool)
					{
						__builder.OpenElement(25, "label");
						__builder.AddAttribute(26, "class", "pos-check grid-columns-row screen-setting");
						__builder.AddAttribute(27, "data-setting", value.Setting.SystemName);
						__builder.OpenElement(28, "input");
						__builder.AddAttribute(29, "type", "checkbox");
						__builder.AddAttribute(30, "checked", value.Bool);
						__builder.AddAttribute(31, "disabled", _busy);
						// Saves a copy of the value with the new flag; any event value other than
						// boolean true counts as false.
						__builder.AddAttribute<ChangeEventArgs>(32, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
							e => SaveAsync(value with { Bool = e.Value is true })));
						__builder.CloseElement();
						__builder.AddContent(33, " ");
						__builder.AddContent(34, T[value.Setting.Caption]);
						__builder.CloseElement();
					}
					else
					{
						__builder.OpenElement(35, "label");
						__builder.AddAttribute(36, "class", "pos-field-label grid-columns-row screen-setting");
						__builder.AddAttribute(37, "data-setting", value.Setting.SystemName);
						__builder.AddContent(38, T[value.Setting.Caption]);
						__builder.AddMarkupContent(39, "\n\t\t\t\t\t\t\t");
						__builder.OpenElement(40, "select");
						__builder.AddAttribute(41, "class", "pos-field");
						__builder.AddAttribute(42, "disabled", _busy);
						// A null Int maps to the empty string, which selects the empty first
						// option; invariant culture keeps the number free of culture formatting.
						__builder.AddAttribute(43, "value", value.Int?.ToString(CultureInfo.InvariantCulture) ?? "");
						// The empty option fails to parse and saves null, clearing the setting;
						// picking the option with value 12 saves Int = 12.
						__builder.AddAttribute<ChangeEventArgs>(44, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this,
							e => SaveAsync(value with { Int = int.TryParse(e.Value?.ToString(), out var picked) ? picked : null })));
						__builder.OpenElement(45, "option");
						__builder.AddAttribute(46, "value");
						__builder.AddContent(47, T["Ingen"]);
						__builder.CloseElement();
						// With no options loaded for this setting, only the empty option is
						// offered.
						foreach (var option in _choices.GetValueOrDefault(value.Setting.SystemName) ?? Array.Empty<ScreenSettingChoice>())
						{
							__builder.OpenElement(48, "option");
							__builder.AddAttribute(49, "value", option.Id);
							__builder.AddContent(50, option.Name);
							__builder.CloseElement();
						}
						__builder.CloseElement();
						__builder.CloseElement();
					}
				}
			}
			__builder.OpenElement(51, "div");
			__builder.AddAttribute(52, "class", "pos-actions");
			__builder.OpenElement(53, "button");
			__builder.AddAttribute(54, "class", "pos-primary");
			__builder.AddAttribute(55, "data-hotkey", "Escape");
			__builder.AddAttribute<MouseEventArgs>(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _open = false));
			__builder.AddContent(57, T["OK"]);
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
			__builder.CloseElement();
		}
	}

    async Task OpenAsync()
    {
        _open = true;
        _values = null;
        _error = null;
		await RunAsync(async () =>
		{
            // The values are copied into a list so SaveAsync can replace entries in place.
            var loaded = await Settings.LoadAsync(Of, OrganizationalUnitId);
            _values = [.. loaded];
            // Options load one setting at a time after the values; a failure stops the remaining
            // loads but keeps the values already set.
            if (Choices != null)
                foreach (var choice in Of.Where(it => it.Kind == ScreenSettingKind.Choice))
                    _choices[choice.SystemName] = await Choices(choice.SystemName);
        });
    }

	async Task SaveAsync(ScreenSettingValue value)
	{
        await RunAsync(async () =>
        {
            await Settings.SaveAsync(value, OrganizationalUnitId);
            // Runs only after the store call returns, so a failed save leaves the old value on
            // screen; the entry is matched by its Setting.
            _values![_values.FindIndex(it => it.Setting == value.Setting)] = value;
            // Lets the owning screen react once the local list holds the new value.
            await OnChanged.InvokeAsync();
        });
    }

	/// <summary>
	/// Wraps a load or save: sets _busy so the inputs render disabled, clears the previous error,
	/// and resets _busy in finally.
	/// </summary>
	async Task RunAsync(Func<Task> action)
	{
        _busy = true;
        _error = null;
        try { await action(); }
        catch (Exception e) when (e is not OutOfMemoryException)
        {
            // An OfflineException shows a fixed localized message; any other exception goes to
            // Errors.Report and its returned text is shown. OutOfMemoryException is not caught.
            _error = e is OfflineException ? T["Sapera kan ikke nås lige nu."] : Errors.Report(e);
        }
        finally { _busy = false; }
    }
}
