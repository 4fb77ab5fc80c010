/*
 * Renders a support bar or dialog that follows the shared support session's state. While waiting
 * it shows the formatted code and a Stop button. While asking it shows a dialog to refuse or allow
 * the viewer. While sharing it shows a live bar, and when off it can show an end message the user
 * dismisses. It subscribes to the share's Changed event and re-renders on each change. After every
 * render it starts or stops the JavaScript capture module so that capture runs only in the Sharing
 * state, and it passes the module a .NET reference through which Frame can be invoked. Frame reads
 * the page snapshots and styles as streams and forwards them to the share. Disposal unsubscribes,
 * stops the module and releases both references.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Support;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

// Mærket på kassens skærm mens support viser den, med "Stop deling". Og når
// supporten vil se med: spørger, om de må se.
public class SupportBar : ComponentBase, IAsyncDisposable
{
	[Inject] private IJSRuntime Js { get; set; } = null!;
	[Inject] private SupportShare Share { get; set; } = null!;
	[Inject] private UiErrors Errors { get; set; } = null!;
	[Inject] private Texts T { get; set; } = null!;

	protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
	{
		// Each state branch uses its own fixed sequence numbers, so the render diff stays
		// consistent when the state switches. Any state outside the four cases throws through
		// ExhaustiveMatch instead of silently rendering nothing.
		switch (Share.State)
		{
			case SupportShareState.Waiting:
				__builder.OpenElement(0, "div");
				__builder.AddAttribute(1, "class", "support-bar support-bar-waiting");
				__builder.OpenComponent<Icon>(2);
				__builder.AddComponentParameter(3, "Name", "users");
				__builder.CloseComponent();
				__builder.AddMarkupContent(4, "\n");
				__builder.OpenElement(5, "span");
				__builder.AddContent(6, T["Kode til support:"]);
				__builder.AddContent(7, " ");
				__builder.OpenElement(8, "strong");
				__builder.AddAttribute(9, "class", "support-code");
				__builder.AddContent(10, FormattedCode);
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.AddMarkupContent(11, "\n");
				__builder.OpenElement(12, "span");
				__builder.AddAttribute(13, "class", "pos-muted");
				__builder.AddContent(14, T["Giv koden til supporten. Du bliver spurgt, før de kan se skærmen."]);
				__builder.CloseElement();
				__builder.AddMarkupContent(15, "\n");
				__builder.OpenElement(16, "button");
				__builder.AddAttribute(17, "class", "pos-secondary support-stop");
				__builder.AddAttribute(18, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StopAsync));
				__builder.AddContent(19, T["Stop"]);
				__builder.CloseElement();
				__builder.CloseElement();
				break;

			case SupportShareState.Asking:
				__builder.OpenElement(20, "div");
				__builder.AddAttribute(21, "class", "pos-overlay");
				__builder.OpenElement(22, "div");
				__builder.AddAttribute(23, "class", "pos-dialog support-ask");
				__builder.OpenElement(24, "h2");
				__builder.AddContent(25, T["Support vil se din skærm"]);
				__builder.CloseElement();
				__builder.AddMarkupContent(26, "\n");
				__builder.OpenElement(27, "p");
				// A missing viewer name is formatted as empty text rather than passing null into
				// Format.
				__builder.AddContent(28, T.Format("{0} fra support vil se med på kassens skærm. Felter til adgangskoder og PIN sendes ikke.", Share.Viewer ?? ""));
				__builder.CloseElement();
				__builder.AddMarkupContent(29, "\n");
				__builder.OpenElement(30, "div");
				__builder.AddAttribute(31, "class", "pos-actions");
				__builder.OpenElement(32, "button");
				__builder.AddAttribute(33, "class", "pos-secondary support-refuse");
				__builder.AddAttribute(34, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnswerAsync(false)));
				__builder.AddContent(35, T["Afvis"]);
				__builder.CloseElement();
				__builder.AddMarkupContent(36, "\n");
				__builder.OpenElement(37, "button");
				__builder.AddAttribute(38, "class", "pos-primary support-allow");
				__builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnswerAsync(true)));
				__builder.AddContent(40, T["Tillad"]);
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.CloseElement();
				__builder.CloseElement();
				break;

			case SupportShareState.Sharing:
				__builder.OpenElement(41, "div");
				__builder.AddAttribute(42, "class", "support-bar support-bar-sharing");
				__builder.AddMarkupContent(43, "<span class=\"support-live\"></span>\n");
				__builder.OpenElement(44, "span");
				__builder.AddContent(45, T.Format("{0} fra support ser din skærm", Share.Viewer ?? ""));
				__builder.CloseElement();
				__builder.AddMarkupContent(46, "\n");
				__builder.OpenElement(47, "button");
				__builder.AddAttribute(48, "class", "pos-secondary support-stop");
				__builder.AddAttribute(49, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StopAsync));
				__builder.AddContent(50, T["Stop deling"]);
				__builder.CloseElement();
				__builder.CloseElement();
				break;

			case SupportShareState.Off:
				// The end message shows only until OK sets _messageSeen. OnShareChanged clears the
				// flag, so a later change shows the current message again. The OK callback is an
				// EventCallback on this component, so it re-renders without an explicit
				// StateHasChanged.
				if (Share.Message is { } message && !_messageSeen)
				{
					__builder.OpenElement(51, "div");
					__builder.AddAttribute(52, "class", "support-bar support-bar-ended");
					__builder.OpenElement(53, "span");
					__builder.AddContent(54, message);
					__builder.CloseElement();
					__builder.AddMarkupContent(55, "\n");
					__builder.OpenElement(56, "button");
					__builder.AddAttribute(57, "class", "pos-link");
					__builder.AddAttribute(58, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _messageSeen = true; }));
					__builder.AddContent(59, T["OK"]);
					__builder.CloseElement();
					__builder.CloseElement();
				}
				break;

			default:
				throw ExhaustiveMatch.Failed(Share.State);
		}

		// The error paragraph renders after whichever state branch applies, even when the Off
		// branch renders nothing else.
		if (_error is not null)
		{
			__builder.OpenElement(60, "p");
			__builder.AddAttribute(61, "class", "pos-error");
			__builder.AddContent(62, _error);
			__builder.CloseElement();
		}
	}

	// 23125417 → "2312 5417".
	private string FormattedCode => Share.Code is { } code && code.Length == 8
		? $"{code[..4]} {code[4..]}"
		: Share.Code ?? "";

	protected override void OnInitialized()
	{
		// This subscription is paired with the unsubscribe at the start of DisposeAsync.
		Share.Changed += OnShareChanged;
	}

	private IJSObjectReference? _module;
	private DotNetObjectReference<SupportBar>? _self;
	private bool _capturing;
	private bool _messageSeen;
	private string? _error;

	/// <summary>
	/// 20 * 1024 * 1024 = 20,971,520 bytes is the limit passed when opening both the styles stream
	/// and the HTML stream.
	/// </summary>
	private const int Cap = 20 * 1024 * 1024;

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		// Capture is reconciled with the state after every render. When the two already agree, the
		// method returns without any JS call, so repeated renders never restart capture.
		bool wanted = Share.State == SupportShareState.Sharing;

		if (wanted == _capturing)
		{
			return;
		}

		try
		{
			// The module is imported once and then reused for start, stop, styles and disposal.
			_module ??= await Js.InvokeAsync<IJSObjectReference>("import", "./_content/Qualara.PointOfSale.OfflinePos.Shared/support.js");

			if (wanted)
			{
				_self ??= DotNetObjectReference.Create(this);
				// The last snapshot is cleared at start, so a styles-only frame in a new session
				// cannot resend a page kept from an earlier session.
				_lastHtml = "";
				await _module.InvokeVoidAsync("start", _self);
			}
			else
			{
				await _module.InvokeVoidAsync("stop");
			}

			// The flag changes only after the JS call succeeds. If the page is disconnected or the
			// call is cancelled, it keeps its old value and the next render tries again.
			_capturing = wanted;
		}
		catch (Exception ex) when (ex is JSDisconnectedException or TaskCanceledException)
		{
			// Siden er væk.
		}
	}

	[JSInvokable]
	public async Task Frame(int width, int height, double? pointerX, double? pointerY, string scroll, IJSStreamReference html)
	{
		// Taking ownership of the stream reference here disposes it on every path, including when
		// sending styles or reading throws.
		await using var htmlRef = html;
		try
		{
			bool whole = false;

			// When the share asks for styles, they are read from the module's styles stream and
			// sent before the frame. The whole flag records that this frame follows freshly sent
			// styles.
			if (Share.NeedsStyles && _module is not null)
			{
				await using var stylesRef = await _module.InvokeAsync<IJSStreamReference>("styles");
				await using var stylesStream = await stylesRef.OpenReadStreamAsync(Cap);
				using (var stylesReader = new StreamReader(stylesStream))
				{
					await Share.SendStylesAsync(await stylesReader.ReadToEndAsync());
					whole = true;
				}
			}

			await using var stream = await html.OpenReadStreamAsync(Cap);
			using var reader = new StreamReader(stream);
			string snapshot = await reader.ReadToEndAsync();

			if (snapshot.Length > 0)
			{
				_lastHtml = snapshot;
			}

			// An empty snapshot means something only after styles were just sent. In that case the
			// last non-empty page is resent, so the viewer gets a page to go with the new styles.
			// Otherwise an empty string is sent. A non-empty snapshot is always sent as is.
			await Share.SendFrameAsync(new SupportFrameData(snapshot.Length > 0 ? snapshot : whole ? _lastHtml : "", width, height, pointerX, pointerY, scroll));
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Frame failures are only logged and never stored in _error, so they do not appear in
			// the bar.
			Errors.Log(ex, nameof(Frame));
		}
	}

	private string _lastHtml = "";

	private void OnShareChanged()
	{
		// Any change re-arms the end message. InvokeAsync runs StateHasChanged on the component's
		// dispatcher, whatever thread raised the event.
		_messageSeen = false;
		InvokeAsync(StateHasChanged);
	}

	private async Task AnswerAsync(bool approve)
	{
		try
		{
			// The previous error is cleared first, so it disappears once a retry succeeds.
			_error = null;
			await Share.AnswerAsync(approve);
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			// Report returns the text shown in the error paragraph. The button's EventCallback
			// re-renders after this method completes.
			_error = Errors.Report(ex, nameof(AnswerAsync));
		}
	}

	private async Task StopAsync()
	{
		try
		{
			_error = null;
			await Share.StopAsync();
		}
		catch (Exception ex) when (ex is not OutOfMemoryException)
		{
			_error = Errors.Report(ex, nameof(StopAsync));
		}
	}

	public async ValueTask DisposeAsync()
	{
		Share.Changed -= OnShareChanged;

		try
		{
			if (_module is not null)
			{
				// Stop is sent whenever the module was imported, even if capture is not running. A
				// disconnected page makes this throw, which is swallowed below.
				await _module.InvokeVoidAsync("stop");
				await _module.DisposeAsync();
			}
		}
		catch (Exception ex) when (ex is JSDisconnectedException or TaskCanceledException)
		{
			// Dokumentet er væk.
		}

		// The .NET reference is released only after the module has been told to stop.
		_self?.Dispose();
	}
}
