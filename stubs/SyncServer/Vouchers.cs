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

    /// <summary>Takes back a withdraw; the voucher it gave back to, else null.</summary>
    public Voucher? DiscardWithdraw(Guid withdrawId)
    {
        if (!_withdraws.Remove(withdrawId, out var withdraw)) return null;
        var voucher = _byNumber[withdraw.Key];
        return _byNumber[withdraw.Key] = voucher with
        {
            Remaining = voucher.Remaining + withdraw.Amount, HasWithdraws = _withdraws.Values.Any(it => it.Key == withdraw.Key)
        };
    }

    /// <summary>Takes what the Qualara server keeps of a voucher of this store: its remaining amount, whether it is
    /// discarded (blocked), sold and used.</summary>
    public void Mirror(string kind, long number, decimal remaining, bool discarded, bool sold, bool used)
    {
        if (_byNumber.TryGetValue((kind, number), out var voucher))
            _byNumber[(kind, number)] = voucher with { Remaining = remaining, IsDiscarded = discarded, IsSold = sold, HasWithdraws = used };
    }

    /// <summary>Sells a gift card or issues a refund coupon; a card with a number is one of the store's unsold cards or a new one.</summary>
    public (Voucher Voucher, string? Error) Issue(string kind, Guid id, long? number, decimal amount, bool multipleWithdraws, string description)
    {
        if (number is { } taken && Find(kind, taken) is { IsSold: true } sold) return (sold, "Kortet er allerede solgt");
        var voucher = new Voucher(kind, number ?? _next++, amount, amount, _ou, true, false, multipleWithdraws, false, description);
        _byId[id] = (kind, voucher.Number);
        return (_byNumber[(kind, voucher.Number)] = voucher, null);
    }

    /// <summary>Discards a voucher sold or issued here; the voucher, else null.</summary>
    public Voucher? Discard(string kind, Guid id)
    {
        if (!_byId.TryGetValue(id, out var key) || key.Kind != kind) return null;
        return _byNumber[key] = _byNumber[key] with { IsDiscarded = true };
    }
}
