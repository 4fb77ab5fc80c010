/*
 * Renders the login form. The gateway and tenant fields are prefilled from the injected mobile
 * options, and the form collects user, password and, when the session asks for it, a one-time
 * code, then submits them through the session's login call. Submitting sets a busy flag that
 * disables the button, clears the previous error and stores whatever string the session returns as
 * the message shown under the fields. After each attempt the code field is emptied. The password
 * is kept only while the session still wants a one-time code, so the next attempt sends it again
 * together with the code.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.Mobile.Components;

/// <summary>
/// Every input is a plain string field bound through AddField, so each rerender shows the current
/// field values.
/// </summary>
public class LoginPage : ComponentBase
{
    private string _gateway = "";
    private string _tenant = "";
    private string _user = "";
    private string _password = "";
    private string _code = "";
    /// <summary>
    /// Null means no error paragraph is rendered; any non-null string returned by the session login
    /// is shown exactly as returned.
    /// </summary>
    private string? _error;
    /// <summary>
    /// True while a login call is pending; it disables the submit button and changes its caption.
    /// </summary>
    private bool _busy;

    /// <summary>
    /// Used to resolve IDeviceSetupShell on demand instead of injecting it, so the page still
    /// renders when that service is not registered (GetService then returns null).
    /// </summary>
    [Inject] private IServiceProvider Services { get; set; } = null!;
    [Inject] private MobileOptions Options { get; set; } = null!;
    [Inject] private SaperaSession Session { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-start pos-start-brand");
        builder.OpenElement(2, "form");
        builder.AddAttribute(3, "class", "pos-dialog mobile-login");
        // Submitting the form, by the button or by Enter in a field, runs LogInAsync.
        builder.AddAttribute(4, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LogInAsync));
        builder.AddMarkupContent(5, "<img class=\"pos-login-logo\" src=\"_content/Qualara.PointOfSale.OfflinePos.Shared/sapera-logo.svg\" alt=\"Sapera\">");
        builder.OpenElement(6, "h2");
        builder.AddContent(7, T["Log på Sapera"]);
        builder.CloseElement();

        // Each field gets its own outer sequence number, and AddField wraps its frames in a
        // region, so the inner numbers 0 to 7 can repeat across fields.
        AddField(builder, 8, T["Platform"], _gateway, value => _gateway = value,
            new() { ["class"] = "pos-field", ["placeholder"] = "https://platform.example", ["autocomplete"] = "url" });
        AddField(builder, 9, T["Firma"], _tenant, value => _tenant = value,
            new() { ["class"] = "pos-field", ["autocomplete"] = "organization" });
        AddField(builder, 10, T["Bruger"], _user, value => _user = value,
            new() { ["class"] = "pos-field", ["autocomplete"] = "username" });
        AddField(builder, 11, T["Adgangskode"], _password, value => _password = value,
            new() { ["class"] = "pos-field", ["type"] = "password", ["autocomplete"] = "current-password" });

        // The code field exists only while the session reports that it wants a one-time password.
        if (Session.AsksForOneTimePassword)
        {
            AddField(builder, 12, T["Engangskode"], _code, value => _code = value,
                new() { ["class"] = "pos-field login-otp", ["inputmode"] = "numeric", ["autocomplete"] = "one-time-code" });
        }

        if (_error is not null)
        {
            builder.OpenElement(13, "p");
            builder.AddAttribute(14, "class", "pos-error");
            builder.AddContent(15, _error);
            builder.CloseElement();
        }

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "pos-actions");
        builder.AddMarkupContent(18, "<span></span>");
        builder.OpenElement(19, "button");
        builder.AddAttribute(20, "class", "pos-primary");
        builder.AddAttribute(21, "type", "submit");
        // Disabling the button while busy keeps a second submit from starting a parallel login.
        builder.AddAttribute(22, "disabled", _busy);
        builder.AddContent(23, _busy ? T["Logger på …"] : T["Log på"]);
        builder.CloseElement();
        builder.CloseElement();

        // Resolved on every render; when no shell is registered, the setup link is left out.
        if (Services.GetService(typeof(IDeviceSetupShell)) is IDeviceSetupShell deviceSetupShell)
        {
            builder.OpenElement(24, "button");
            builder.AddAttribute(25, "type", "button");
            builder.AddAttribute(26, "class", "pos-link");
            builder.AddAttribute(27, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, deviceSetupShell.SetUpAgain));
            builder.AddContent(28, T["Opsæt tabletten igen (fx som kasse)"]);
            builder.CloseElement();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void AddField(RenderTreeBuilder builder, int sequence, string label, string value, Action<string> setter, Dictionary<string, object> attributes)
    {
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "label");
        builder.AddAttribute(1, "class", "pos-label");
        builder.AddContent(2, label);
        builder.OpenElement(3, "input");
        builder.AddAttribute(4, "data-scan", "field");
        // Caller attributes come before value and onchange, so the binding always uses this
        // method's own value and handler.
        builder.AddMultipleAttributes(5, attributes);
        builder.AddAttribute(6, "value", BindConverter.FormatValue(value));
        builder.AddAttribute(7, "onchange", EventCallback.Factory.CreateBinder(this, setter, value));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseRegion();
    }

    protected override void OnInitialized()
    {
        // A missing default leaves the field empty rather than null.
        _gateway = Options.DefaultGateway ?? "";
        _tenant = Options.DefaultTenant ?? "";
    }

    private async Task LogInAsync()
    {
        // Set before the await so the render that happens while the call is pending already shows
        // the disabled button.
        _busy = true;
        _error = null;
        try
        {
            // The returned string becomes the visible error; a null return clears the message.
            _error = await Session.LogInAsync(_gateway, _tenant, _user, _password, null, _code);
        }
        finally
        {
            // The finally block also runs when the login throws, so busy is reset and the code is
            // cleared, and the exception still propagates. The password survives only while a
            // one-time code is pending, because the next attempt resends it with the code.
            if (!Session.AsksForOneTimePassword)
            {
                _password = "";
            }
            _code = "";
            _busy = false;
        }
    }
}
