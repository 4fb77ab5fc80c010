/*
 * Shows one of four remote lists (payouts, SMS messages, exchange labels or customers), chosen by
 * the Kind parameter, with a search box that reloads the list on submit. Each parameter change
 * rebuilds the grid columns, clears the search and loading flag, and starts a load through
 * OnlineLists. For payouts it also loads saved quick filters in the background. Every fetch, SMS
 * send and resend runs through RunAsync, which sets the busy flag, turns exceptions into the error
 * text and re-renders. Clicking a payout row opens its attachments panel below the grid. Clicking
 * a customer row opens a dialog whose save closes it and reloads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.App.Components.Grid;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Qualara.PointOfSale.OfflinePos.JalbeZa;
using ExhaustiveMatching;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

public class OnlineListPage : ComponentBase
{
    /// <summary>
    /// Fixed culture for the grid's display text, so dates and amounts look the same whatever the
    /// machine culture is. For example, an amount of 1234.5 with "N2" becomes "1.234,50".
    /// </summary>
    private static readonly CultureInfo Danish = CultureInfo.GetCultureInfo("da-DK");

    [Inject] private System.TimeProvider Time { get; set; } = null!;
    [Inject] private SaperaListStates ListStates { get; set; } = null!;
    [Inject] private PayoutFiles PayoutAttachments { get; set; } = null!;
    [Inject] private OnlineLists Lists { get; set; } = null!;
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    [Parameter, EditorRequired] public OnlineListKind Kind { get; set; }

    /// <summary>
    /// One row list per kind. LoadAsync fills only the list that matches Kind, so the others keep
    /// whatever they last held.
    /// </summary>
    private IReadOnlyList<PayoutRow> _payouts = [];
    private IReadOnlyList<SmsRow> _sms_rows = [];
    private IReadOnlyList<ExchangeLabelRow> _labels = [];
    private IReadOnlyList<CustomerRow> _customers = [];
    private IReadOnlyList<GridColumn<PayoutRow>> _payoutColumns = [];
    private IReadOnlyList<GridColumn<ExchangeLabelRow>> _labelColumns = [];
    private IReadOnlyList<GridQuickFilter> _payoutQuick = [];
    /// <summary>
    /// Search text bound to the header input. It is sent with every fetch, including the reloads
    /// after an SMS is sent or resent.
    /// </summary>
    private string? _search;
    /// <summary>
    /// False until a fetch succeeds. If the first load throws, it stays false and the loading text
    /// remains next to the error.
    /// </summary>
    private bool _loaded;
    /// <summary>
    /// Payout whose attachments are shown. Only a row click sets it, and the highlight compares by
    /// Id, so a reloaded row with the same Id stays highlighted.
    /// </summary>
    private PayoutRow? _openPayout;
    /// <summary>
    /// Used both as the payout grid's Name and as the key passed to ListStates, which ties saved
    /// grid state to the quick filters loaded for it.
    /// </summary>
    private const string PayoutList = "OutgoingExpenseList";
    /// <summary>
    /// Customer id shown in the dialog. Null means no dialog is rendered.
    /// </summary>
    private int? _openCustomer;
    private string? _phone;
    private string? _sms;
    /// <summary>
    /// True while RunAsync is running. The send and resend buttons read it to disable themselves.
    /// </summary>
    private bool _busy;
    private string? _error;
    private string? _message;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals, as Blazor's diff requires to match frames between
        // renders. Inside the row loops the same numbers repeat on each iteration.
        builder.OpenElement(0, "section");
        builder.AddAttribute(1, "class", "pos-page");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-page-head");
        builder.OpenElement(4, "h2");
        builder.AddContent(5, Title);
        builder.CloseElement();
        builder.AddMarkupContent(6, "\r\n\t\t");
        builder.OpenElement(7, "form");
        builder.AddAttribute(8, "class", "pos-line-edit");
        builder.AddAttribute(9, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, LoadAsync));
        builder.OpenElement(10, "input");
        builder.AddAttribute(11, "class", "pos-field pos-search-input");
        builder.AddAttribute(12, "data-hotkey", "Alt+S");
        builder.AddAttribute(13, "placeholder", T["Søg …"]);
        builder.AddAttribute(14, "autocomplete", "off");
        builder.AddAttribute(15, "data-scan", "field");
        // Value, change binder and SetUpdatesAttributeName together are the hand-written form of
        // two-way binding. _search changes only when the input fires change, before the form
        // submits.
        builder.AddAttribute(16, "value", BindConverter.FormatValue(_search));
        builder.AddAttribute(17, "onchange",
            EventCallback.Factory.CreateBinder(this, value => { _search = value; }, _search));
        builder.SetUpdatesAttributeName("value");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        if (_error is not null)
        {
            builder.OpenElement(18, "p");
            builder.AddAttribute(19, "class", "pos-error");
            builder.AddContent(20, _error);
            builder.CloseElement();
        }

        if (_message is not null)
        {
            builder.OpenElement(21, "p");
            builder.AddAttribute(22, "class", "pos-hint");
            builder.AddContent(23, _message);
            builder.CloseElement();
        }

        // The send form appears only on the SMS list, above the list body.
        if (Kind == OnlineListKind.Sms)
        {
            builder.OpenElement(24, "form");
            builder.AddAttribute(25, "class", "pos-card-section pos-sms-send");
            builder.AddAttribute(26, "onsubmit", EventCallback.Factory.Create<EventArgs>(this, SendSmsAsync));
            builder.OpenElement(27, "h4");
            builder.AddContent(28, T["Send SMS"]);
            builder.CloseElement();
            builder.AddMarkupContent(29, "\r\n\t\t\t");
            builder.OpenElement(30, "input");
            builder.AddAttribute(31, "class", "pos-field");
            builder.AddAttribute(32, "placeholder", T["Telefonnummer"]);
            builder.AddAttribute(33, "inputmode", "tel");
            builder.AddAttribute(34, "autocomplete", "off");
            builder.AddAttribute(35, "data-scan", "field");
            builder.AddAttribute(36, "value", BindConverter.FormatValue(_phone));
            builder.AddAttribute(37, "onchange",
                EventCallback.Factory.CreateBinder(this, value => { _phone = value; }, _phone));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(38, "\r\n\t\t\t");
            builder.OpenElement(39, "textarea");
            builder.AddAttribute(40, "data-scan", "field");
            builder.AddAttribute(41, "class", "pos-field");
            builder.AddAttribute(42, "maxlength", "612");
            builder.AddAttribute(43, "rows", "3");
            builder.AddAttribute(44, "placeholder", T["Besked"]);
            builder.AddAttribute(45, "value", BindConverter.FormatValue(_sms));
            // The text area binds on input rather than change, so the character and part counter
            // below updates on each keystroke.
            builder.AddAttribute(46, "oninput",
                EventCallback.Factory.CreateBinder(this, value => { _sms = value; }, _sms));
            builder.SetUpdatesAttributeName("value");
            builder.CloseElement();
            builder.AddMarkupContent(47, "\r\n\t\t\t");
            builder.OpenElement(48, "span");
            builder.AddAttribute(49, "class", "pos-muted");
            builder.AddContent(50, (_sms ?? "").Length);
            builder.AddMarkupContent(51, " tegn · ");
            // Counter of message parts, never below 1. For example, 0 characters gives 1, 147
            // gives 1, 148 gives 2, and the 612 maximum gives ceil(4.16) = 5.
            builder.AddContent(52, Math.Max(1, (int)Math.Ceiling((_sms ?? "").Length / 147d)));
            builder.AddContent(53, " SMS");
            builder.CloseElement();
            builder.AddMarkupContent(54, "\r\n\t\t\t");
            builder.OpenElement(55, "button");
            builder.AddAttribute(56, "type", "submit");
            builder.AddAttribute(57, "class", "pos-secondary");
            // Sending needs a non-blank phone number and message, and no other RunAsync call in
            // progress.
            builder.AddAttribute(58, "disabled",
                _busy || string.IsNullOrWhiteSpace(_phone) || string.IsNullOrWhiteSpace(_sms));
            builder.AddContent(59, T["Send"]);
            builder.CloseElement();
            builder.CloseElement();
        }

        builder.OpenElement(60, "div");
        builder.AddAttribute(61, "class", "pos-online-list");
        if (!_loaded)
        {
            builder.OpenElement(62, "p");
            builder.AddAttribute(63, "class", "pos-muted");
            builder.AddContent(64, T["Henter …"]);
            builder.CloseElement();
        }
        else
        {
            switch (Kind)
            {
                case OnlineListKind.Payouts:
                    RenderPayouts(builder);
                    break;

                case OnlineListKind.Sms:
                    RenderSms(builder);
                    break;

                case OnlineListKind.ExchangeLabels:
                    // Exchange labels are rendered inline as a plain grid, without quick filters,
                    // row clicks or state saving.
                    builder.OpenComponent<DataGrid<ExchangeLabelRow>>(102);
                    builder.AddComponentParameter(103, "Name", "pos_exchange_labels");
                    builder.AddComponentParameter(104, "Columns", _labelColumns);
                    builder.AddComponentParameter(105, "Rows", _labels);
                    builder.CloseComponent();
                    break;

                case OnlineListKind.Customers:
                    RenderCustomers(builder);
                    break;
            }
        }
        builder.CloseElement();
        builder.CloseElement();

        // The dialog is rendered after the list section and only while a customer id is set.
        // OnClose just clears the id, while OnSaved also shows a message and reloads.
        if (_openCustomer is { } customerId)
        {
            builder.OpenComponent<CustomerCardDialog>(119);
            builder.AddComponentParameter(120, "CustomerId", customerId);
            builder.AddComponentParameter(121, "OnClose",
                EventCallback.Factory.Create(this, () => { _openCustomer = null; }));
            builder.AddComponentParameter(122, "OnSaved",
                EventCallback.Factory.Create(this, CustomerSavedAsync));
            builder.CloseComponent();
        }
    }

    private void RenderPayouts(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DataGrid<PayoutRow>>(65);
        builder.AddComponentParameter(66, "Name", PayoutList);
        builder.AddComponentParameter(67, "Columns", _payoutColumns);
        builder.AddComponentParameter(68, "Rows", _payouts);
        builder.AddComponentParameter(69, "SharedQuickFilters", _payoutQuick);
        builder.AddComponentParameter(70, "SavesToSapera", true);
        // Marks the row whose Id matches the open payout with an extra "grid-row-on" class.
        builder.AddComponentParameter(71, "RowClass", (Func<PayoutRow, string>)(it =>
            it.Id == _openPayout?.Id ? "grid-row-on payout-row" : "payout-row"));
        builder.AddComponentParameter(72, "OnRowClick",
            EventCallback.Factory.Create<PayoutRow>(this, row => { _openPayout = row; }));
        builder.CloseComponent();

        if (_openPayout is { } payout)
        {
            builder.OpenElement(73, "div");
            builder.AddAttribute(74, "class", "pos-card-section payout-attachments");
            builder.OpenElement(75, "h3");
            // The heading uses the description, or the creation time in local time when the
            // description is null.
            builder.AddContent(76, T.Format("Bilag til udbetaling {0}",
                payout.Description ?? payout.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm")));
            builder.CloseElement();
            builder.AddMarkupContent(77, "\r\n\t\t\t\t\t\t\t");
            builder.OpenComponent<InvoiceAttachmentsPanel>(78);
            builder.AddComponentParameter(79, "InvoiceId", payout.Id);
            builder.AddComponentParameter(80, "Source", (IOwnerFiles)PayoutAttachments);
            builder.AddComponentParameter(81, "EmptyText", T["Udbetalingen har ingen bilag."]);
            builder.CloseComponent();
            builder.CloseElement();
        }
    }

    private void RenderSms(RenderTreeBuilder builder)
    {
        // Each row shows phone, time, status, a resent marker and the text. The time uses the
        // fixed pattern with no conversion to local time.
        foreach (var sms in _sms_rows)
        {
            builder.OpenElement(82, "div");
            builder.AddAttribute(83, "class", "pos-history-row");
            builder.OpenElement(84, "span");
            builder.AddAttribute(85, "class", "pos-history-number");
            builder.AddContent(86, sms.Phone);
            builder.AddContent(87, " ");
            builder.OpenElement(88, "span");
            builder.AddAttribute(89, "class", "pos-muted");
            builder.AddContent(90, sms.CreatedAt.ToString("dd-MM-yyyy HH:mm"));
            builder.AddMarkupContent(91, " · ");
            builder.AddContent(92, sms.Status);
            builder.AddContent(93, sms.IsResent ? T[" · gensendt"] : "");
            builder.CloseElement();
            builder.AddMarkupContent(94, "<br>");
            builder.OpenElement(95, "span");
            builder.AddContent(96, sms.Text);
            builder.CloseElement();
            builder.CloseElement();

            // The resend button appears only when the row allows it and has an external id. The id
            // is captured per row for the click handler.
            if (sms.CanResend && sms.ExternalId is { } externalId)
            {
                builder.OpenElement(97, "button");
                builder.AddAttribute(98, "class", "pos-link");
                builder.AddAttribute(99, "disabled", _busy);
                builder.AddAttribute(100, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => ResendAsync(externalId)));
                builder.AddContent(101, T["Gensend"]);
                builder.CloseElement();
            }

            builder.CloseElement();
        }
    }

    private void RenderCustomers(RenderTreeBuilder builder)
    {
        foreach (var row in _customers)
        {
            builder.OpenElement(106, "button");
            builder.AddAttribute(107, "class", "pos-history-row pos-customer-row");
            // The lambda captures this iteration's row, so each button opens its own customer.
            builder.AddAttribute(108, "onclick",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => { _openCustomer = row.Id; }));
            builder.OpenElement(109, "span");
            builder.AddAttribute(110, "class", "pos-history-number");
            builder.AddContent(111, row.Name);
            builder.AddContent(112, " ");
            builder.OpenElement(113, "span");
            builder.AddAttribute(114, "class", "pos-muted");
            builder.AddContent(115, row.Phone);
            builder.AddContent(116, " ");
            builder.AddContent(117, row.Email);
            // The separator and address are added only when an address exists, so there is no
            // trailing " · ".
            builder.AddContent(118, row.Address is { } address ? " · " + address : "");
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }
    }

    /// <summary>
    /// Heading text per kind. An enum value outside the four cases throws from
    /// ExhaustiveMatch.Failed.
    /// </summary>
    private string Title => Kind switch
    {
        OnlineListKind.Payouts => T["Udbetalinger"],
        OnlineListKind.Sms => T["SMS-beskeder"],
        OnlineListKind.ExchangeLabels => T["Byttemærker"],
        OnlineListKind.Customers => T["Kunder"],
        _ => throw ExhaustiveMatch.Failed(Kind),
    };

    /// <summary>
    /// The Text delegates give the displayed strings. Date and Number give the raw values that the
    /// range filters and the amount sum work on. The date filter receives CreatedAt unconverted,
    /// while its text is shown in local time.
    /// </summary>
    private IReadOnlyList<GridColumn<PayoutRow>> PayoutColumns() =>
    [
        new()
        {
            Key = "createdAtUtc", Caption = T["Dato"], Filter = GridFilterKind.DateRange,
            Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy HH:mm", Danish),
            Date = it => it.CreatedAt,
        },
        new()
        {
            Key = "description", Caption = T["Beskrivelse"],
            Text = it => it.Description ?? "",
        },
        new()
        {
            Key = "cashRegister.displayName", Caption = T["Kasse"],
            Filter = GridFilterKind.Options, Text = it => it.CashRegister ?? "",
        },
        new()
        {
            Key = "operatorName", Caption = T["Sælger"],
            Filter = GridFilterKind.Options, Text = it => it.Operator ?? "",
        },
        new()
        {
            Key = "paymentOption", Caption = T["Betalingsmiddel"],
            Filter = GridFilterKind.Options, Text = it => it.PaymentOption ?? "",
        },
        new()
        {
            Key = "customContraAccountNumber", Caption = T["Konto"],
            Text = it => it.ContraAccount?.ToString(CultureInfo.InvariantCulture) ?? "",
        },
        new()
        {
            Key = "amount", Caption = T["Beløb"], Filter = GridFilterKind.NumberRange,
            Text = it => it.Amount.ToString("N2", Danish),
            Number = it => it.Amount, Sum = true,
        },
    ];

    /// <summary>
    /// Kind text is passed through T as a lookup key, so label kinds appear translated.
    /// </summary>
    private IReadOnlyList<GridColumn<ExchangeLabelRow>> LabelColumns() =>
    [
        new() { Key = "identifier", Caption = T["Nummer"], Text = it => it.Identifier },
        new()
        {
            Key = "kind", Caption = T["Type"], Filter = GridFilterKind.Options,
            Text = it => T[it.Kind],
        },
        new()
        {
            Key = "createdAt", Caption = T["Oprettet"], Filter = GridFilterKind.DateRange,
            Text = it => it.CreatedAt.ToLocalTime().ToString("dd-MM-yyyy", Danish),
            Date = it => it.CreatedAt,
        },
        new()
        {
            Key = "sale", Caption = T["Salg"],
            Text = it => it.SaleIdentifier ?? "",
        },
        new()
        {
            Key = "returnSale", Caption = T["Returneret på"],
            Text = it => it.ReturnSaleIdentifier ?? "",
        },
        new()
        {
            Key = "state", Caption = T["Status"], Filter = GridFilterKind.Options,
            Text = State,
            Status = it => new StatusMark(
                it.IsReturned ? "done" : it.IsExpired ? "danger" : it.IsUsed ? "info" : "ok"),
        },
    ];

    /// <summary>
    /// Precedence is returned, then expired, then used, then unused, matching the status mark
    /// above. For example, a label that is both expired and used shows the expired text with the
    /// "danger" mark.
    /// </summary>
    private string State(ExchangeLabelRow label) =>
        label.IsReturned ? T["Benyttet"] : label.IsExpired ? T["Udløbet"]
        : label.IsUsed ? T["Brugt"] : T["Ikke brugt"];

    /// <summary>
    /// Runs on every parameter set. Columns are rebuilt because their captions come from T. The
    /// search is cleared so a new kind starts unfiltered, and returning LoadAsync makes the
    /// framework await the first load.
    /// </summary>
    protected override Task OnParametersSetAsync()
    {
        _payoutColumns = PayoutColumns();
        // Started without awaiting so the list load is not held up. It reads the columns assigned
        // on the line above.
        if (Kind == OnlineListKind.Payouts) _ = LoadPayoutQuickFiltersAsync();
        _labelColumns = LabelColumns();
        _loaded = false;
        _search = null;
        return LoadAsync();
    }

    /// <summary>
    /// Needs its own try/catch because nobody awaits it. Failures are only logged, so the grid then
    /// has no quick filters and no error is shown.
    /// </summary>
    private async Task LoadPayoutQuickFiltersAsync()
    {
        try
        {
            var states = await ListStates.ForListAsync(PayoutList);
            // The current local date is handed to the conversion together with the payout columns.
            // StateHasChanged is needed because this finishes outside the component lifecycle.
            _payoutQuick = states.ToQuickFilters(_payoutColumns, Time.GetLocalNow().Date);
            StateHasChanged();
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            Errors.Log(exception, nameof(LoadPayoutQuickFiltersAsync));
        }
    }

    /// <summary>
    /// Closes the dialog before reloading. The message survives the reload because RunAsync clears
    /// only _error.
    /// </summary>
    private async Task CustomerSavedAsync()
    {
        _openCustomer = null;
        _message = T["Kunden er gemt i Sapera."];
        await LoadAsync();
    }

    /// <summary>
    /// One fetch per kind, each given the current search text. An unknown kind throws, and RunAsync
    /// reports it as an error. _loaded is set only after the fetch returns.
    /// </summary>
    private Task LoadAsync() => RunAsync(async () =>
    {
        switch (Kind)
        {
            case OnlineListKind.Payouts:
                _payouts = await Lists.PayoutsAsync(_search);
                break;

            case OnlineListKind.Sms:
                _sms_rows = await Lists.SmsAsync(_search);
                break;

            case OnlineListKind.ExchangeLabels:
                _labels = await Lists.ExchangeLabelsAsync(_search);
                break;

            case OnlineListKind.Customers:
                _customers = await Lists.CustomersAsync(_search);
                break;

            default:
                throw ExhaustiveMatch.Failed(Kind);
        }

        _loaded = true;
    });

    /// <summary>
    /// If the resend throws, neither the message nor the refetch happens, and the error replaces
    /// any old one.
    /// </summary>
    private Task ResendAsync(int externalId) => RunAsync(async () =>
    {
        await Lists.ResendSmsAsync(externalId);
        _message = T["SMS'en er sendt igen."];
        _sms_rows = await Lists.SmsAsync(_search);
    });

    /// <summary>
    /// SendSmsAsync returns an error text or null. On error the phone and message are kept so the
    /// user can retry.
    /// </summary>
    private Task SendSmsAsync() => RunAsync(async () =>
    {
        var error = await Lists.SendSmsAsync(_phone, _sms);
        if (error is not null)
        {
            _error = T.Format("SMS'en blev ikke sendt: {0}", error);
            return;
        }

        // The confirmation is built before _phone is cleared, so it names the number that was
        // used.
        _message = T.Format("SMS sendt til {0}.", _phone);
        _phone = null;
        _sms = null;
        _sms_rows = await Lists.SmsAsync(_search);
    });

    /// <summary>
    /// Shared wrapper for all remote calls. It raises the busy flag, clears the previous error, and
    /// maps an OfflineException to a fixed connection message. Any other exception goes to
    /// Errors.Report, whose returned text is displayed. OutOfMemoryException is not caught.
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
            _error = T["Sapera kan ikke nås lige nu. Det kræver forbindelse."];
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _error = Errors.Report(exception, nameof(RunAsync));
        }
        finally
        {
            _busy = false;
            StateHasChanged();
        }
    }
}
