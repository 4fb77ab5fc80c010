/*
 * Renders an AI assistant chat side panel as a hand-built Blazor render tree: a backdrop, a
 * header, the message list with a pending proposal card, and an input form. Sending a message,
 * approving and rejecting all go through RunAsync. It sets a busy flag, clears the previous
 * proposal and streamed text, awaits the assistant service, appends any error and reply text to
 * the transcript, then refreshes the usage line. While busy, text pieces that the injected agent
 * raises for the current chat id build up in a live buffer shown under the messages. The chat id
 * is created on the first send and reset by Clear, and Dispose cancels the token given to every
 * running request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using static Qualara.PointOfSale.OfflinePos.Store.Localization.Texts;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// En samtale med Saga, assistenten i Sapera.
/// </summary>
public class AssistantPanel : ComponentBase, IDisposable
{
	/// <summary>
	/// Its AssistantReplied event is subscribed in OnInitializedAsync and removed in Dispose, so
	/// streamed pieces reach OnReplied only while the panel exists.
	/// </summary>
	[Inject] SaperaAgent Agent { get; set; } = null!;
	/// <summary>
	/// Supplies the user name for the greeting and the online flag that disables the example chips
	/// and the send button.
	/// </summary>
	[Inject] RegisterAccess Access { get; set; } = null!;
	[Inject] Assistant Ai { get; set; } = null!;
	[Inject] UiErrors Errors { get; set; } = null!;
	[Inject] Texts T { get; set; } = null!;
	/// <summary>
	/// Invoked by both the backdrop click and the close button.
	/// </summary>
	[Parameter, EditorRequired] public EventCallback OnClose { get; set; }

	/// <summary>
	/// Åbner det, Sapera har oprettet.
	/// </summary>
	[Parameter] public EventCallback<AssistantCreated> OnOpenCreated { get; set; }

	/// <summary>Dansk talformat til forbruget — ellers følger formateringen den aktuelle kultur.</summary>
	private static readonly System.Globalization.CultureInfo Danish = System.Globalization.CultureInfo.GetCultureInfo("da-DK");

	/// <summary>Først viser tavlen de kendte forslag.</summary>
	private static readonly Example[] Suggestions =
	{
		new(K("Opret en salgsordre"), K("Opret en salgsordre til [kunde] med [antal] stk. af [produkt]")),
		new(K("Registrér en betaling"), K("Registrer en betaling for faktura [fakturanummer]")),
		new(K("Serviceeftersyn"), K("Hvordan sender jeg en påmindelse om serviceeftersyn?"))
	};

	/// <summary>Og hele biblioteket bagefter.</summary>
	private static readonly Example[] Examples = new[]
	{
		K("Bestil [antal] stk. af [produkt] fra [leverandør]"),
		K("Opret en salgsordre til [kunde] med [antal] stk. af [produkt]"),
		K("Opret et tilbud til [kunde] på [antal] stk. af [produkt]"),
		K("Opret en faktura til [kunde] på [antal] stk. af [produkt] med [rabat]% rabat"),
		K("Registrer en betaling for faktura [fakturanummer]"),
		K("Udlign alle ikke-udlignede kunder"),
		K("Bogfør [beløb] kr debet på konto [kontonummer] med [modkontonummer] som modkonto"),
		K("Søg efter hjælp om bankafstemning")
	}.Select(it => new Example(it, it)).ToArray();

	/// <summary>Fornavnet fra brugeraccountet til den personlige hilsen.</summary>
	string? FirstName
	{
		get
		{
			// Takes the first space-separated token of the trimmed user name, so "  Anna Berg "
			// gives "Anna"; a null user name gives null through the null-conditional chain.
			string? first = Access.UserName?.Trim().Split(' ')[0];
			// An empty token or one containing '@' (an e-mail-style login) yields null, and the
			// greeting then falls back to the version without a name.
			return first is { Length: > 0 } && !first.Contains('@') ? first : null;
		}
	}

	/// <summary>
	/// Texts without a '[' placeholder are sent at once; texts with one are put in the text area
	/// for editing instead of being sent.
	/// </summary>
	async Task UseExampleAsync(string message)
	{
		// Klammerne markerer de oplysninger der mangler; så lægges
		// teksten i feltet, så brugeren kan udfylde dem.
		if (!message.Contains('['))
		{
			await SendAsync(message);
			return;
		}
		_text = message;
		StateHasChanged();
		// The reference is captured by AddElementReferenceCapture on the textarea, which is
		// rendered on every pass, so it is set by the time a chip can be clicked.
		await _textField.FocusAsync();
	}

	/// <summary>
	/// The transcript in display order; user and error entries are shown as plain text and all
	/// other entries are parsed as assistant replies.
	/// </summary>
	readonly List<ChatMessage> _messages = new();
	/// <summary>
	/// Its token is passed to every step in RunAsync, and Dispose cancels it so a request still
	/// running when the panel closes ends with OperationCanceledException.
	/// </summary>
	readonly CancellationTokenSource _closing = new();
	string _text = "";
	/// <summary>
	/// Null until the first send creates a chat; Clear sets it back to null so the next message
	/// opens a new chat.
	/// </summary>
	int? _chatId;
	/// <summary>
	/// True for the whole of RunAsync; it disables the action buttons and makes OnReplied ignore
	/// pieces outside a running request.
	/// </summary>
	bool _busy;
	/// <summary>
	/// Streamed reply text for the running request; it is emptied at the start of each run and
	/// shown only while busy.
	/// </summary>
	string _live = "";
	AssistantProposalView? _proposal;
	AssistantCreated? _created;
	/// <summary>
	/// First phase of the two-click rejection: the reason field is visible and the approve button
	/// is disabled.
	/// </summary>
	bool _rejecting;
	string _reason = "";
	AssistantUsage? _usage;
	bool _allExamples;
	ElementReference _textField;

	/// <summary>
	/// Each sequence number is a fixed constant tied to its source position so Blazor's diff can
	/// match frames between renders; loop bodies reuse the same numbers for every item, and new
	/// frames need new unique constants.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "assistant-backdrop");
		builder.AddAttribute(2, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.CloseElement();
		builder.AddMarkupContent(3, "\n");
		builder.OpenElement(4, "aside");
		builder.AddAttribute(5, "class", "assistant-panel");

		builder.OpenElement(6, "div");
		builder.AddAttribute(7, "class", "assistant-head");
		builder.OpenElement(8, "h2");
		builder.AddAttribute(9, "class", "saga-title");
		builder.OpenComponent<SagaLogo>(10);
		builder.AddComponentParameter(11, "Size", 26);
		builder.CloseComponent();
		builder.OpenElement(12, "span");
		builder.AddAttribute(13, "class", "saga-name");
		builder.AddContent(14, T["Saga"]);
		builder.CloseElement();
		builder.OpenElement(15, "span");
		builder.AddAttribute(16, "class", "saga-subtitle");
		builder.AddContent(17, T["AI-assistent"]);
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(18, "\n\t\t");
		builder.OpenElement(19, "button");
		builder.AddAttribute(20, "class", "pos-icon-button assistant-clear");
		builder.AddAttribute(21, "title", T["Ryd chat"]);
		// && binds tighter than ||, so the button is disabled while busy or when there are neither
		// messages nor a proposal to clear.
		builder.AddAttribute(22, "disabled", _busy || _messages.Count == 0 && _proposal is null);
		builder.AddAttribute(23, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
		builder.OpenComponent<Icon>(24);
		builder.AddComponentParameter(25, "Name", "trash");
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(26, "\n\t\t");
		builder.OpenElement(27, "button");
		builder.AddAttribute(28, "class", "pos-icon-button assistant-close");
		builder.AddAttribute(29, "data-hotkey", "Escape");
		builder.AddAttribute(30, "title", T["Luk"]);
		builder.AddAttribute(31, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClose));
		builder.OpenComponent<Icon>(32);
		builder.AddComponentParameter(33, "Name", "x");
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(34, "\n\t");

		builder.OpenElement(35, "div");
		builder.AddAttribute(36, "class", "assistant-messages");
		// The welcome block with greeting and example chips appears only while the transcript is
		// empty.
		if (_messages.Count == 0)
		{
			builder.OpenElement(37, "div");
			builder.AddAttribute(38, "class", "saga-welcome");
			builder.OpenComponent<SagaLogo>(39);
			builder.AddComponentParameter(40, "Size", 56);
			builder.CloseComponent();
			builder.AddMarkupContent(41, "\n\t\t\t\t");
			builder.OpenElement(42, "h3");
			builder.AddAttribute(43, "class", "assistant-greeting");
			string? name = FirstName;
			builder.AddContent(44, name is not null
				? T.Format("Hej {0}, hvad kan jeg hjælpe med?", name)
				: T["Hej, hvad kan jeg hjælpe med?"]);
			builder.CloseElement();
			builder.AddMarkupContent(45, "\n\t\t\t\t");
			builder.OpenElement(46, "p");
			builder.AddAttribute(47, "class", "pos-muted");
			builder.AddContent(48, T["Spørg om alt i Sapera. Du kan skrive eller tale."]);
			builder.CloseElement();
			builder.AddMarkupContent(49, "\n\t\t\t\t");
			builder.OpenElement(50, "div");
			builder.AddAttribute(51, "class", "assistant-examples");
			foreach (Example suggestion in _allExamples ? Examples : Suggestions)
			{
				builder.OpenElement(52, "button");
				builder.AddAttribute(53, "type", "button");
				builder.AddAttribute(54, "class", "saga-chip assistant-example");
				builder.AddAttribute(55, "disabled", _busy || !Access.IsOnline);
				// foreach gives each iteration its own suggestion variable, so each chip sends its
				// own message; the '[' check in UseExampleAsync runs on the translated text.
				builder.AddAttribute(56, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => UseExampleAsync(T[suggestion.Message])));
				builder.AddAttribute(57, "title", Access.IsOnline ? T[suggestion.Message] : T["Kræver forbindelse"]);
				builder.AddContent(58, T[suggestion.Label]);
				builder.CloseElement();
			}
			builder.CloseElement();
			if (!_allExamples)
			{
				builder.OpenElement(59, "button");
				builder.AddAttribute(60, "type", "button");
				builder.AddAttribute(61, "class", "pos-link saga-more");
				// The callback re-renders the component after the handler, so the full example
				// list appears and this link disappears.
				builder.AddAttribute(62, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _allExamples = true; }));
				builder.AddContent(63, T["Flere forslag"]);
				builder.CloseElement();
			}
			builder.CloseElement();
		}

		foreach (ChatMessage message in _messages)
		{
			if (message.FromUser || message.Error)
			{
				builder.OpenElement(64, "div");
				// For example, a user message without error gets "assistant-message assistant-user
				// " with a trailing space, which CSS ignores.
				builder.AddAttribute(65, "class", "assistant-message " + (message.FromUser ? "assistant-user" : "assistant-reply") + " " + (message.Error ? "assistant-error" : ""));
				builder.AddContent(66, message.Text);
				builder.CloseElement();
				continue;
			}

			// The reply is parsed again on every render, turning the stored text into plain and
			// linked parts plus a list of sources.
			AssistantReply reply = AssistantReply.Parse(message.Text);
			builder.OpenElement(67, "div");
			builder.AddAttribute(68, "class", "assistant-message assistant-reply");
			foreach (AssistantReplyPart part in reply.Parts)
			{
				// Parts that carry a URL become links that open in a new tab with rel=noopener;
				// all other parts are plain text.
				if (part.Url is { } url)
				{
					builder.OpenElement(69, "a");
					builder.AddAttribute(70, "href", url);
					builder.AddAttribute(71, "target", "_blank");
					builder.AddAttribute(72, "rel", "noopener");
					builder.AddContent(73, part.Text);
					builder.CloseElement();
				}
				else
				{
					builder.AddContent(74, part.Text);
				}
			}
			builder.CloseElement();
			if (reply.Sources.Count > 0)
			{
				builder.OpenElement(75, "div");
				builder.AddAttribute(76, "class", "saga-sources");
				foreach (AssistantReplySource source in reply.Sources)
				{
					builder.OpenElement(77, "a");
					builder.AddAttribute(78, "class", "saga-chip saga-source");
					builder.AddAttribute(79, "href", source.Url);
					builder.AddAttribute(80, "target", "_blank");
					builder.AddAttribute(81, "rel", "noopener");
					builder.AddAttribute(82, "title", source.Url);
					builder.OpenComponent<Icon>(83);
					builder.AddComponentParameter(84, "Name", "file");
					builder.AddComponentParameter(85, "Size", 14);
					builder.CloseComponent();
					builder.AddContent(86, T["Kilde"]);
					builder.AddContent(87, ": ");
					builder.OpenElement(88, "strong");
					// A source without a title is labelled with the generic help-article text.
					builder.AddContent(89, source.Title ?? T["Hjælpeartikel"]);
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.CloseElement();
			}
		}

		if (_proposal is { } proposal)
		{
			builder.OpenElement(90, "div");
			builder.AddAttribute(91, "class", "pos-card-section assistant-proposal");
			builder.OpenElement(92, "strong");
			builder.AddContent(93, proposal.Title);
			builder.CloseElement();
			if (proposal.Party is { } party)
			{
				builder.OpenElement(94, "span");
				builder.AddContent(95, party);
				builder.CloseElement();
			}
			foreach (string line in proposal.Lines)
			{
				builder.OpenElement(96, "span");
				builder.AddAttribute(97, "class", "pos-muted");
				builder.AddContent(98, line);
				builder.CloseElement();
			}
			// The total is shown with two decimals, e.g. 1234.5 becomes 1,234.50 or 1.234,50
			// depending on the format culture used by T.Format.
			if (proposal.Total is decimal total)
			{
				builder.OpenElement(99, "span");
				builder.AddContent(100, T.Format("I alt {0:N2}", total));
				builder.CloseElement();
			}
			if (proposal.Remark is { } remark)
			{
				builder.OpenElement(101, "span");
				builder.AddAttribute(102, "class", "pos-muted");
				builder.AddContent(103, remark);
				builder.CloseElement();
			}
			// The reason field appears only after the first click on reject.
			if (_rejecting)
			{
				builder.OpenElement(104, "input");
				builder.AddAttribute(105, "class", "pos-field assistant-reject-reason");
				builder.AddAttribute(106, "placeholder", T["Hvorfor? (valgfrit)"]);
				builder.AddAttribute(107, "value", BindConverter.FormatValue(_reason));
				// The binder is on onchange, so _reason is updated when the field commits its
				// value, not on every keystroke.
				builder.AddAttribute(108, "onchange", EventCallback.Factory.CreateBinder(this, value => _reason = value, _reason));
				builder.SetUpdatesAttributeName("value");
				builder.CloseElement();
			}
			builder.OpenElement(109, "div");
			builder.AddAttribute(110, "class", "pos-actions");
			builder.OpenElement(111, "button");
			builder.AddAttribute(112, "class", "pos-secondary assistant-reject");
			builder.AddAttribute(113, "disabled", _busy);
			// The first click only switches to the reason phase; the second click sends the
			// rejection through AnswerAsync.
			builder.AddAttribute(114, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, RejectAsync));
			builder.AddContent(115, _rejecting ? T["Afvis forslaget"] : T["Afvis"]);
			builder.CloseElement();
			builder.AddMarkupContent(116, "\n\t\t\t\t\t");
			builder.OpenElement(117, "button");
			builder.AddAttribute(118, "class", "pos-primary assistant-approve");
			// Approve is blocked during the reason phase, which ends when the rejection is sent or
			// the chat is cleared.
			builder.AddAttribute(119, "disabled", _busy || _rejecting);
			builder.AddAttribute(120, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AnswerAsync(approve: true)));
			builder.OpenComponent<Icon>(121);
			builder.AddComponentParameter(122, "Name", "check");
			builder.CloseComponent();
			builder.AddContent(123, T["Godkend"]);
			builder.CloseElement();
			builder.CloseElement();
			builder.CloseElement();
		}

		if (_created is { } created)
		{
			builder.OpenElement(124, "button");
			builder.AddAttribute(125, "class", "pos-secondary assistant-open-created");
			// The created item is captured per render and handed to the parent through
			// OnOpenCreated.
			builder.AddAttribute(126, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OnOpenCreated.InvokeAsync(created)));
			builder.AddContent(127, T["Åbn det oprettede"]);
			builder.CloseElement();
		}

		if (_busy)
		{
			// The streamed text appears only once a first piece has arrived; before that only the
			// working indicator shows.
			if (_live.Length > 0)
			{
				builder.OpenElement(128, "div");
				builder.AddAttribute(129, "class", "assistant-message assistant-reply assistant-live");
				builder.AddContent(130, _live);
				builder.CloseElement();
			}
			builder.OpenElement(131, "p");
			builder.AddAttribute(132, "class", "pos-muted assistant-busy");
			builder.OpenComponent<SagaLogo>(133);
			builder.AddComponentParameter(134, "Size", 16);
			builder.AddComponentParameter(135, "Class", "saga-thinking");
			builder.CloseComponent();
			builder.AddContent(136, T["Saga arbejder …"]);
			builder.CloseElement();
		}
		builder.CloseElement();
		builder.AddMarkupContent(137, "\n\t");

		builder.OpenElement(138, "form");
		builder.AddAttribute(139, "class", "assistant-input");
		// A submit runs the parameterless SendAsync, which sends the current contents of the text
		// area.
		builder.AddAttribute(140, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SendAsync));
		builder.OpenElement(141, "div");
		builder.AddAttribute(142, "class", "saga-field");
		builder.OpenElement(143, "textarea");
		builder.AddAttribute(144, "class", "assistant-text");
		builder.AddAttribute(145, "rows", "2");
		builder.AddAttribute(146, "maxlength", 2500);
		builder.AddAttribute(147, "placeholder", T["Spørg Saga …"]);
		builder.AddAttribute(148, "title", T["Enter sender - Shift+Enter giver en ny linje"]);
		builder.AddAttribute(149, "data-scan", "field");
		// Enter alone submits the form and Shift+Enter keeps the browser's newline; Ctrl+Enter
		// inserts a newline by hand and raises an input event so the oninput binder sees the
		// change.
		builder.AddAttribute(150, "onkeydown", "if (event.key !== 'Enter') return; if (event.ctrlKey) { event.preventDefault(); this.setRangeText('\\n', this.selectionStart, this.selectionEnd, 'end'); this.dispatchEvent(new Event('input', { bubbles: true })); } else if (!event.shiftKey) { event.preventDefault(); this.form.requestSubmit(); }");
		builder.AddAttribute(151, "value", BindConverter.FormatValue(_text));
		// Binding on oninput keeps _text current on every keystroke, which the send button's
		// disabled state depends on.
		builder.AddAttribute(152, "oninput", EventCallback.Factory.CreateBinder(this, value => _text = value, _text));
		builder.SetUpdatesAttributeName("value");
		builder.AddElementReferenceCapture(153, value => _textField = value);
		builder.CloseElement();
		builder.AddMarkupContent(154, "\n\t\t\t");
		builder.OpenElement(155, "div");
		builder.AddAttribute(156, "class", "saga-field-row");
		if (_usage is { } usage)
		{
			builder.OpenElement(157, "span");
			builder.AddAttribute(158, "class", "pos-muted assistant-usage");
			// A Missing text replaces the figures entirely; otherwise own use, total and period
			// are shown.
			if (usage.Missing is { } missing)
			{
				builder.AddContent(159, missing);
			}
			else
			{
				if (usage.Own is decimal own)
				{
					builder.OpenElement(160, "span");
					builder.AddContent(161, T["Dit forbrug"]);
					builder.AddContent(162, ": ");
					builder.OpenElement(163, "strong");
					// Uses Danish number formatting whatever the current culture, so 1234.5
					// becomes "1.234,50" followed by " kr.".
					builder.AddContent(164, own.ToString("N2", Danish));
					builder.AddContent(165, " kr.");
					builder.CloseElement();
					builder.CloseElement();
				}
				if (usage.Total is decimal usageTotal)
				{
					builder.OpenElement(166, "span");
					builder.AddContent(167, T["I alt"]);
					builder.AddContent(168, ": ");
					builder.OpenElement(169, "strong");
					builder.AddContent(170, usageTotal.ToString("N2", Danish));
					builder.AddContent(171, " kr.");
					builder.CloseElement();
					builder.CloseElement();
				}
				builder.OpenElement(172, "span");
				builder.AddContent(173, usage.Period);
				builder.CloseElement();
			}
			builder.CloseElement();
		}
		builder.OpenComponent<SpeechButton>(174);
		builder.AddComponentParameter(175, "Text", _text);
		// Recognised speech replaces the whole input text rather than appending to it.
		builder.AddComponentParameter(176, "OnText", EventCallback.Factory.Create<string>(this, it => { _text = it; }));
		// Speech errors are added to the transcript as error messages.
		builder.AddComponentParameter(177, "OnError", EventCallback.Factory.Create<string>(this, it => { _messages.Add(new ChatMessage(it, FromUser: false, Error: true)); }));
		builder.AddComponentParameter(178, "Disabled", _busy);
		builder.CloseComponent();
		builder.AddMarkupContent(179, "\n\t\t\t\t");
		builder.OpenElement(180, "button");
		builder.AddAttribute(181, "type", "submit");
		builder.AddAttribute(182, "class", "pos-primary pos-icon-button assistant-send");
		// Sending needs an idle panel, non-blank text and an online connection.
		builder.AddAttribute(183, "disabled", _busy || string.IsNullOrWhiteSpace(_text) || !Access.IsOnline);
		builder.AddAttribute(184, "title", Access.IsOnline ? T["Send"] : T["Kræver forbindelse"]);
		builder.OpenComponent<Icon>(185);
		builder.AddComponentParameter(186, "Name", "arrow-up");
		builder.AddComponentParameter(187, "Size", 18);
		builder.CloseComponent();
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
		builder.AddMarkupContent(188, "\n\t\t");
		builder.OpenElement(189, "p");
		builder.AddAttribute(190, "class", "saga-disclaimer");
		builder.AddContent(191, T["Saga kan begå fejl. Du er altid ansvarlig for de handlinger, der udføres."]);
		builder.CloseElement();
		builder.CloseElement();
		builder.CloseElement();
	}

	/// <summary>
	/// The handler is attached before the connection is requested so no reply piece is missed; the
	/// connect call is not awaited, so the usage fetch does not wait for it.
	/// </summary>
	protected override async Task OnInitializedAsync()
	{
		Agent.AssistantReplied += OnReplied;
		Agent.EnsureConnectedAsync();

		await RefreshUsageAsync();
	}

	/// <summary>
	/// A failed usage fetch is logged and leaves the previous usage shown; OutOfMemoryException is
	/// not caught.
	/// </summary>
	async Task RefreshUsageAsync()
	{
		try
		{
			_usage = await Ai.UsageAsync();
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			Errors.Log(e);
		}
	}

	/// <summary>
	/// Unsubscribes first so no further pieces arrive, then cancels any running request before the
	/// token source is disposed.
	/// </summary>
	public void Dispose()
	{
		Agent.AssistantReplied -= OnReplied;
		_closing.Cancel();
		_closing.Dispose();
	}

	/// <summary>
	/// Pieces for another chat or outside a running request are dropped; with no chat yet, _chatId
	/// is null and never equals an int id, so pieces are ignored.
	/// </summary>
	void OnReplied(int chatId, string piece)
	{
		if (chatId != _chatId || !_busy)
		{
			return;
		}
		_live += piece;
		// The event can be raised off the renderer's context, so the re-render is dispatched
		// through InvokeAsync.
		_ = InvokeAsync(StateHasChanged);
	}

	/// <summary>
	/// Resets the conversation and the input but keeps _usage and does not cancel a running
	/// request; the clear button is disabled while busy.
	/// </summary>
	void Clear()
	{
		_messages.Clear();
		_chatId = null;
		_proposal = null;
		_created = null;
		_rejecting = false;
		_reason = "";
		_text = "";
		_live = "";
		_allExamples = false;
	}

	Task SendAsync() => SendAsync(_text);

	/// <summary>
	/// Does nothing for blank text or while busy. Otherwise it empties the input and records the
	/// user's message before the request starts.
	/// </summary>
	Task SendAsync(string message)
	{
		string text = message.Trim();
		if (text.Length == 0 || _busy)
		{
			return Task.CompletedTask;
		}
		_text = "";
		_messages.Add(new ChatMessage(text, FromUser: true));

		return RunAsync(async cancel =>
		{
			// Samtalen åbnes først når den første besked skal sendes.
			_chatId ??= await Ai.CreateChatAsync();
			// Creating the chat inside the step lets RunAsync report a failure; if creation
			// throws, _chatId stays null and the next send tries again.
			return await Ai.SendAsync(_chatId.Value, text, cancel);
		});
	}

	/// <summary>
	/// Split into two clicks so the user can give a reason before the rejection is sent.
	/// </summary>
	Task RejectAsync()
	{
		// Først skrives der om hvorfor — Saga tager sig af det
		// videre når begrundelsen er sendt med.
		if (!_rejecting)
		{
			_rejecting = true;
			return Task.CompletedTask;
		}
		return AnswerAsync(approve: false);
	}

	/// <summary>
	/// The reason is read before the fields are reset. The transcript then gets "approved", a plain
	/// "rejected", or "rejected" followed by the reason.
	/// </summary>
	Task AnswerAsync(bool approve)
	{
		string reason = _reason;
		_rejecting = false;
		_reason = "";
		_messages.Add(new ChatMessage(
			approve ? T["Godkendt."]
			: string.IsNullOrWhiteSpace(reason) ? T["Afvist."]
			: T.Format("Afvist: {0}", reason), FromUser: true));

		// A proposal can only be shown after a send that set _chatId, and Clear resets both
		// together, so the id is present when approve or reject is clicked.
		return RunAsync(cancel => Ai.AnswerProposalAsync(_chatId!.Value, approve, reason, cancel));
	}

	async Task RunAsync(Func<CancellationToken, Task<AssistantAnswer>> step)
	{
		_busy = true;
		_proposal = null;
		_created = null;
		_live = "";
		// Renders the busy state and the cleared proposal before the await, so the indicator is
		// visible during the request.
		StateHasChanged();
		try
		{
			AssistantAnswer answer = await step(_closing.Token);
			// An answer can carry both an error and a text; the error is added first.
			if (answer.Error is { } error)
			{
				_messages.Add(new ChatMessage(error, FromUser: false, Error: true));
			}
			if (answer.Text is { } text)
			{
				_messages.Add(new ChatMessage(text, FromUser: false));
			}
			// Replaced on every successful run, so an answer without a proposal or created item
			// removes the previous card or button.
			_proposal = answer.Proposal;
			_created = answer.Created;
		}
		catch (OperationCanceledException)
		{
			// Panelet er lukket midt i et svar — intet at vise.
		}
		catch (Exception e) when (e is not OutOfMemoryException)
		{
			// An OfflineException gets a fixed "cannot be reached" text; other exceptions are
			// passed to Errors.Report, and the text it returns is shown as an error message.
			_messages.Add(new ChatMessage(
				e is OfflineException ? T["Sapera kan ikke nås lige nu."]
				: Errors.Report(e),
				FromUser: false,
				Error: true));
		}
		finally
		{
			// Cleared in finally so the buttons become usable again after success, failure or
			// cancellation.
			_busy = false;
		}

		// Usage is refreshed after every run, also after a failed or cancelled one.
		await RefreshUsageAsync();
	}

	/// <summary>
	/// Label is the chip caption and Message the text sent or placed in the field; both are
	/// translated through T when rendered.
	/// </summary>
	private sealed record Example(string Label, string Message);

	/// <summary>
	/// Error marks service and speech failures, which are shown as plain text with the error style.
	/// </summary>
	private sealed record ChatMessage(string Text, bool FromUser, bool Error = false);
}
