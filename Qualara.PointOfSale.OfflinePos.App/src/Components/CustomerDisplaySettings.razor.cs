/*
 * Shows and changes the settings for the customer display and for customer self-service.
 * OnInitialized copies the idle-page URL and the club group from the services into local fields
 * once, and the form edits only those copies. The buttons, the form submit and the select pass the
 * copies back through Display.Configure or SelfService.Configure. On each render the status, the
 * error texts and the chosen mode are read fresh from the services. Each event callback re-renders
 * the component, so the page shows whatever the services report once the handler returns.
 */
namespace Qualara.PointOfSale.OfflinePos.App.Components;

using Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;
using Qualara.PointOfSale.OfflinePos.App.SelfService;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Collections.Generic;

/// <summary>Indstillinger for kundeskærmen og kundens selvbetjening.</summary>
public class CustomerDisplaySettings : ComponentBase
{
    [Inject] private SnapshotCatalog Catalog { get; set; } = default!;
    [Inject] private CustomerSelfService SelfService { get; set; } = default!;
    [Inject] private CustomerDisplay Display { get; set; } = default!;
    [Inject] private UiErrors Errors { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    // Faner, i den rækkefølge man regner det. »På kundeskærmen« er talltastaturet — virker uden net.
    private static readonly (SelfServiceMode Mode, string Label)[] Modes =
    [
        (SelfServiceMode.Off, Texts.K("Fra")),
        (SelfServiceMode.Display, Texts.K("På kundeskærmen")),
        (SelfServiceMode.Phone, Texts.K("På kundens telefon")),
    ];

    /// <summary>
    /// Draft of the idle-page URL from the input. Display receives it only through SaveIdleUrl or
    /// Toggle, so typing alone changes nothing.
    /// </summary>
    private string? _idleUrl;
    /// <summary>
    /// Chosen club group, or null for none. Every mode button sends it along, so switching mode
    /// keeps the group choice.
    /// </summary>
    private int? _clubGroupId;
    /// <summary>
    /// Groups for the select, loaded once in OnInitialized. The list stays empty until then.
    /// </summary>
    private IReadOnlyList<NamedItem> _groups = [];

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h3");
        builder.AddContent(1, T["Kundeskærm"]);
        builder.CloseElement();
        builder.AddMarkupContent(2, "\r\n");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "pos-settings-row");
        builder.OpenElement(5, "span");
        builder.AddContent(6, T["Kundeskærm"]);
        builder.CloseElement();
        builder.AddMarkupContent(7, "\r\n\t");
        builder.OpenElement(8, "strong");
        // The status reads IsRunning, but the button text below follows IsEnabled. A display that
        // is enabled but not running therefore shows "Slukket" next to a "Sluk" button.
        builder.AddContent(9, Display.IsRunning ? T["Tændt"] : T["Slukket"]);
        builder.CloseElement();
        builder.AddMarkupContent(10, "\r\n\t");
        builder.OpenElement(11, "button");
        builder.AddAttribute(12, "class", "pos-secondary");
        // Toggle flips IsEnabled. It also applies the current URL draft.
        builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Toggle));
        builder.AddContent(14, Display.IsEnabled ? T["Sluk"] : T["Tænd"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(15, "\r\n");

        builder.OpenElement(16, "form");
        builder.AddAttribute(17, "class", "pos-settings-row");
        builder.AddAttribute(18, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SaveIdleUrl));
        builder.OpenElement(19, "span");
        builder.AddContent(20, T["Når kassen er ledig"]);
        builder.CloseElement();
        builder.AddMarkupContent(21, "\r\n\t");
        builder.OpenElement(22, "input");
        builder.AddAttribute(23, "class", "pos-field");
        builder.AddAttribute(24, "placeholder", T["https://… (fx butikkens tilbud); tom = Misavia-logoet"]);
        builder.AddAttribute(25, "autocomplete", "off");
        builder.AddAttribute(26, "data-scan", "field");
        builder.AddAttribute(27, "value", BindConverter.FormatValue(_idleUrl));
        // The binder writes the input's value into _idleUrl on change. SetUpdatesAttributeName
        // marks "value" as changed by the browser, so re-renders do not overwrite what the user
        // typed.
        builder.AddAttribute(28, "onchange", EventCallback.Factory.CreateBinder(this, value => _idleUrl = value, _idleUrl));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.AddMarkupContent(29, "\r\n\t");
        builder.OpenElement(30, "button");
        builder.AddAttribute(31, "type", "submit");
        builder.AddAttribute(32, "class", "pos-secondary");
        builder.AddContent(33, T["Brug"]);
        builder.CloseElement();
        builder.CloseElement();

        // The addresses and the network hint appear only while the display is actually running,
        // not merely enabled.
        if (Display.IsRunning)
        {
            builder.OpenElement(34, "div");
            builder.AddAttribute(35, "class", "pos-settings-row");
            builder.OpenElement(36, "span");
            builder.AddContent(37, T["Åbn på kundeskærmen"]);
            builder.CloseElement();
            builder.AddMarkupContent(38, "\r\n\t\t");
            builder.OpenElement(39, "div");
            // Each address gets its own div. The sequence numbers repeat on each pass, as they do
            // for loops in a render tree.
            foreach (var address in Display.Addresses)
            {
                builder.OpenElement(40, "div");
                builder.OpenElement(41, "strong");
                builder.AddContent(42, address);
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(43, "\r\n\t\t<span></span>");
            builder.CloseElement();
            builder.AddMarkupContent(44, "\r\n\t");
            builder.OpenElement(45, "p");
            builder.AddAttribute(46, "class", "pos-hint");
            builder.AddContent(47, T["Kundeskærmen skal være på samme netværk som kassen; den behøver ikke internet. Siden for ledig kasse vises i en ramme, så den side skal tillade det."]);
            builder.CloseElement();
        }

        if (Display.Error != null)
        {
            builder.OpenElement(48, "p");
            builder.AddAttribute(49, "class", "pos-error");
            builder.AddContent(50, Display.Error);
            builder.CloseElement();
        }

        builder.OpenElement(51, "div");
        builder.AddAttribute(52, "class", "pos-settings-row");
        builder.OpenElement(53, "span");
        builder.AddContent(54, T["Kunden finder sig selv"]);
        builder.CloseElement();
        builder.AddMarkupContent(55, "\r\n\t");
        builder.OpenElement(56, "div");
        builder.AddAttribute(57, "class", "pos-choice");
        // One button per mode. Each lambda captures its own mode from the deconstruction. The
        // button matching SelfService.Mode gets "pos-chosen"; the others end up with a trailing
        // space in the class.
        foreach (var (mode, label) in Modes)
        {
            builder.OpenElement(58, "button");
            builder.AddAttribute(59, "class", "pos-secondary " + (SelfService.Mode == mode ? "pos-chosen" : ""));
            builder.AddAttribute(60, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SelfService.Configure(mode, _clubGroupId)));
            builder.AddContent(61, T[label]);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(62, "\r\n\t<span></span>");
        builder.CloseElement();

        // The club-group row, the hint and the warnings appear only while self-service is on.
        if (SelfService.Mode != SelfServiceMode.Off)
        {
            builder.OpenElement(63, "div");
            builder.AddAttribute(64, "class", "pos-settings-row");
            builder.OpenElement(65, "span");
            builder.AddContent(66, T["Kundeklubbens gruppe"]);
            builder.CloseElement();
            builder.AddMarkupContent(67, "\r\n\t\t");
            builder.OpenElement(68, "select");
            builder.AddAttribute(69, "class", "pos-field");
            // The select's value is the group id as text, or empty when no group is chosen. Empty
            // matches the first option.
            builder.AddAttribute(70, "value", _clubGroupId?.ToString() ?? "");
            builder.AddAttribute(71, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, ChooseClubGroup));
            builder.OpenElement(72, "option");
            // A value attribute with no value, so choosing "Ingen kundeklub" sends an empty
            // string. ChooseClubGroup turns that into null.
            builder.AddAttribute(73, "value");
            builder.AddContent(74, T["Ingen kundeklub"]);
            builder.CloseElement();
            foreach (var (id, name) in _groups)
            {
                builder.OpenElement(75, "option");
                builder.AddAttribute(76, "value", id);
                builder.AddContent(77, name);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(78, "\r\n\t\t<span></span>");
            builder.CloseElement();
            builder.AddMarkupContent(79, "\r\n\t");
            builder.OpenElement(80, "p");
            builder.AddAttribute(81, "class", "pos-hint");
            // Display mode gets the keypad hint, and every other mode reaching this point gets the
            // QR-code hint.
            builder.AddContent(82, SelfService.Mode == SelfServiceMode.Display
                ? T["Mens et salg står uden kunde, viser kundeskærmen et taltastatur: kunden taster sit telefonnummer og kommer på salget, eller opretter sig (navn, e-mail, kundeklub, samtykke). Kundeskærmen skal have touch. Virker også uden net."]
                : T["Mens et salg står uden kunde, viser kundeskærmen en QR-kode: kunden scanner den med sin telefon, taster sit nummer eller opretter sig. Kræver forbindelse til sync-serveren, og at dens side kan nås fra internettet."]);
            builder.CloseElement();

            // The self-service error is shown only in Phone mode. In Display mode it stays hidden
            // even when set.
            if (SelfService.Mode == SelfServiceMode.Phone && SelfService.Error != null)
            {
                builder.OpenElement(83, "p");
                builder.AddAttribute(84, "class", "pos-error");
                builder.AddContent(85, SelfService.Error);
                builder.CloseElement();
            }

            // Both self-service modes show on the customer display, so a stopped display is
            // flagged here.
            if (!Display.IsRunning)
            {
                builder.OpenElement(86, "p");
                builder.AddAttribute(87, "class", "pos-error");
                builder.AddContent(88, T["Kundeskærmen er slukket."]);
                builder.CloseElement();
            }
        }
    }

    /// <summary>
    /// Runs once, so later changes inside the services do not reset the form fields.
    /// </summary>
    protected override void OnInitialized()
    {
        _idleUrl = Display.IdleUrl;
        _clubGroupId = SelfService.ClubGroupId;
        _groups = Catalog.LoadActorGroups();
    }

    private void ChooseClubGroup(ChangeEventArgs e)
    {
        // Text that does not parse becomes null. For example "17" gives 17, while "" from the
        // first option gives null.
        _clubGroupId = int.TryParse(e.Value?.ToString(), out var id) ? id : null;
        // Unlike the idle URL, the group is applied at once, with the current mode unchanged.
        SelfService.Configure(SelfService.Mode, _clubGroupId);
    }

    /// <summary>
    /// Passes _idleUrl as well, so an edited but unsubmitted URL is applied together with the
    /// on/off change.
    /// </summary>
    private void Toggle() => Display.Configure(!Display.IsEnabled, _idleUrl);

    /// <summary>
    /// Keeps IsEnabled as it is and only resends the URL.
    /// </summary>
    private void SaveIdleUrl() => Display.Configure(Display.IsEnabled, _idleUrl);
}
