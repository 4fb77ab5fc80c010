using Qualara.PointOfSale.OfflinePos.App.Online;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>
/// Where a drawer is (a page, a row's label, a child-table tab, and for <see cref="PosPage.Orders"/> the
/// kind of order and the order opened from the list) and where it can go back to.
/// </summary>
public sealed record BackPlace(PosPage Page, string Label, int? Id = null, string? Tab = null, DocumentKind? Kind = null, object? Item = null);

/// <summary>
/// Where the drawer's "previous" step goes - its own short stack, tab-scoped: each workspace tab
/// remembers where its drawer last was and what stepping back would lead to, and switching tabs
/// switches both rather than leaving an entry from one tab reachable from another. Forgotten
/// together with the tab.
/// </summary>
public sealed class BackTrail
{
    /// <summary>One workspace tab's part of the trail - where its drawer last was, and what going
    /// back would lead to from there.</summary>
    private sealed class TabTrail
    {
        public BackPlace? Current { get; set; }
        public List<BackPlace> Places { get; } = new();
    }

    private readonly Dictionary<int, TabTrail> _tabs = new();
    /// <summary>
    /// Until Use is called, reports go to this trail, which belongs to no tab and is never stored.
    /// </summary>
    private TabTrail _shown = new();

    /// <summary>Where the drawer showing now last was - null before anything has been reported for
    /// this tab.</summary>
    public BackPlace? Current => _shown.Current;

    /// <summary>Where going back would lead from there - null when stepping back is not possible.</summary>
    public BackPlace? Back => _shown.Places.Count > 0 ? _shown.Places[^1] : null;

    /// <summary>The trail just changed - <c>Previous Current</c>, <c>New Current</c> - covering both
    /// the first report after the drawer opened (Previous null) and after stepping back.</summary>
    public event Action<BackPlace?, BackPlace>? Reported;

    /// <summary>Switch to <paramref name="tabId"/>'s trail, starting a fresh one if it has none.</summary>
    public void Use(int tabId)
    {
        if (!_tabs.TryGetValue(tabId, out TabTrail? trail))
        {
            _tabs[tabId] = trail = new TabTrail();
        }
        // Later calls without a tab id act on this trail only.
        _shown = trail;
    }

    /// <summary>The tab was closed - drop its trail, like its drawer.</summary>
    public void Forget(int tabId)
    {
        // Forgetting the tab that is showing leaves _shown pointing at its trail until the next
        // Use.
        _tabs.Remove(tabId);
    }

    /// <summary>Point <paramref name="tabId"/>'s trail at where its drawer was kept - the tab whose
    /// drawer did the keeping (its navigation blocked) is not guaranteed to be the one showing when
    /// the keeping happens.</summary>
    public void Restore(int tabId, BackPlace place)
    {
        // An unknown or forgotten tab is ignored, so a restore cannot bring a closed tab's trail
        // back.
        if (_tabs.TryGetValue(tabId, out TabTrail? trail))
        {
            trail.Current = place;
        }
    }

    /// <summary><paramref name="tabId"/>'s last-known place, or null when it has reported nothing yet.</summary>
    public BackPlace? CurrentOf(int tabId) => _tabs.TryGetValue(tabId, out TabTrail? trail) ? trail.Current : null;

    /// <summary>The drawer's showing place changed to <paramref name="place"/>.</summary>
    public void Here(BackPlace place)
    {
        BackPlace? previous = _shown.Current;
        _shown.Current = place;
        this.Reported?.Invoke(previous, place);
    }

    /// <summary>A navigation happened while the drawer still shows <paramref name="from"/> - the old
    /// page is about to be replaced. Keep it to step back to, unless the drawer has already settled
    /// on another page.</summary>
    public void Leave(PosPage from)
    {
        BackPlace? place = _shown.Current;
        // A page is kept only while the drawer still shows the page being left; either way Current
        // is cleared, so the next Here reports a null previous.
        if (place is not null && place.Page == from)
        {
            // The stack holds at most ten places; the eleventh leave drops the oldest, so stepping
            // back ten times is the deepest it goes.
            if (_shown.Places.Count == 10)
            {
                _shown.Places.RemoveAt(0);
            }

            _shown.Places.Add(place);
        }

        // Clearing here makes a second Leave with no Here in between stack nothing.
        _shown.Current = null;
    }

    /// <summary>Take the previous place off the back stack - null when there is none. Dropping the
    /// showed place here keeps the drawer that follows from stepping back again on its own echo.</summary>
    public BackPlace? Pop()
    {
        if (_shown.Places.Count == 0)
        {
            return null;
        }

        BackPlace back = _shown.Places[^1];
        _shown.Places.RemoveAt(_shown.Places.Count - 1);
        // Current is cleared along with the popped place, so the report that follows comes with a
        // null previous and does not stack the place being left.
        _shown.Current = null;
        return back;
    }

    /// <summary>A blocked step was abandoned before anything was reported - drop the place the drawer
    /// left, so the next navigation does not stack on top of it.</summary>
    public void Moved()
    {
        _shown.Current = null;
    }

    public void Clear()
    {
        // Only the back stack is emptied; Current and the other tabs' trails stay.
        _shown.Places.Clear();
    }
}
