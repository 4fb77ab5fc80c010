/*
 * Renders an overlay dialog that lists each supplement group and its options with minus and plus
 * buttons, and reports the chosen supplements to the parent component. Each option's count starts
 * at its default, clamped to the option's Min to Max range. Each click moves the count by one and
 * keeps it inside that range. The count is kept in a dictionary keyed by option Id. The running
 * extra price charges only the units above each default. Cancel raises OnCancel, and confirming
 * raises OnDone with the resulting lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Qualara.PointOfSale.OfflinePos.App.Sales;
using Qualara.PointOfSale.OfflinePos.Shared.Components;
using Qualara.PointOfSale.OfflinePos.Store;
using Qualara.PointOfSale.OfflinePos.Store.Localization;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Lets the waiter add supplements to a product. Each option's quantity can be changed
/// within the limits the back office configured for it (pre-selected with the default quantity).
/// </summary>
public class SupplementDialog : ComponentBase
{
    [Inject] private UiErrors Errors { get; set; } = null!;
    [Inject] private Texts T { get; set; } = null!;

    /// <summary>The product the supplements are for.</summary>
    [Parameter, EditorRequired] public CatalogProduct Product { get; set; } = null!;

    /// <summary>The groups of supplements to choose from.</summary>
    [Parameter, EditorRequired] public IReadOnlyList<SupplementChoice> Choices { get; set; } = [];

    /// <summary>Called with the supplements the waiter chose.</summary>
    [Parameter, EditorRequired] public EventCallback<IReadOnlyList<LineSupplement>> OnDone { get; set; }

    /// <summary>
    /// Raised by the cancel button with no value; the dialog itself keeps no record of the cancel.
    /// </summary>
    [Parameter, EditorRequired] public EventCallback OnCancel { get; set; }

    /// <summary>How many each option has been set to (or its default, until changed).</summary>
    private readonly Dictionary<int, int> _quantities = [];

    /// <summary>What the supplements add to the price.</summary>
    private decimal Extra =>
        Choices.SelectMany(it => it.Options)
            .Sum(it => Math.Max(0, Quantity(it.Option) - it.Option.Default) * it.Price);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed per source position and repeat on every loop pass, so the
        // renderer's diffing can match elements between renders.
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "pos-overlay");
        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "pos-dialog pos-supplement-dialog");

        builder.OpenElement(4, "h2");
        builder.AddContent(5, Product.Name);
        builder.CloseElement();

        foreach (var (set, options) in Choices)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "pos-card-section");
            builder.OpenElement(8, "h4");
            builder.AddContent(9, set.Name);
            builder.CloseElement();

            foreach (var (option, price) in options)
            {
                // Read once per option, so both buttons and the displayed number see the same
                // value within one render.
                var quantity = Quantity(option);

                builder.OpenElement(10, "div");
                builder.AddAttribute(11, "class", "pos-supplement");

                builder.OpenElement(12, "span");
                builder.AddAttribute(13, "class", "pos-supplement-name");
                builder.AddContent(14, option.Name);
                builder.CloseElement();
                builder.AddMarkupContent(15, "\n\t\t\t\t\t\t");

                builder.OpenElement(16, "span");
                builder.AddAttribute(17, "class", "pos-muted");
                // Free options show an empty price label instead of +0.00.
                builder.AddContent(18, price > 0 ? $"+{price:N2}" : "");
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n\t\t\t\t\t\t");

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "pos-qty");

                builder.OpenElement(22, "button");
                // Disabled at the bounds as well as clamped in Change, so a click can never push
                // the count outside Min to Max.
                builder.AddAttribute(23, "disabled", quantity <= option.Min);
                builder.AddAttribute(24, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => Change(option, -1)));
                builder.AddMarkupContent(25, "−");
                builder.CloseElement();
                builder.AddMarkupContent(26, "\n\t\t\t\t\t\t\t");

                builder.OpenElement(27, "strong");
                builder.AddContent(28, quantity);
                builder.CloseElement();
                builder.AddMarkupContent(29, "\n\t\t\t\t\t\t\t");

                builder.OpenElement(30, "button");
                builder.AddAttribute(31, "disabled", quantity >= option.Max);
                builder.AddAttribute(32, "onclick",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => Change(option, 1)));
                builder.AddContent(33, "+");
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.OpenElement(34, "p");
        builder.AddAttribute(35, "class", "pos-hint");
        // With no charged units, the dialog shows a fixed "no extra price" text instead of +0.00.
        builder.AddContent(36, Extra > 0
            ? T.Format("Tilvalg: +{0:N2} kr.", Extra)
            : T["Tilvalg: ingen ekstra pris"]);
        builder.CloseElement();
        builder.AddMarkupContent(37, "\n\t\t");

        builder.OpenElement(38, "div");
        builder.AddAttribute(39, "class", "pos-actions");

        builder.OpenElement(40, "button");
        builder.AddAttribute(41, "class", "pos-secondary");
        builder.AddAttribute(42, "data-hotkey", "Escape");
        builder.AddAttribute(43, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnCancel));
        builder.AddContent(44, T["Annullér"]);
        builder.CloseElement();
        builder.AddMarkupContent(45, "\n\t\t\t");

        builder.OpenElement(46, "button");
        builder.AddAttribute(47, "class", "pos-primary");
        builder.AddAttribute(48, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Done));
        builder.AddContent(49, T["Læg på salget"]);
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Falls back to the default clamped into range. Example: Default 3 with Min 0 and Max 2
    /// displays 2.
    /// </summary>
    private int Quantity(SupplementOption option) =>
        _quantities.TryGetValue(option.Id, out var quantity)
            ? quantity
            : Math.Clamp(option.Default, option.Min, option.Max);

    /// <summary>
    /// Stores the clamped result, so at Max a further +1 leaves the stored value unchanged.
    /// </summary>
    private void Change(SupplementOption option, int by) =>
        _quantities[option.Id] = Math.Clamp(Quantity(option) + by, option.Min, option.Max);

    /// <summary>
    /// Builds one line for every option of every group through SaleSession.ToLine. It drops only
    /// lines where both the quantity and the default quantity are zero. A default option the waiter
    /// reduced to zero is therefore still passed on.
    /// </summary>
    private Task Done() => OnDone.InvokeAsync(
        Choices
            .SelectMany(set => set.Options.Select(it =>
                SaleSession.ToLine(set.Set, it.Option, it.Price, Quantity(it.Option))))
            .Where(it => it.Quantity > 0 || it.DefaultQuantity > 0)
            .ToList());
}
