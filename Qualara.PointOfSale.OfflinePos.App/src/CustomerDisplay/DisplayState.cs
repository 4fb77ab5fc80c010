/*
 * Immutable value records carrying what a customer display shows: mode, store name, idle URL, sale
 * lines and money totals, plus optional points and self-service data.
 */
namespace Qualara.PointOfSale.OfflinePos.App.CustomerDisplay;

public sealed record DisplayState(
    string Mode, string StoreName, string IdleUrl, IReadOnlyList<DisplayLine> Lines, decimal Total, decimal Discount,
    decimal Paid, decimal Change)
{
    /// <summary>
    /// Not part of the positional constructor, so it stays null unless set in an object initializer
    /// or a with-expression.
    /// </summary>
    public DisplayPoints? Points { get; init; }

    public Qualara.PointOfSale.OfflinePos.App.SelfService.SelfServiceView? SelfService { get; init; }
}

public sealed record DisplayPoints(int Balance, int Earned);

public sealed record DisplayLine(string Name, decimal Quantity, decimal Amount, string Note, bool IsReturn);
