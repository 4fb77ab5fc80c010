using System.Net.Mail;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.JalbeZa;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

/// <summary>
/// The order line editor: customer and product pickers, instance/location pickers for
/// order lines, and saving of the order.
/// </summary>
public partial class OrderEditor : ComponentBase
{
    // the Stock button's explicit-location editor — one line at a time, kept in its own live
    // form so it picks up a changed quantity or instance.
    OrderLineEdit? _stockOpen;

    /// <summary>
    /// Starts as an empty list rather than null, so rendering can enumerate it before any lookup
    /// has run.
    /// </summary>
    IReadOnlyList<OrderLineLocation> _lineLocations = [];
    /// <summary>
    /// Also starts empty rather than null, for the same reason.
    /// </summary>
    IReadOnlyList<OrderInstanceOption> _lineInstances = [];
    int? _instancesFor;
    string? _problem;
    /// <summary>
    /// All five search queries start as empty strings, not null, so string operations work on them
    /// before the user types anything.
    /// </summary>
    string _customerQuery = "", _productQuery = "", _userQuery = "", _payerQuery = "", _parentQuery = "";
    /// <summary>
    /// Defaults to false, so the component starts with nothing marked as loaded.
    /// </summary>
    bool _paymentTermsLoaded;
    int _paymentTermChoices;
    string? _currencyProblem;
    AddressDraft? _addressDraft;
    IReadOnlyList<OrderAddress> _customerAddresses = [];
    bool _storesLoaded;
    string? _customerSearchedFor;
    OrderLineEdit? _replacing;       // which line's "Change product" picker is showing
    bool _stockLoading;              // last product search running
    /// <summary>
    /// Static, so every OrderEditor instance shares this flag, and it outlives any one editor being
    /// disposed and re-created. Changing it in one editor changes it for all the others.
    /// </summary>
    static bool _showStock;
    ElementReference _productSearch;
    OrderLineEdit? _newLine;          // which line's timeline-add row is open (one at a time) — nulled on save/cancel

    RelatedChoice? _related;
    bool _fixedPicking;     // the field is in "fix it here" mode
    bool _fixedAsOneLine;   // ...toggled from the reason line — combine everything into one line
    string? _fixedNote;     // the allocated line's note: who was short, what to order, where

    OrderLineEdit? _splitting;

    // hold-state header picker, open on a click of either header stamp
    bool _statePicking;

    // what the last claim action did — so undoing the claim can put it straight back.
    (OrderLineEdit Line, int? HashAfter, int Claimed)? _claimUndo;
    // the Part sale row's own line pick — the row takes its price only from the pick it was made for.
    // The last field is the unit cost the pick carries.
    (OrderLineEdit Line, int? Code, decimal? Cost)? _codeBefore;
    // the line pick in progress — real instances only (a synthetic is never a cost)
    (OrderLineEdit Line, int? ExistingIx, bool)? _costPick;
    // the one waiting on the "does that cost include VAT" confirm
    OrderInstanceOption? _costConfirm;
    // the Part sale's one-off cost, waiting on its tax question
    (OrderLineEdit Line, string Cost)? _partSaleCost;
    static bool _showProfit;   // whether the line cost columns show — kept across editor runs

    // ex-VAT entry — not stored separately.
    bool _exVat;
}
