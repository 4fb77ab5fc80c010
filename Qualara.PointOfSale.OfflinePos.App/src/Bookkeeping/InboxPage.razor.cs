/*
 * Renders an e-mail inbox page by hand through RenderTreeBuilder: a row of folder tabs, a
 * searchable mail list, and a detail pane for the chosen mail with a PDF preview, a mail body view
 * and action panels. Every server call runs through RunAsync, which sets the busy flag that
 * disables the buttons, clears the previous error and turns exceptions into the error line.
 * Choosing or reloading a mail goes through Reset, which closes every open panel. Each inline
 * panel is shown only while its own field is set. Successful actions set a message and reload the
 * folder, and new invoices or vouchers go to the parent through the two callbacks.
 */
using Qualara.Communication.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Components;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Bookkeeping;

/// <summary>
/// E-mail indbakken: åbne, afsluttede og kasserede mails med PDF forhåndsvisning, og fra en åben mail
/// godkendelsen, oprettelsen af en købsfaktura eller et posteringsbilag og knytningen til en
/// købsfaktura eller et bilag.
/// </summary>
public class InboxPage : ComponentBase
{
    /// <summary>
    /// Sets the order of the folder tabs and pairs each folder with its label key; the key is
    /// looked up again through T when the tab is rendered.
    /// </summary>
    private static readonly (MailFolder Folder, string Name)[] Folders =
    {
        (MailFolder.Open,      Texts.K("Åbne")),
        (MailFolder.Completed, Texts.K("Afsluttede")),
        (MailFolder.Discarded, Texts.K("Kasserede"))
    };

    /// <summary>
    /// Folder whose mails are listed. It starts at the enum's default value and is changed only by
    /// ShowAsync.
    /// </summary>
    private MailFolder _folder;
    /// <summary>
    /// Null while a load is pending. The list then shows loading text and the active tab shows no
    /// count.
    /// </summary>
    private IReadOnlyList<InboxMail>? _mails;
    private string _search = "";

    /// <summary>
    /// Mail open in the detail pane. Only Reset assigns it, so every change of selection also
    /// closes the panels that belonged to the previous mail.
    /// </summary>
    private InboxMail? _chosen;
    private MailPdf? _pdf;
    /// <summary>
    /// A data: URL of the previewed PDF built by ShowPdfAsync. While _mailHtml is set, the mail
    /// body is shown instead of this preview.
    /// </summary>
    private string? _preview;
    private string? _mailHtml;

    /// <summary>
    /// Mail waiting for confirmation, and whether confirming discards it (true) or completes it
    /// (false). The confirm box renders only when this mail is the chosen one.
    /// </summary>
    private (InboxMail Mail, bool Discard)? _confirm;
    private string? _note;

    /// <summary>
    /// Non-null only while the user must pick the posting draft for a new voucher; setting it back
    /// to null closes the choice.
    /// </summary>
    private IReadOnlyList<DraftSummary>? _drafts;
    /// <summary>
    /// Mail waiting for a supplier choice. While this is set, the SupplierPicker dialog is rendered
    /// at the end of the page.
    /// </summary>
    private InboxMail? _supplierFor;
    private bool _linking;
    private string _invoiceSearch = "";
    /// <summary>
    /// Purchase invoices offered for linking. Null means a search is running, and an empty list
    /// shows a no-invoices line.
    /// </summary>
    private IReadOnlyList<HomeListRow>? _invoices;
    private bool _moreOpen;
    private bool _appendixLinking;
    private int? _appendixNo;

    /// <summary>
    /// True while RunAsync is running work. It feeds the disabled attribute of most buttons, so a
    /// second action can't be started in the middle of a call.
    /// </summary>
    private bool _busy;
    private string? _error;
    private string? _message;

    /// <summary>
    /// Receives the order id returned when a purchase invoice is created from a mail, so the parent
    /// can open it.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback<int> OnOpenPurchaseInvoice { get; set; }
    /// <summary>
    /// Receives the voucher created from a mail so the parent can open it.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback<MailVoucher> OnOpenVoucher { get; set; }

    [Inject] private RegisterAccess Access { get; set; } = null!;
    [Inject] private Documents Docs { get; set; } = null!;
    [Inject] private PostingDrafts Books { get; set; } = null!;
    [Inject] private MailInbox Inbox { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>Tekstsøgningen filtrerer de hentede mails på afsender, afsenderens adresse og emne.</summary>
    private IReadOnlyList<InboxMail> Shown => string.IsNullOrWhiteSpace(_search) || _mails is null
        ? _mails ?? []
        : _mails.Where(it => $"{it.Sender} {it.SenderEmail} {it.Subject}".Contains(_search.Trim(), StringComparison.CurrentCultureIgnoreCase)).ToList();

    /// <summary>
    /// Sequence numbers are fixed literals. Each helper uses its own block (the list 32–76, the
    /// detail 80–289, this method the rest), so the numbers keep rising in document order for
    /// Blazor's diff. When editing, keep literal numbers and never compute them.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pos-page inbox-page");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-page-head");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, T["Indbakke"]);
        builder.CloseElement();
        builder.AddMarkupContent(6, "\n\t\t");
        builder.OpenElement(7, "div");
        builder.AddAttribute(8, "class", "pos-tabs inbox-tabs");
        // Each iteration gets its own folder variable, so every tab's click lambda loads its own
        // folder.
        foreach (var (folder, name) in Folders)
        {
            builder.OpenElement(9, "button");
            builder.AddAttribute(10, "class", "pos-tab inbox-tab " + (_folder == folder ? "pos-tab-on" : ""));
            builder.AddAttribute(11, "data-folder", (object)folder);
            builder.AddAttribute(12, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowAsync(folder)));
            builder.AddContent(13, T[name]);
            // Only the active tab shows a count, and only once its mails are loaded; for example,
            // a loaded folder with 12 mails shows " (12)".
            builder.AddContent(14, _folder == folder && _mails is not null ? $" ({_mails.Count})" : "");
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.AddMarkupContent(15, "\n\t\t");
        builder.OpenElement(16, "button");
        builder.AddAttribute(17, "class", "pos-secondary pos-icon-button");
        builder.AddAttribute(18, "data-hotkey", "F5");
        builder.AddAttribute(19, "title", T["Opdatér"]);
        builder.AddAttribute(20, "disabled", _busy);
        // Reloads the current folder and keeps the chosen mail if it still exists.
        builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LoadAsync));
        builder.OpenComponent<Icon>(22);
        builder.AddComponentParameter(23, "Name", "refresh");
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();

        // The error and the message are independent, so both lines can show at once.
        if (_error is not null)
        {
            builder.OpenElement(24, "p");
            builder.AddAttribute(25, "class", "pos-error");
            builder.AddContent(26, _error);
            builder.CloseElement();
        }
        if (_message is not null)
        {
            builder.OpenElement(27, "p");
            builder.AddAttribute(28, "class", "pos-hint inbox-message");
            builder.AddContent(29, _message);
            builder.CloseElement();
        }

        builder.OpenElement(30, "div");
        builder.AddAttribute(31, "class", "inbox-layout");
        BuildList(builder);
        builder.AddMarkupContent(77, "\n\t\t");
        builder.OpenElement(78, "div");
        builder.AddAttribute(79, "class", "inbox-detail");
        // With no chosen mail, the hint appears only when the folder has mails. A loading or empty
        // folder leaves the pane blank, since the list already says so.
        if (_chosen is { } mail)
            BuildDetail(builder, mail);
        else if (_mails is { Count: > 0 })
        {
            builder.OpenElement(290, "p");
            builder.AddAttribute(291, "class", "pos-muted");
            builder.AddContent(292, T["Vælg en mail."]);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (_supplierFor is { } forMail)
        {
            builder.OpenComponent<SupplierPicker>(293);
            // Wrapped in RunAsync because the picker calls back outside any running action.
            // CreateInvoiceForAsync itself does not set the busy flag or catch errors.
            builder.AddComponentParameter(294, "OnPick", EventCallback.Factory.Create<CustomerListItem>(this, it => RunAsync(() => CreateInvoiceForAsync(forMail, it.Id, it.Name))));
            // Closing the picker only clears the field; the mail stays chosen.
            builder.AddComponentParameter(295, "OnClose", EventCallback.Factory.Create(this, () => { _supplierFor = null; }));
            builder.CloseComponent();
        }
    }

    private void BuildList(RenderTreeBuilder builder)
    {
        builder.OpenElement(32, "div");
        builder.AddAttribute(33, "class", "inbox-list");
        builder.OpenElement(34, "input");
        builder.AddAttribute(35, "class", "pos-field pos-search-input inbox-search");
        builder.AddAttribute(36, "data-hotkey", "Alt+S");
        builder.AddAttribute(37, "placeholder", T["Søg afsender, emne"]);
        builder.AddAttribute(38, "autocomplete", "off");
        builder.AddAttribute(39, "value", BindConverter.FormatValue(_search));
        // The search text is updated on every keystroke and only filters mails already loaded; it
        // never asks the server again.
        builder.AddAttribute(40, "oninput", EventCallback.Factory.CreateBinder(this, (string value) => _search = value, _search));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();

        // The list has three states: not loaded, nothing matching the search, and rows.
        if (_mails is null)
        {
            builder.OpenElement(41, "p");
            builder.AddAttribute(42, "class", "pos-muted");
            builder.AddContent(43, T["Henter mails …"]);
            builder.CloseElement();
        }
        else if (Shown.Count == 0)
        {
            builder.OpenElement(44, "p");
            builder.AddAttribute(45, "class", "pos-muted");
            builder.AddContent(46, T["Ingen mails."]);
            builder.CloseElement();
        }
        else
        {
            // Shown filters again on each access, so it runs both for the count check above and
            // for this loop.
            foreach (var row in Shown)
            {
                builder.OpenElement(47, "button");
                builder.AddAttribute(48, "class", "inbox-row " + (_chosen?.Id == row.Id ? "inbox-row-on" : ""));
                builder.AddAttribute(49, "data-mail", (object)row.Id);
                // Clicking a row reopens the mail even if it is already chosen, which resets its
                // panels and reloads its first PDF.
                builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChooseAsync(row)));
                builder.OpenElement(51, "span");
                builder.AddAttribute(52, "class", "inbox-row-head");
                builder.OpenElement(53, "span");
                builder.AddAttribute(54, "class", "inbox-sender");
                builder.AddContent(55, row.Sender);
                builder.CloseElement();
                builder.AddMarkupContent(56, "\n\t\t\t\t\t\t\t");
                builder.OpenElement(57, "span");
                builder.AddAttribute(58, "class", "pos-muted");
                // Local time in a short day/month form; for example, a mail received on 5 March at
                // 14:07 local time shows "5/3 14:07".
                builder.AddContent(59, row.Date.ToLocalTime().ToString("d/M HH:mm", System.Globalization.CultureInfo.CurrentCulture));
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(60, "\n\t\t\t\t\t\t");
                builder.OpenElement(61, "span");
                builder.AddAttribute(62, "class", "inbox-subject");
                builder.AddContent(63, row.Subject);
                builder.CloseElement();
                builder.AddMarkupContent(64, "\n\t\t\t\t\t\t");
                builder.OpenElement(65, "span");
                builder.AddAttribute(66, "class", "inbox-row-tags");
                // StateTag returns at most one tag per row, or null for no tag.
                if (StateTag(row) is { } tag)
                {
                    builder.OpenElement(67, "span");
                    builder.AddAttribute(68, "class", "pos-badge inbox-tag " + tag.Style);
                    builder.AddContent(69, tag.Text);
                    builder.CloseElement();
                }
                if (row.Pdfs.Count > 0)
                {
                    builder.OpenElement(70, "span");
                    builder.AddAttribute(71, "class", "pos-muted");
                    builder.OpenComponent<Icon>(72);
                    builder.AddComponentParameter(73, "Name", "paperclip");
                    builder.AddComponentParameter(74, "Size", 14);
                    builder.CloseComponent();
                    builder.AddContent(75, " ");
                    // Uses a separate text for a single file; 3 attachments give the formatted
                    // text with 3.
                    builder.AddContent(76, row.Pdfs.Count == 1 ? T["1 PDF"] : T.Format("{0} PDF'er", row.Pdfs.Count));
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.CloseElement();
            }
        }
        builder.CloseElement();
    }

    /// <summary>
    /// Builds the action buttons chosen by the mail's CanProcess, CanApprove, CanDiscard and
    /// CanExtract flags, then the open panels, the extracted data, and finally one viewer. Buttons
    /// that call the server are also disabled while offline.
    /// </summary>
    private void BuildDetail(RenderTreeBuilder builder, InboxMail mail)
    {
        builder.OpenElement(80, "div");
        builder.AddAttribute(81, "class", "pos-card-actions inbox-actions");
        if (mail.CanProcess)
        {
            builder.OpenElement(82, "button");
            builder.AddAttribute(83, "class", "pos-primary inbox-create-invoice");
            // Creating an invoice first asks the inbox for a known supplier and opens the supplier
            // picker only when none is found.
            builder.AddAttribute(84, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => CreateInvoiceAsync(mail)));
            builder.AddContent(86, T["Opret købsfaktura"]);
            builder.CloseElement();
            builder.AddMarkupContent(87, "\n\t\t\t\t\t\t");
            builder.OpenElement(88, "button");
            builder.AddAttribute(89, "class", "pos-secondary inbox-create-voucher");
            builder.AddAttribute(90, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => StartVoucherAsync(mail)));
            builder.AddContent(92, T["Opret posteringsbilag"]);
            builder.CloseElement();
            builder.AddMarkupContent(93, "\n\t\t\t\t\t\t");
            builder.OpenElement(94, "button");
            builder.AddAttribute(95, "class", "pos-secondary inbox-link-invoice");
            builder.AddAttribute(96, "disabled", _busy || !Access.IsOnline);
            // Opens the invoice choice and starts an unfiltered search straight away.
            builder.AddAttribute(97, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StartLinkAsync));
            builder.AddContent(98, T["Knyt til købsfaktura"]);
            builder.CloseElement();
        }
        builder.OpenElement(99, "button");
        builder.AddAttribute(100, "class", "pos-secondary inbox-show-mail");
        builder.AddAttribute(101, "disabled", _busy || !Access.IsOnline);
        builder.AddAttribute(102, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ShowMailAsync(mail)));
        builder.AddContent(103, T["Vis mail"]);
        builder.CloseElement();
        if (mail.CanProcess)
        {
            builder.OpenElement(104, "button");
            builder.AddAttribute(105, "class", "pos-secondary inbox-complete");
            builder.AddAttribute(106, "disabled", _busy);
            // Only opens the confirm box; nothing is sent until the confirm button calls
            // FinishAsync.
            builder.AddAttribute(107, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirm = (mail, false); }));
            builder.AddContent(108, T["Afslut"]);
            builder.CloseElement();
        }
        if (mail.CanApprove)
        {
            builder.OpenElement(109, "button");
            builder.AddAttribute(110, "class", "pos-primary inbox-approve");
            builder.AddAttribute(111, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(112, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApproveAsync(mail, true)));
            builder.AddContent(113, T["Godkend"]);
            builder.CloseElement();
            builder.AddMarkupContent(114, "\n\t\t\t\t\t\t");
            builder.OpenElement(115, "button");
            builder.AddAttribute(116, "class", "pos-secondary pos-danger inbox-reject");
            builder.AddAttribute(117, "disabled", _busy || !Access.IsOnline);
            builder.AddAttribute(118, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ApproveAsync(mail, false)));
            builder.AddContent(119, T["Afvis"]);
            builder.CloseElement();
        }
        if (mail.CanDiscard)
        {
            builder.OpenElement(120, "button");
            builder.AddAttribute(121, "class", "pos-secondary pos-danger inbox-discard");
            builder.AddAttribute(122, "disabled", _busy);
            builder.AddAttribute(123, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirm = (mail, true); }));
            builder.AddContent(124, T["Kassér"]);
            builder.CloseElement();
        }
        // The More menu appears only when it would have at least one entry: link to appendix and
        // split need CanProcess, read data needs CanExtract.
        if (mail.CanProcess || mail.CanExtract)
            BuildMoreMenu(builder, mail);
        builder.CloseElement();

        if (_appendixLinking)
            BuildAppendixLink(builder, mail);

        // The id check keeps a pending confirmation from showing on another mail, although Reset
        // already clears it on every change of selection.
        if (_confirm is { } confirm && confirm.Mail.Id == mail.Id)
        {
            builder.OpenElement(183, "div");
            builder.AddAttribute(184, "class", "pos-card-section inbox-confirm");
            builder.OpenElement(185, "span");
            builder.AddContent(186, confirm.Discard ? T.Format("Kassér mailen fra {0}?", mail.Sender) : T.Format("Afslut mailen fra {0}?", mail.Sender));
            builder.CloseElement();
            builder.AddMarkupContent(187, "\n\t\t\t\t\t\t");
            builder.OpenElement(188, "input");
            builder.AddAttribute(189, "class", "pos-field inbox-note");
            builder.AddAttribute(190, "placeholder", T["Note til mailens log (valgfri)"]);
            builder.AddAttribute(191, "maxlength", "2500");
            builder.AddAttribute(192, "value", BindConverter.FormatValue(_note));
            // The note is bound on change rather than on input, so its value is committed when the
            // field loses focus. An empty field can leave the note null, and the note is sent as
            // is.
            builder.AddAttribute(193, "onchange", EventCallback.Factory.CreateBinder(this, (string? value) => _note = value, _note));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(194, "\n\t\t\t\t\t\t");
            builder.OpenElement(195, "div");
            builder.AddAttribute(196, "class", "pos-actions");
            builder.OpenElement(197, "button");
            builder.AddAttribute(198, "class", "pos-secondary");
            builder.AddAttribute(199, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _confirm = null; }));
            builder.AddContent(200, T["Annullér"]);
            builder.CloseElement();
            builder.AddMarkupContent(201, "\n\t\t\t\t\t\t\t");
            builder.OpenElement(202, "button");
            builder.AddAttribute(203, "class", "pos-primary inbox-confirm-yes " + (confirm.Discard ? "pos-danger" : ""));
            builder.AddAttribute(204, "disabled", _busy);
            builder.AddAttribute(205, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, FinishAsync));
            builder.AddContent(206, confirm.Discard ? T["Kassér"] : T["Afslut"]);
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        // Listed only when StartVoucherAsync found several drafts and none was marked for the
        // inbox.
        if (_drafts is { } drafts)
        {
            builder.OpenElement(207, "div");
            builder.AddAttribute(208, "class", "pos-card-section inbox-draft-choice");
            builder.OpenElement(209, "span");
            builder.AddContent(210, T["Vælg posteringskladden, bilaget skal i:"]);
            builder.CloseElement();
            foreach (var draft in drafts)
            {
                builder.OpenElement(211, "button");
                builder.AddAttribute(212, "class", "pos-secondary inbox-draft");
                // Each draft button captures its own draft, so a click creates the voucher in that
                // draft.
                builder.AddAttribute(213, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => CreateVoucherAsync(mail, draft.Id))));
                builder.AddContent(214, draft.Name);
                builder.CloseElement();
            }
            builder.OpenElement(215, "button");
            builder.AddAttribute(216, "class", "pos-link");
            builder.AddAttribute(217, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _drafts = null; }));
            builder.AddContent(218, T["Annullér"]);
            builder.CloseElement();
            builder.CloseElement();
        }

        if (_linking)
            BuildInvoiceChoice(builder, mail);

        // Extracted data takes precedence. The in-progress line is shown only while there is no
        // extract yet.
        if (mail.Extract is { } read)
        {
            builder.OpenElement(257, "p");
            builder.AddAttribute(258, "class", "pos-card-section inbox-extract");
            builder.OpenElement(259, "span");
            builder.AddAttribute(260, "class", "pos-muted");
            builder.AddContent(261, T["AI har aflæst:"]);
            builder.CloseElement();
            builder.AddMarkupContent(262, "\n\t\t\t\t\t\t");
            builder.AddContent(263, string.Join(" · ", ExtractParts(read)));
            builder.CloseElement();
        }
        else if (mail.Extraction == IncomingEmailMessageDataExtractionState.ExtractionInProgress)
        {
            builder.OpenElement(264, "p");
            builder.AddAttribute(265, "class", "pos-muted inbox-extract");
            builder.AddContent(266, T["Misavia aflæser PDF'en …"]);
            builder.CloseElement();
        }

        // Tabs appear only with two or more PDFs; a single PDF is already previewed when the mail
        // is chosen.
        if (mail.Pdfs.Count > 1)
        {
            builder.OpenElement(267, "div");
            builder.AddAttribute(268, "class", "pos-tabs inbox-pdfs");
            foreach (var pdf in mail.Pdfs)
            {
                builder.OpenElement(269, "button");
                // The active tab is matched by attachment id, while the content itself is fetched
                // by media item id in ShowPdfAsync.
                builder.AddAttribute(270, "class", "pos-tab inbox-pdf " + (_pdf?.AttachmentId == pdf.AttachmentId ? "pos-tab-on" : ""));
                builder.AddAttribute(271, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => RunAsync(() => ShowPdfAsync(pdf))));
                builder.AddContent(272, pdf.FileName);
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        // Only one viewer shows at a time: the mail body first, then the PDF preview, then the
        // no-PDF line. If the mail has PDFs but no preview is set, nothing is shown.
        if (_mailHtml is not null)
        {
            builder.OpenElement(273, "button");
            builder.AddAttribute(274, "class", "pos-link");
            builder.AddAttribute(275, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _mailHtml = null; }));
            builder.AddContent(276, T["Luk mailen"]);
            builder.CloseElement();
            builder.AddMarkupContent(277, "\n\t\t\t\t\t");
            builder.OpenElement(278, "iframe");
            builder.AddAttribute(279, "class", "pos-pdf-preview inbox-mail-body");
            // A sandbox attribute with no value applies every sandbox restriction, so the mail's
            // HTML renders without scripts, forms or same-origin access.
            builder.AddAttribute(280, "sandbox");
            builder.AddAttribute(281, "srcdoc", _mailHtml);
            builder.AddAttribute(282, "title", mail.Subject);
            builder.CloseElement();
        }
        else if (_preview is not null)
        {
            builder.OpenElement(283, "iframe");
            builder.AddAttribute(284, "class", "pos-pdf-preview inbox-preview");
            builder.AddAttribute(285, "src", _preview);
            builder.AddAttribute(286, "title", _pdf?.FileName ?? mail.Subject);
            builder.CloseElement();
        }
        else if (mail.Pdfs.Count == 0)
        {
            builder.OpenElement(287, "p");
            builder.AddAttribute(288, "class", "pos-muted");
            builder.AddContent(289, T["Mailen har ingen PDF."]);
            builder.CloseElement();
        }
    }

    private void BuildMoreMenu(RenderTreeBuilder builder, InboxMail mail)
    {
        builder.OpenElement(125, "span");
        builder.AddAttribute(126, "class", "ord-more");
        builder.OpenElement(127, "button");
        builder.AddAttribute(128, "class", "pos-secondary ord-more-button inbox-more");
        builder.AddAttribute(129, "title", T["Flere handlinger"]);
        // The button toggles the menu; the backdrop and the menu below both close it.
        builder.AddAttribute(130, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = !_moreOpen; }));
        builder.OpenComponent<Icon>(131);
        builder.AddComponentParameter(132, "Name", "more");
        builder.CloseComponent();
        builder.AddContent(133, T["Mere"]);
        builder.CloseElement();
        if (_moreOpen)
        {
            builder.OpenElement(134, "div");
            builder.AddAttribute(135, "class", "pos-menu-backdrop pos-more-backdrop");
            builder.AddAttribute(136, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = false; }));
            builder.CloseElement();
            builder.AddMarkupContent(137, "\n\t\t\t\t\t\t\t\t");
            builder.OpenElement(138, "nav");
            builder.AddAttribute(139, "class", "pos-more-menu ord-more-menu");
            // A click on any menu entry bubbles up to the nav and closes the menu, and so does a
            // click on the backdrop.
            builder.AddAttribute(140, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _moreOpen = false; }));
            if (mail.CanProcess)
            {
                builder.OpenElement(141, "button");
                builder.AddAttribute(142, "class", "inbox-link-appendix");
                builder.AddAttribute(143, "disabled", !Access.IsOnline);
                // Only opens the appendix panel with an empty number; linking happens on submit.
                builder.AddAttribute(144, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                {
                    _appendixLinking = true;
                    _appendixNo = null;
                }));
                builder.AddContent(145, T["Knyt til bilag"]);
                builder.CloseElement();
            }
            if (mail.CanExtract)
            {
                builder.OpenElement(146, "button");
                builder.AddAttribute(147, "class", "inbox-extract-start");
                builder.AddAttribute(148, "disabled", !Access.IsOnline);
                builder.AddAttribute(149, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => ExtractAsync(mail)));
                builder.AddContent(150, T["Aflæs data"]);
                builder.CloseElement();
            }
            // Splitting is offered only when there are at least two PDFs to separate.
            if (mail.CanProcess && mail.Pdfs.Count > 1)
            {
                builder.OpenElement(151, "button");
                builder.AddAttribute(152, "class", "inbox-split");
                builder.AddAttribute(153, "disabled", !Access.IsOnline);
                builder.AddAttribute(154, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => SplitAsync(mail)));
                builder.AddContent(155, T["Opdel pr. PDF"]);
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();
    }

    private void BuildAppendixLink(RenderTreeBuilder builder, InboxMail mail)
    {
        builder.OpenElement(156, "form");
        builder.AddAttribute(157, "class", "pos-card-section inbox-appendix-link");
        // Enter in the number field submits the form as well, and LinkAppendixAsync ignores the
        // submit while no number is set.
        builder.AddAttribute(158, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, () => LinkAppendixAsync(mail)));
        builder.OpenElement(159, "label");
        builder.AddContent(160, T["Bilagsnr."]);
        builder.AddContent(161, " ");
        builder.OpenElement(162, "input");
        builder.AddAttribute(163, "class", "pos-field inbox-appendix-no");
        builder.AddAttribute(164, "type", "number");
        builder.AddAttribute(165, "inputmode", "numeric");
        builder.AddAttribute(166, "data-autofocus");
        // The number is formatted and parsed with the invariant culture so that the number input
        // and the field agree whatever the UI culture is.
        builder.AddAttribute(167, "value", BindConverter.FormatValue(_appendixNo, System.Globalization.CultureInfo.InvariantCulture));
        builder.AddAttribute(168, "oninput", EventCallback.Factory.CreateBinder(this, (int? value) => _appendixNo = value, _appendixNo, System.Globalization.CultureInfo.InvariantCulture));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.AddMarkupContent(169, "\n\t\t\t\t\t\t");
        builder.OpenElement(170, "div");
        builder.AddAttribute(171, "class", "pos-actions");
        builder.OpenElement(172, "button");
        // The explicit button type keeps Cancel from submitting the form.
        builder.AddAttribute(173, "type", "button");
        builder.AddAttribute(174, "class", "pos-secondary");
        builder.AddAttribute(175, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _appendixLinking = false; }));
        builder.AddContent(176, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(177, "\n\t\t\t\t\t\t\t");
        builder.OpenElement(178, "button");
        builder.AddAttribute(179, "type", "submit");
        builder.AddAttribute(180, "class", "pos-primary inbox-appendix-link-yes");
        // The submit stays disabled for an empty, zero or negative number; for example, 0 keeps it
        // disabled and 17 enables it.
        builder.AddAttribute(181, "disabled", _busy || !(_appendixNo is > 0));
        builder.AddContent(182, T["Knyt til bilag"]);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void BuildInvoiceChoice(RenderTreeBuilder builder, InboxMail mail)
    {
        builder.OpenElement(219, "div");
        builder.AddAttribute(220, "class", "pos-card-section inbox-invoice-choice");
        builder.OpenElement(221, "form");
        builder.AddAttribute(222, "class", "pos-line-edit");
        // Submitting the form, for example with Enter, runs the search with the current text.
        builder.AddAttribute(223, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SearchInvoicesAsync));
        builder.OpenElement(224, "input");
        builder.AddAttribute(225, "class", "pos-field pos-search-input inbox-invoice-search");
        builder.AddAttribute(226, "data-autofocus");
        builder.AddAttribute(227, "placeholder", T["Søg købsfaktura: nummer, leverandør …"]);
        builder.AddAttribute(228, "autocomplete", "off");
        builder.AddAttribute(229, "value", BindConverter.FormatValue(_invoiceSearch));
        // The search text is bound on change, so typing alone does not start a search.
        builder.AddAttribute(230, "onchange", EventCallback.Factory.CreateBinder(this, (string value) => _invoiceSearch = value, _invoiceSearch));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();

        if (_invoices is null)
        {
            builder.OpenElement(231, "p");
            builder.AddAttribute(232, "class", "pos-muted");
            builder.AddContent(233, T["Henter købsfakturaer …"]);
            builder.CloseElement();
        }
        else if (_invoices.Count == 0)
        {
            builder.OpenElement(234, "p");
            builder.AddAttribute(235, "class", "pos-muted");
            builder.AddContent(236, T["Ingen købsfakturaer."]);
            builder.CloseElement();
        }
        else
        {
            foreach (var invoice in _invoices)
            {
                builder.OpenElement(237, "button");
                builder.AddAttribute(238, "class", "pos-history-row inbox-invoice");
                // Clicking a row links the mail to that invoice at once; there is no further
                // confirmation.
                builder.AddAttribute(239, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => LinkAsync(mail, invoice)));
                builder.OpenElement(240, "span");
                builder.AddAttribute(241, "class", "pos-history-number");
                builder.AddContent(242, invoice.Number);
                builder.CloseElement();
                builder.AddMarkupContent(243, "\n\t\t\t\t\t\t\t\t\t");
                builder.OpenElement(244, "span");
                builder.AddContent(245, invoice.Name);
                builder.CloseElement();
                builder.AddMarkupContent(246, "\n\t\t\t\t\t\t\t\t\t");
                builder.OpenElement(247, "span");
                builder.AddAttribute(248, "class", "pos-muted");
                // An invoice without a date leaves this cell empty.
                builder.AddContent(249, invoice.Date?.ToLocalTime().ToString("d", System.Globalization.CultureInfo.CurrentCulture));
                builder.CloseElement();
                builder.AddMarkupContent(250, "\n\t\t\t\t\t\t\t\t\t");
                builder.OpenElement(251, "span");
                // Two decimals in the current culture; for example, 1250.5 shows as "1.250,50" in
                // Danish formatting.
                builder.AddContent(252, invoice.Amount.ToString("N2", System.Globalization.CultureInfo.CurrentCulture));
                builder.CloseElement();
                builder.CloseElement();
            }
        }

        builder.OpenElement(253, "button");
        builder.AddAttribute(254, "class", "pos-link");
        builder.AddAttribute(255, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _linking = false; }));
        builder.AddContent(256, T["Annullér"]);
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// The first load uses _folder's default value, because no tab has been clicked yet.
    /// </summary>
    protected override Task OnInitializedAsync() => LoadAsync();

    /// <summary>
    /// Changing folder keeps the chosen mail only if it also exists in the new folder, through the
    /// id match in LoadAsync.
    /// </summary>
    private Task ShowAsync(MailFolder folder)
    {
        _folder = folder;
        return LoadAsync();
    }

    private Task LoadAsync() => RunAsync(async () =>
    {
        // Clearing the list first means any render during the await shows the loading text and
        // hides the tab count.
        _mails = null;
        _mails = await Inbox.ListAsync(_folder);
        // Findes den valgte mail stadig, vises den igen med opdateret indhold.
        var again = _chosen is null ? null : _mails.FirstOrDefault(it => it.Id == _chosen.Id);
        // Reset receives the fresh instance from the new list, so the detail pane shows updated
        // flags, tags and extract data.
        Reset(again);
        // Preview always restarts at the first PDF, not at the one that was open before.
        if (again is not null)
            await ShowPdfAsync(again.Pdfs.FirstOrDefault());
    });

    /// <summary>
    /// Unlike a reload, choosing a mail also clears the success message from the last action.
    /// </summary>
    private Task ChooseAsync(InboxMail mail) => RunAsync(async () =>
    {
        Reset(mail);
        _message = null;
        await ShowPdfAsync(mail.Pdfs.FirstOrDefault());
    });

    /// <summary>
    /// Returns the detail pane to a clean state for the given mail or for none. It does not touch
    /// the list, the search text, _error or _message.
    /// </summary>
    private void Reset(InboxMail? mail)
    {
        _chosen = mail;
        _pdf = null;
        _preview = null;
        _mailHtml = null;
        _confirm = null;
        _note = null;
        _drafts = null;
        _linking = false;
        _invoices = null;
        _moreOpen = false;
        _appendixLinking = false;
        _appendixNo = null;
    }

    /// <summary>
    /// Has no error handling of its own and relies on callers running it inside RunAsync. A null
    /// PDF clears the preview; otherwise the bytes become a data URL, for example 3 bytes give 4
    /// base64 characters after the prefix.
    /// </summary>
    private async Task ShowPdfAsync(MailPdf? pdf)
    {
        _pdf = pdf;
        // Clearing the mail body lets the new preview take over the viewer, since the body would
        // otherwise take precedence.
        _mailHtml = null;
        _preview = pdf is null
            ? null
            : "data:application/pdf;base64," + Convert.ToBase64String(await Inbox.ContentAsync(pdf.MediaItemId));
    }

    /// <summary>
    /// Loads the mail's HTML body into the sandboxed viewer, which then hides the PDF preview until
    /// "close mail" clears it.
    /// </summary>
    private Task ShowMailAsync(InboxMail mail) => RunAsync(async () => _mailHtml = await Inbox.BodyAsync(mail.Id));

    private Task CreateInvoiceAsync(InboxMail mail) => RunAsync(async () =>
    {
        // A supplier the inbox can match leads straight to creation. Otherwise the picker opens
        // and finishes the job through its OnPick callback.
        var supplier = await Inbox.SupplierAsync(mail);
        if (supplier is { } known)
            await CreateInvoiceForAsync(mail, known.Id, known.Name);
        else
            _supplierFor = mail;
    });

    /// <summary>
    /// Has no error handling of its own; it runs inside CreateInvoiceAsync or wrapped in RunAsync
    /// from the picker.
    /// </summary>
    private async Task CreateInvoiceForAsync(InboxMail mail, int supplierId, string supplierName)
    {
        // Cleared first so the picker closes even if creation then fails.
        _supplierFor = null;
        // Passes the PDF currently previewed, which may be null. The second result lists the file
        // names that were not carried over.
        var (orderId, notCarried) = await Inbox.CreatePurchaseInvoiceAsync(mail, supplierId, supplierName, _pdf);
        if (notCarried.Count > 0)
            _message = T.Format("Disse filer kom ikke med over: {0}", string.Join(", ", notCarried));
        await OnOpenPurchaseInvoice.InvokeAsync(orderId);
    }

    /// <summary>
    /// Picks the draft in this order: the draft the inbox names, if it is in the list, then the
    /// only draft, then an error for none, otherwise a choice list. For example, drafts 4 and 7
    /// with the inbox naming 9 give the choice list.
    /// </summary>
    private Task StartVoucherAsync(InboxMail mail) => RunAsync(async () =>
    {
        var drafts = await Books.DraftsAsync();
        var named = await Inbox.InboxDraftIdAsync();
        var chosen = drafts.FirstOrDefault(it => it.Id == named);
        if (chosen is not null)
            await CreateVoucherAsync(mail, chosen.Id);
        else if (drafts.Count == 1)
            await CreateVoucherAsync(mail, drafts[0].Id);
        else if (drafts.Count == 0)
            _error = T["Butikken har ingen posteringskladder."];
        else
            _drafts = drafts;
    });

    /// <summary>
    /// Clears the draft choice first, so its panel closes even if creating the voucher fails.
    /// </summary>
    private async Task CreateVoucherAsync(InboxMail mail, int draftId)
    {
        _drafts = null;
        var (voucher, notCarried) = await Inbox.CreateVoucherAsync(mail, draftId);
        if (notCarried.Count > 0)
            _message = T.Format("Disse filer kom ikke med over: {0}", string.Join(", ", notCarried));
        await OnOpenVoucher.InvokeAsync(voucher);
    }

    /// <summary>
    /// Each time the panel opens, the search text is reset, so the first list always shows every
    /// purchase invoice.
    /// </summary>
    private Task StartLinkAsync()
    {
        _linking = true;
        _invoiceSearch = "";
        return SearchInvoicesAsync();
    }

    private Task SearchInvoicesAsync() => RunAsync(async () =>
    {
        _invoices = null;
        // Blank or whitespace search text is sent as null rather than as an empty filter.
        _invoices = await Docs.ListAsync(DocumentKind.PurchaseInvoices, DocumentFilter.All, string.IsNullOrWhiteSpace(_invoiceSearch) ? null : _invoiceSearch);
    });

    private Task LinkAsync(InboxMail mail, HomeListRow invoice) => RunAsync(async () =>
    {
        // Links using the PDF currently previewed, which may be null, and gets back the names of
        // files not carried over.
        var notCarried = await Inbox.LinkToPurchaseInvoiceAsync(mail.Id, invoice.Id, _pdf);
        _message = notCarried.Count > 0
            ? T.Format("Mailen er knyttet til købsfaktura {0}. Disse filer kom ikke med over: {1}", invoice.Number, string.Join(", ", notCarried))
            : T.Format("Mailen er knyttet til købsfaktura {0}.", invoice.Number);
        // Reloads after success only; an exception skips this and leaves the panel open with the
        // error.
        await ReloadKeepingMessageAsync();
    });

    private Task LinkAppendixAsync(InboxMail mail) => RunAsync(async () =>
    {
        // Returns silently without a number, for example when the form is submitted by Enter with
        // an empty field.
        if (_appendixNo is not { } appendixNo)
            return;
        var notCarried = await Inbox.LinkToAppendixAsync(mail.Id, appendixNo);
        _message = notCarried.Count > 0
            ? T.Format("Mailen er knyttet til bilag {0}. Disse filer kom ikke med over: {1}", appendixNo, string.Join(", ", notCarried))
            : T.Format("Mailen er knyttet til bilag {0}.", appendixNo);
        await ReloadKeepingMessageAsync();
    });

    /// <summary>Beder Misavia aflæse PDF'en; resultatet ses, når indbakken opdateres.</summary>
    private Task ExtractAsync(InboxMail mail) => RunAsync(async () =>
    {
        // A null problem means the request was accepted; any text is shown as the error and the
        // page stays as it is.
        var problem = await Inbox.ExtractAsync(mail.Id);
        if (problem is not null)
        {
            _error = problem;
            return;
        }
        _message = T["Misavia aflæser PDF'en. Opdatér om lidt for at se, hvad den fandt."];
        // Reloaded now so the mail's tag can show extraction in progress. The finished result
        // needs a later refresh.
        await ReloadKeepingMessageAsync();
    });

    /// <summary>Opdeler en mail med flere PDF'er i én mail pr. PDF, så de kan behandles for sig.</summary>
    private Task SplitAsync(InboxMail mail) => RunAsync(async () =>
    {
        // On failure the problem text is shown and the mail stays selected.
        var problem = await Inbox.SplitAsync(mail.Id);
        if (problem is not null)
        {
            _error = problem;
            return;
        }
        // The count comes from the mail as it was before splitting; for example, a mail with 3
        // PDFs reports 3 mails.
        _message = T.Format("Mailen er opdelt i {0} mails, én pr. PDF.", mail.Pdfs.Count);
        await ReloadKeepingMessageAsync();
    });

    private Task ApproveAsync(InboxMail mail, bool approve) => RunAsync(async () =>
    {
        // The same call both approves (true) and rejects (false); the flag also picks the success
        // text.
        var problem = await Inbox.ApproveAsync(mail.Id, approve);
        if (problem is not null)
        {
            _error = problem;
            return;
        }
        _message = approve ? T["Mailen er godkendt."] : T["Mailen er afvist."];
        await ReloadKeepingMessageAsync();
    });

    /// <summary>Afslutter eller kasserer den mail, der venter på bekræftelse, med den valgfri note.</summary>
    private Task FinishAsync() => RunAsync(async () =>
    {
        // Returns without doing anything if no confirmation is pending.
        if (_confirm is not { } confirm)
            return;
        var problem = confirm.Discard
            ? await Inbox.DiscardAsync(confirm.Mail.Id, _note)
            : await Inbox.CompleteAsync(confirm.Mail.Id, _note);
        // The confirm box closes before the result is checked, so on failure only the error
        // remains and the user must open it again.
        _confirm = null;
        if (problem is not null)
        {
            _error = problem;
            return;
        }
        _message = confirm.Discard ? T["Mailen er kasseret."] : T["Mailen er afsluttet."];
        await ReloadKeepingMessageAsync();
    });

    /// <summary>
    /// Called only from inside RunAsync work, so errors are reported there. The list is not cleared
    /// first and the selection is dropped, so the detail pane closes while the caller's message
    /// stays.
    /// </summary>
    private async Task ReloadKeepingMessageAsync()
    {
        var note = _message;
        _mails = await Inbox.ListAsync(_folder);
        Reset(null);
        _message = note;
    }

    /// <summary>Det korte tekst-mærke på mailen; et knyttet dokument vinder over de øvrige.</summary>
    private (string Text, string Style)? StateTag(InboxMail mail)
    {
        // A linked document takes precedence: a mail linked to a purchase invoice with 3 PDFs
        // still shows only the linked tag.
        if (mail.LinkedTo is { } kind)
            return (kind == IncomingEmailMessageEntityReferenceKind.PurchaseInvoice ? T["Knyttet til købsfaktura"] : T["Knyttet til bilag"], "inbox-tag-linked");
        // The several-PDFs tag is shown only while the mail can still be processed and split.
        if (mail.Pdfs.Count > 1 && mail.CanProcess)
            return (T["Flere PDF'er"], "inbox-tag-many");
        // Not started and not applicable give no tag; any other enum value throws instead of
        // quietly falling through.
        return mail.Extraction switch
        {
            IncomingEmailMessageDataExtractionState.Interpreted => (T["Aflæst"], "inbox-tag-read"),
            IncomingEmailMessageDataExtractionState.ExtractionInProgress => (T["Aflæses"], "inbox-tag-pending"),
            IncomingEmailMessageDataExtractionState.ExtractionFailed => (T["Aflæsning fejlede"], "inbox-tag-failed"),
            IncomingEmailMessageDataExtractionState.NotStarted or IncomingEmailMessageDataExtractionState.NotApplicable => null,
            _ => throw ExhaustiveMatching.ExhaustiveMatch.Failed(mail.Extraction)
        };
    }

    /// <summary>
    /// Yields only the fields the extraction found, in a fixed order. The detail pane joins them
    /// with a middle dot.
    /// </summary>
    private IEnumerable<string> ExtractParts(MailExtract read)
    {
        if (!string.IsNullOrWhiteSpace(read.SupplierName))
            yield return read.SupplierName!;
        if (!string.IsNullOrWhiteSpace(read.SupplierReference))
            yield return T.Format("fakturanr. {0}", read.SupplierReference);
        if (read.InvoiceDate is { } date)
            yield return date.ToString("d", System.Globalization.CultureInfo.CurrentCulture);
        if (read.DueDate is { } due)
            yield return T.Format("forfald {0}", due.ToString("d", System.Globalization.CultureInfo.CurrentCulture));
        // Without a currency the amount falls back to "kr."; for example, a total of 1250.5 with
        // no currency reads "1.250,50 kr." before the VAT text in Danish formatting.
        if (read.Total is { } total)
            yield return T.Format("{0} {1} inkl. moms", total.ToString("N2", System.Globalization.CultureInfo.CurrentCulture), read.Currency ?? "kr.");
    }

    /// <summary>
    /// Wraps each user action: it marks the page busy and clears the last error before the work
    /// starts, and it clears busy afterwards whatever the outcome. _message is not cleared here.
    /// </summary>
    private async Task RunAsync(Func<Task> work)
    {
        _busy = true;
        _error = null;
        try
        {
            await work();
        }
        catch (Qualara.PointOfSale.OfflinePos.JalbeZa.OfflineException)
        {
            // Loss of connection gets a fixed text instead of a technical report.
            _error = T["Misavia kan ikke nås lige nu. Indbakken kræver forbindelse."];
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // Any other exception, except running out of memory, is handed to Errors.Report, and
            // the text it returns is shown as the error.
            _error = Errors.Report(exception);
        }
        finally
        {
            // Runs after both success and failure, so the buttons are enabled again in every case.
            _busy = false;
        }
    }
}
