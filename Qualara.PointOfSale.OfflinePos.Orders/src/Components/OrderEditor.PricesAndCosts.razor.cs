using Qualara.Financial.Web.ServiceClients;
using Qualara.PointOfSale.Kernel.Pricing;
using Qualara.PointOfSale.OfflinePos.Shared;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.Globalization;

namespace Qualara.PointOfSale.OfflinePos.Orders.Components;

public partial class OrderEditor : ComponentBase
{
    [Parameter, EditorRequired] public IReadOnlyList<OrderTypeInfo> Types { get; set; } = [];
    [Parameter, EditorRequired] public IReadOnlyList<LayoutCell> Layout { get; set; } = [];
    [Parameter, EditorRequired] public IReadOnlyList<ActionCodeInfo> ActionCodes { get; set; } = [];
    [Parameter] public IReadOnlyList<ItemStateInfo> ItemStates { get; set; } = [];
    [Parameter] public IReadOnlyList<TaskTypeChoice> TaskTypes { get; set; } = [];

    /// <summary>The currencies a quotation can be given in.</summary>
    [Parameter] public IReadOnlyList<QuoteCurrency> Currencies { get; set; } = [];

    /// <summary>Whether the profit is shown: it is allowed, and it is switched on.</summary>
    private bool ShowProfit => ShowProfitAllowed && _showProfit;

    /// <summary>
    /// The order's profit — the lines' profits added up — or <c>null</c> where no line has one.
    /// </summary>
    private OrderLineProfit? OrderProfit()
        => Order.Lines.Select(it => it.Profit).OfType<OrderLineProfit>()
            .Aggregate<OrderLineProfit, OrderLineProfit?>(null,
                (sum, it) => sum is null ? it : sum + it);

    [Inject] private FieldStyle Fields { get; set; } = default!;
    [Inject] private PriceDisplay Prices { get; set; } = default!;
    [Inject] private Texts T { get; set; } = default!;

    private IReadOnlyList<OrderInstanceOption> _instances = [];
    private IReadOnlyList<CustomerInfo> _customerHits = [];
    private IReadOnlyList<ProductHit> _productHits = [];
    private IReadOnlyList<OrderUser> _userHits = [];
    private IReadOnlyList<OrderPaymentTermChoice> _paymentTerms = [];
    private IReadOnlyList<CustomerInfo> _payerHits = [];
    private IReadOnlyList<OrderStore> _stores = [];
    private IReadOnlyList<OrderReference> _parentHits = [];

    /// <summary>
    /// The key is item and store together, and a null store is its own key.
    /// </summary>
    private readonly Dictionary<(int Item, int? Store), decimal?> _available = [];

    private readonly HashSet<OrderLineEdit> _fixedChosen = [];
    private string _fixedTotal = "";
    private string _fixedText = "";
    private string _fixedQuantity = "";

    private readonly HashSet<OrderLineEdit> _notesOpen = [];
    private string _splitQuantity = "";

    private readonly HashSet<OrderLineEdit> _stateChosen = [];
    private string _stateToSet = "";

    /// <summary>What is typed to search for a stock instance to charge the cost at.</summary>
    private string _costQuery = "";

    /// <summary>The stock instances found for <see cref="_costQuery"/>.</summary>
    private IReadOnlyList<CostInstanceHit> _costHits = [];

    /// <summary>
    /// The name of who is on the order, with the button that changes it: the number in the head
    /// when there is one, the name — which opens the customer where the host can do that — and
    /// the city where there is one.
    /// </summary>
    private RenderFragment ActorLines(
        string actorText, int? actorId, string nameClass, string actionText, string actionClass,
        Action action)
    {
        CustomerLines lines = CustomerLines.From(actorText);
        // The name is a button only when the host handles OnOpenCustomer and the actor has an id;
        // otherwise it is plain text.
        RenderFragment name = OnOpenCustomer.HasDelegate && actorId is int id
            ? builder =>
            {
                builder.OpenElement(0, "button");
                builder.AddAttribute(1, "type", "button");
                builder.AddAttribute(2, "class", "ord-customer-open ord-actor-name " + nameClass);
                builder.AddAttribute(3, "title", T["Åbn kunden"]);
                builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => OnOpenCustomer.InvokeAsync(id)));
                builder.AddContent(5, lines.Name);
                builder.CloseElement();
                builder.AddMarkupContent(6, "\n");
            }
            : builder =>
            {
                builder.OpenElement(0, "span");
                builder.AddAttribute(1, "class", "ord-actor-name " + nameClass);
                builder.AddContent(2, lines.Name);
                builder.CloseElement();
            };

        RenderFragment button = builder =>
        {
            builder.OpenElement(0, "button");
            builder.AddAttribute(1, "type", "button");
            builder.AddAttribute(2, "class", "pos-link " + actionClass);
            // Changing who is on the order is blocked while the order is not editable.
            builder.AddAttribute(3, "disabled", !Order.IsEditable);
            builder.AddAttribute(4, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, action));
            builder.AddContent(5, actionText);
            builder.CloseElement();
        };

        // The two branches use separate sequence numbers (3–9 and 10–14), so the renderer's diff
        // does not mix them up when the number appears or disappears.
        return builder =>
        {
            builder.OpenElement(0, "span");
            builder.AddAttribute(1, "class", "ord-value ord-actor");
            builder.AddAttribute(2, "title", actorText);

            if (lines.Number is not null)
            {
                builder.OpenElement(3, "span");
                builder.AddAttribute(4, "class", "ord-actor-head");
                builder.OpenElement(5, "span");
                builder.AddAttribute(6, "class", "ord-actor-number");
                builder.AddContent(7, lines.Number);
                builder.CloseElement();
                builder.AddContent(8, button);
                builder.CloseElement();
                builder.AddContent(9, name);
            }
            else
            {
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", "ord-actor-head");
                builder.AddContent(12, name);
                builder.AddContent(13, " ");
                builder.AddContent(14, button);
                builder.CloseElement();
            }

            if (lines.City is not null)
            {
                builder.OpenElement(15, "span");
                builder.AddAttribute(16, "class", "ord-actor-city");
                builder.AddContent(17, lines.City);
                builder.CloseElement();
            }
            builder.CloseElement();
        };
    }

    /// <summary>
    /// Undoes a claim that was given by accident: the line is put back where it was if it has
    /// been deleted since, and gets the action code it had before.
    /// </summary>
    private void UndoClaimChange()
    {
        // There is nothing to undo unless SetActionCode recorded a claim snapshot; the snapshot is
        // cleared after one use.
        if (_claimUndo is not (var line, var code, var at))
        {
            return;
        }

        // Math.Min keeps the index in range when lines were removed after the snapshot. For
        // example, with at = 5 and only 3 lines left, the line goes in at index 3, the end.
        if (!Order.Lines.Contains(line))
        {
            // Deleted since: the line is back where it was given its code.
            Order.Lines.Insert(Math.Min(at, Order.Lines.Count), line);
        }

        line.ActionCodeId = code;
        _claimUndo = null;
    }

    /// <summary>
    /// Starts choosing the stock instance whose cost price the line's action code is charged at.
    /// </summary>
    private void StartCostPick(OrderLineEdit line, int? previousCode)
    {
        ActionCodeInfo? code = ActionCodes.FirstOrDefault(it => it.Id == line.ActionCodeId);

        // The third value is true only for part-sale codes. It drives both the
        // out-of-stock confirmation and the manual cost prompt.
        _costPick = (line, previousCode, code?.AccountMode == ActionCodeAccountMode.PartSaleSelectedInstance);
        _costQuery = "";
        _costHits = [];
        _costConfirm = null;
    }

    /// <summary>Searches by pressing Enter — not while typing.</summary>
    private async Task CostSearchKeyAsync(KeyboardEventArgs e)
    {
        if (e.Key == "Enter")
        {
            await SearchCostInstancesAsync();
        }
    }

    /// <summary>Offers the instances that match what was typed.</summary>
    private async Task SearchCostInstancesAsync()
    {
        // An empty or blank query keeps the previous hits and does not call the service.
        if (string.IsNullOrWhiteSpace(_costQuery))
        {
            return;
        }

        try
        {
            _costHits = await Editing!.CostInstancesAsync(_costQuery);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            _costHits = [];
            // Only the first line of the message is shown, so multi-line server errors stay short.
            _problem = exception.Message.Split('\n')[0];
        }
    }

    /// <summary>
    /// Takes the instance that was chosen — or, for a part sale of an instance that is not in
    /// stock, asks for it to be confirmed first.
    /// </summary>
    private void PickCostInstance(OrderInstanceOption instance, bool inStock)
    {
        // A part sale of an instance that is not in stock waits on being confirmed.
        if (_costPick is (_, _, var show) && show && !inStock)
        {
            _costConfirm = instance;
            return;
        }
        ChooseCostInstance(instance);
    }

    /// <summary>Puts the chosen instance on the line and ends the pick.</summary>
    private void ChooseCostInstance(OrderInstanceOption instance)
    {
        if (_costPick is (var line, _, var partSale))
        {
            line.CostInstanceId = instance.Id;
            line.CostInstanceText = instance.Text;

            // For a part sale the cost price is put up to be typed, unless it was already set
            // by hand.
            if (partSale && !line.IsCostPriceManual)
            {
                // Shows the current cost for editing in Danish format. For example, 12.5 becomes
                // "12,5", and a missing cost becomes an empty field.
                _partSaleCost = (line, line.CostPrice?.ToString("0.##", Danish) ?? "");
            }
        }
        _costPick = null;
        _costHits = [];
        _costConfirm = null;
    }

    /// <summary>
    /// Takes the typed cost price as one set by hand, when it is a number of at least zero,
    /// read the Danish way.
    /// </summary>
    private void SetPartSaleCost(OrderLineEdit line)
    {
        // Negative or unreadable input is ignored, and the pending prompt is closed either way.
        if (_partSaleCost is (_, var text)
            && decimal.TryParse(text, NumberStyles.Number, Danish, out decimal cost)
            && cost >= 0)
        {
            line.CostPrice = cost;
            line.IsCostPriceManual = true;
        }
        _partSaleCost = null;
    }

    /// <summary>
    /// Leaves a pending cost pick. When no instance was chosen, the line gets back the action
    /// code it had before.
    /// </summary>
    private void CancelCostPick()
    {
        // A line that already had an instance keeps its new code, and only an unfinished pick is
        // rolled back.
        if (_costPick is (var line, var back, _))
        {
            if (line.CostInstanceId is null)
            {
                line.ActionCodeId = back;
            }
        }
        _costPick = null;
        _costHits = [];
        _costConfirm = null;
    }

    /// <summary>Remembers the code and price the line had before a code is chosen on it.</summary>
    private void KeepCodeBefore(OrderLineEdit line)
    {
        _codeBefore = (line, line.ActionCodeId, line.Price);
    }

    /// <summary>
    /// Chooses an action code for a line and takes the code's price. A code that is charged at
    /// a chosen instance starts the pick of that instance.
    /// </summary>
    private void SetActionCode(OrderLineEdit line, int? codeId)
    {
        // Choosing again on the same line starts from what the line was before, and a cost pick
        // still open on it is left.
        if (_codeBefore is (var start, var code, var price) && start == line)
        {
            line.Price = price;
            line.ActionCodeId = code;
            if (_costPick is (var pick, _, _) && pick == line)
            {
                _costPick = null;
                _costHits = [];
                _costConfirm = null;
            }
        }

        if (HasClaim(line))
        {
            // A claim can be undone, unless the code chosen is a claim too.
            ActionCodeInfo? chosen = ActionCodes.FirstOrDefault(it => it.Id == codeId);
            if (chosen is not { AccountMode: ActionCodeAccountMode.Claim })
            {
                // This must run before ActionCodeId is overwritten below, because it records the
                // code and position to restore.
                _claimUndo = (line, line.ActionCodeId, Order.Lines.IndexOf(line));
            }
        }

        // This is kept for CancelCostPick, which puts it back when the pick ends with no instance
        // chosen.
        int? before = line.ActionCodeId;
        line.ActionCodeId = codeId;

        decimal? offered = ActionCodes.FirstOrDefault(it => it.Id == codeId)?.PriceFor(line);
        if (offered is decimal codePrice)
        {
            // The code's own price, where it has one.
            line.Price = codePrice;
        }

        // This returns early with the instance cleared. CostInstanceId stays null until an
        // instance is chosen, and that null is what CancelCostPick checks before restoring the old
        // code.
        if (ActionCodes.FirstOrDefault(it => it.Id == codeId)?.IsOnChosenInstance ?? false)
        {
            line.CostInstanceId = null;
            line.CostInstanceText = null;
            StartCostPick(line, before);
            return;
        }

        // Any other code is not charged at a chosen instance.
        line.CostInstanceId = null;
        line.CostInstanceText = null;
    }

    /// <summary>
    /// Sets the discount from typed text: a percentage when it ends in <c>%</c>, otherwise an
    /// amount.
    /// </summary>
    private void SetDiscount(OrderLineEdit line, string? text)
    {
        // A fixed price no longer holds once the discount is changed.
        BreakFixedPrice(line);
        SetDiscountKeepingGroup(line, text);
    }

    private void SetDiscountKeepingGroup(OrderLineEdit line, string? text)
    {
        string value = (text ?? "").Trim();

        // Blank text removes the discount instead of being read as zero.
        if (value.Length is 0)
        {
            line.Discount = null;
            return;
        }

        // Text such as "10%" gives 10 as the percentage. Text without a trailing % is left to be
        // read as an amount.
        decimal? percent = value.EndsWith('%')
            ? Decimal(value.TrimEnd('%'))
            : null;

        if (line.Money is not { } money)
        {
            // No price until Sapera has one, so a percentage has nothing to be of; an amount
            // is kept as typed.
            if (percent is not null)
            {
                _problem = T["Rabat i procent kræver linjens pris — skriv rabatten i kroner, eller gem først, så Sapera sætter prisen."];
                return;
            }
            // An unpriced line keeps only a positive amount; zero, a negative value or unreadable
            // text clears the discount.
            line.Discount = Decimal(value) is > 0 and var v ? v : null;
            return;
        }

        // A percentage, or an amount with or without VAT as the screen shows prices.
        if (percent is decimal ratio)
        {
            Apply(line, money.WithDiscountPercent(ratio));
            return;
        }

        if (Decimal(value) is { } kroner)
        {
            // The typed amount is read with or without VAT, to match how the screen currently
            // shows prices.
            Apply(line, _exVat ? money.WithDiscountExVat(kroner) : money.WithDiscount(kroner));
        }
    }

    /// <summary>Sets the line's quantity; a fixed price no longer holds.</summary>
    private void SetQuantity(OrderLineEdit line, decimal? quantity)
    {
        BreakFixedPrice(line);
        SetQuantityKeepingGroup(line, quantity);
    }

    private void SetQuantityKeepingGroup(OrderLineEdit line, decimal? quantity)
    {
        // An unreadable quantity is ignored and the line stays as it was.
        if (quantity is not decimal amount)
        {
            return;
        }

        // A priced line recomputes its money through Apply, so the price and discount follow the
        // quantity.
        if (line.Money is { } money)
        {
            Apply(line, money.WithQuantity(amount));
            return;
        }

        // No Sapera price until the line has one: the quantity stands, and Sapera is given it
        // on save.
        line.Quantity = amount;
    }

    /// <summary>Changes one number of the line's money. Rows Sapera has not priced are left as they are.</summary>
    private void Change(
        OrderLineEdit line,
        decimal? value,
        Func<SalesLine, decimal, SalesLine> edit)
    {
        // A price that was fixed is fixed no longer — a changed amount is priced afresh.
        BreakFixedPrice(line);
        ChangeKeepingGroup(line, value, edit);
    }

    /// <summary><see cref="Change"/> without breaking a fixed price.</summary>
    private static void ChangeKeepingGroup(
        OrderLineEdit line,
        decimal? value,
        Func<SalesLine, decimal, SalesLine> edit)
    {
        // Null means the input could not be read, so nothing changes. Unpriced lines are also left
        // alone.
        if (value is not decimal amount)
        {
            return;
        }

        if (line.Money is { } money)
        {
            Apply(line, edit(money, amount));
        }
    }

    /// <summary>
    /// Take the monetary values of a recomputed line back onto the row — the price only where it
    /// actually changed: assigning the computed figure back over one that was already there
    /// rewrites a number that was right, and a round-trip that should have changed nothing then
    /// says it did.
    /// </summary>
    private static void Apply(OrderLineEdit line, SalesLine money)
    {
        line.Quantity = money.Quantity;

        // Compare with the expected price when no price is set. For example, with Price null,
        // ExpectedPrice 100 and a recomputed price of 100, Price stays null, so nothing is marked
        // as changed.
        if (money.Price != (line.Price ?? line.ExpectedPrice))
        {
            line.Price = money.Price;
        }

        // A zero discount is stored as null, so an empty discount field and a zero discount look
        // the same on the row.
        line.Discount = money.Discount > 0 ? money.Discount : null;
    }

    /// <summary>
    /// Attaches a picture pasted into the note to the order — only once the order is there, for
    /// there is nothing to attach it to before that.
    /// </summary>
    private async Task PastedImageAsync(string fileName, byte[] picture)
    {
        // This does nothing when the host gives no attach handler or the order has no id yet.
        if (AttachImage is null || Order.Id is not { } orderId)
        {
            return;
        }

        try
        {
            await AttachImage(orderId, fileName, picture);
        }
        catch (Exception exception) when (exception is not OutOfMemoryException)
        {
            // The picture is already in the note at this point, so the message only reports that
            // it failed to attach. The note is kept.
            _problem = T.Format("Billedet er i noten, men kom ikke på ordren som vedhæftning: {0}", exception.Message);
        }
    }

    /// <summary>The order's totals, or <c>null</c> while a line has no price yet.</summary>
    private LineTotals? Totals()
    {
        // A single unpriced line makes the totals null, because sums over only part of the lines
        // would be misleading.
        List<SalesLine?> money = Order.Lines.Select(it => it.Money).ToList();
        if (money.Any(it => it is null))
        {
            return null;
        }

        List<SalesLine> lines = money.OfType<SalesLine>().ToList();
        return new LineTotals(
            lines.Sum(it => it.TotalExVat),
            lines.Sum(it => it.Vat),
            lines.Sum(it => it.Total));
    }

    /// <summary>The totals of the lines the customer pays, or <c>null</c> when the customer pays them all.</summary>
    private LineTotals? PaidByCustomer()
    {
        // An empty order also passes All, so it gives null here as well.
        if (Order.Lines.All(IsPaidByCustomer))
        {
            return null;
        }

        List<SalesLine> lines = Order.Lines.Where(IsPaidByCustomer)
            .Select(it => it.Money).OfType<SalesLine>().ToList();
        return new LineTotals(
            lines.Sum(it => it.TotalExVat),
            lines.Sum(it => it.Vat),
            lines.Sum(it => it.Total));
    }

    /// <summary>
    /// A part sale is booked to the chosen instance, not paid by the customer; every other line is.
    /// </summary>
    private bool IsPaidByCustomer(OrderLineEdit line)
        => ActionCodes.FirstOrDefault(it => it.Id == line.ActionCodeId)?.AccountMode
            != ActionCodeAccountMode.PartSaleSelectedInstance;

    /// <summary>
    /// This formats with Danish grouping and two decimals. For example, 1234.5 becomes "1.234,50",
    /// and null stays null.
    /// </summary>
    private static string? Money(decimal? value)
        => value?.ToString("N2", CultureInfo.GetCultureInfo("da-DK"));

    /// <summary>
    /// This shows up to two decimals with the unit after a space. For example, 12.5 becomes "12,5
    /// %".
    /// </summary>
    private static string Percent(decimal value)
        => value.ToString("0.##", CultureInfo.GetCultureInfo("da-DK")) + " %";

    /// <summary>
    /// The text is evaluated as an expression, and a null value is passed on as a null string.
    /// </summary>
    private static decimal? Decimal(object? value) => NumberExpression.Evaluate(value?.ToString());

}
