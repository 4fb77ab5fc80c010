namespace Qualara.PointOfSale.OfflinePos.Store;

/// <summary>
/// Which content area the operator has chosen (the web's
/// FieldsAsPaperService): <c>true</c> = the Fields paper (quote/conclude),
/// <c>false</c> = the cart/action work area. Persisted in the shared
/// lookup cache, read at shell load.
/// </summary>
public sealed class FieldStyle
{
    private readonly LocalCache _cache;
    private const string Key = "fields_as_paper";

    public FieldStyle(LocalCache cache) => _cache = cache;

    /// Persisted (default true — Fields owns the content area until the
    /// operator switches to the cart).
    public bool AsPaper
    {
        // Anything other than the exact string "false", including no stored value, reads as true.
        get => _cache.GetSetting(Key) != "false";
        set => _cache.SetSetting(Key, value ? "true" : "false");
    }
}

/// <summary>
/// Fields compactness (the web's FieldsPanelComponent "multiple fields per
/// row" toggle): off = the current two-column grid; on = up to four
/// columns, packing more fields per row. Persisted in the shared lookup
/// cache, read at page build.
/// </summary>
public sealed class FieldDensity
{
    private readonly LocalCache _cache;
    private readonly bool _compactByDefault;
    private const string Key = "fields_compact";

    public FieldDensity(LocalCache cache, bool compactByDefault)
    {
        _cache = cache;
        _compactByDefault = compactByDefault;
    }

    public bool Compact
    {
        // A stored value decides on its own, and only "true" counts as compact; the constructor
        // default applies only when nothing has been stored yet.
        get => _cache.GetSetting(Key) is { } stored ? stored == "true" : _compactByDefault;
        set => _cache.SetSetting(Key, value ? "true" : "false");
    }
}
