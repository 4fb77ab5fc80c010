// Stand-in for the back end's gift cards and refund coupons as the sync server hands them to the Store's VoucherClient
// (not in this repo): kept in memory, seeded from the data file's "vouchers".
namespace Qualara.Stubs.SyncServer;

public sealed class Vouchers
{
    private readonly Dictionary<(string Kind, long Number), Voucher> _byNumber = [];
    private readonly Dictionary<Guid, (string Kind, long Number)> _byId = [];
    private readonly Dictionary<Guid, ((string Kind, long Number) Key, decimal Amount)> _withdraws = [];
    private readonly int _ou;
    private long _next;

    public Vouchers(IEnumerable<Voucher> seeds, int ou)
    {
        foreach (var it in seeds) _byNumber[(it.Kind, it.Number)] = it;
        _ou = ou;
        _next = _byNumber.Keys.Select(it => it.Number).DefaultIfEmpty(1000).Max() + 1;
    }

    public Voucher? Find(string kind, long number) => _byNumber.GetValueOrDefault((kind, number));

    public (Voucher? Voucher, string? Error) Withdraw(string kind, long number, Guid withdrawId, decimal amount)
    {
        if (!_byNumber.TryGetValue((kind, number), out var voucher)) return (null, "Findes ikke");
        var error = voucher.IsDiscarded ? "Er kasseret" : !voucher.IsSold ? "Er ikke solgt"
            : voucher.HasWithdraws && !voucher.IsMultipleWithdrawsAllowed ? "Er allerede brugt"
            : amount > voucher.Remaining ? "Beløbet er større end restbeløbet" : null;
        if (error is not null) return (voucher, error);
        _withdraws[withdrawId] = ((kind, number), amount);
        return (_byNumber[(kind, number)] = voucher with { Remaining = voucher.Remaining - amount, HasWithdraws = true }, null);
    }

    public bool DiscardWithdraw(Guid withdrawId)
    {
        if (!_withdraws.Remove(withdrawId, out var withdraw)) return false;
        var voucher = _byNumber[withdraw.Key];
        _byNumber[withdraw.Key] = voucher with
        {
            Remaining = voucher.Remaining + withdraw.Amount, HasWithdraws = _withdraws.Values.Any(it => it.Key == withdraw.Key)
        };
        return true;
    }

    /// <summary>Sells a gift card or issues a refund coupon; a card with a number is one of the store's unsold cards or a new one.</summary>
    public (Voucher Voucher, string? Error) Issue(string kind, Guid id, long? number, decimal amount, bool multipleWithdraws, string description)
    {
        if (number is { } taken && Find(kind, taken) is { IsSold: true } sold) return (sold, "Kortet er allerede solgt");
        var voucher = new Voucher(kind, number ?? _next++, amount, amount, _ou, true, false, multipleWithdraws, false, description);
        _byId[id] = (kind, voucher.Number);
        return (_byNumber[(kind, voucher.Number)] = voucher, null);
    }

    public bool Discard(string kind, Guid id)
    {
        if (!_byId.TryGetValue(id, out var key) || key.Kind != kind) return false;
        _byNumber[key] = _byNumber[key] with { IsDiscarded = true };
        return true;
    }
}
