namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// One product as it was read from the shop, and every change made to it since.
/// </summary>
public sealed class ProductEditRow
{
    /// <summary>Images added in this window and not yet sent.</summary>
    public List<CreateImage> NewImages { get; } = new();

    public ProductEditRow(
        int productId,
        string identifier,
        IReadOnlyDictionary<string, string> original,
        int? priceTypeId,
        decimal? vatRate,
        bool isVatKnown,
        int imageCount,
        bool isEnabled,
        IReadOnlyList<ProductImageRef>? images = null)
    {
        Images = images ?? Array.Empty<ProductImageRef>();
        ProductId = productId;
        Identifier = identifier;

        // Two separate copies, so edits to Values never change Original and IsChanged can compare
        // the two.
        Original = new Dictionary<string, string>(original);
        Values = new Dictionary<string, string>(original);

        PriceTypeId = priceTypeId;
        VatRate = vatRate;
        IsVatKnown = isVatKnown;
        ImageCount = imageCount;
        IsEnabled = isEnabled;
    }

    public int ProductId { get; }
    public string Identifier { get; }

    /// <summary>The sheet as it was when these rows were read.</summary>
    public Dictionary<string, string> Original { get; private set; }

    /// <summary>The sheet as it stands. Starts as a copy of <see cref="Original"/>.</summary>
    public Dictionary<string, string> Values { get; }

    public int? PriceTypeId { get; }
    public decimal? VatRate { get; }
    public bool IsVatKnown { get; }

    /// <summary>How many images the product has, counting uploads that have been sent.</summary>
    public int ImageCount { get; private set; }

    /// <summary>The product's images as the shop has them.</summary>
    public IReadOnlyList<ProductImageRef> Images { get; private set; }

    /// <summary>The images of the product now, in shop order. Staged uploads are not here yet; those are in <see cref="NewImages"/>.</summary>
    public IReadOnlyList<int> ImageIds => Images.Select(it => it.MediaItemId).ToList();

    /// <summary>
    /// The existing image the user asked to be main, when that is not the one that already is. Null when the main image did not change,
    /// or when an upload is to be main instead.
    /// </summary>
    public int? NewPrimaryImageId { get; private set; }

    /// <summary>The upload the user asked to be main, when it is one. Cleared again when later work moves "main" back to an existing image.</summary>
    public CreateImage? NewPrimaryUpload { get; private set; }

    /// <summary>True when <paramref name="image"/> is the main image, as asked for or, when nothing was asked, as the shop has it.</summary>
    public bool IsPrimary(ProductImageRef image)
    {
        // An upload asked to be main outranks every existing image, so none of them counts as
        // main.
        if (NewPrimaryUpload != null)
        {
            return false;
        }

        // A request for an existing image wins over the shop's own flag; with neither, no existing
        // image is main.
        var primary = NewPrimaryImageId ?? Images.FirstOrDefault(it => it.IsPrimary)?.Id;
        return primary == image.Id;
    }

    /// <summary>True when the upload <paramref name="image"/> was asked to be main, or is the first upload of a product that has no image and no request.</summary>
    public bool IsPrimary(CreateImage image)
    {
        if (NewPrimaryUpload == image)
        {
            return true;
        }

        // The first upload is main by default only when nothing was asked and the product has no
        // images at all.
        if (NewPrimaryUpload != null || NewPrimaryImageId != null || Images.Count > 0)
        {
            return false;
        }

        return NewImages.FirstOrDefault() == image;
    }

    /// <summary>
    /// Asks for <paramref name="image"/> to be the main image. Asking for the one that already is main clears the request.
    /// </summary>
    public void MakePrimary(ProductImageRef image)
    {
        NewPrimaryUpload = null;
        // Asking for the image that is already main stores no request, so IsPrimaryChanged stays
        // false and nothing is sent for it.
        NewPrimaryImageId = Images.FirstOrDefault(it => it.IsPrimary)?.Id == image.Id ? null : image.Id;
    }

    /// <summary>
    /// Asks for the upload <paramref name="image"/> to be the main image. An upload that is not staged clears the request.
    /// </summary>
    public void MakePrimary(CreateImage image)
    {
        NewPrimaryImageId = null;
        // An upload that was never staged or was already taken back cannot become main; the
        // request is cleared instead.
        NewPrimaryUpload = NewImages.Contains(image) ? image : null;
    }

    /// <summary>
    /// Takes back an upload that has not been sent yet, and the request for it to be main.
    /// </summary>
    public void RemoveNewImage(CreateImage image)
    {
        NewImages.Remove(image);
        if (NewPrimaryUpload == image)
        {
            NewPrimaryUpload = null;
        }
    }

    /// <summary>
    /// True when a different main image has been asked for.
    /// </summary>
    private bool IsPrimaryChanged => NewPrimaryUpload != null || NewPrimaryImageId != null;

    /// <summary>
    /// False once the product has been switched off.
    /// </summary>
    public bool IsEnabled { get; private set; }

    /// <summary>On for a row the user has asked to be switched off.</summary>
    public bool Disable { get; set; }

    /// <summary>On for a row the user has asked to be removed.</summary>
    public bool Delete { get; set; }

    /// <summary>What happened the last time it was sent.</summary>
    public string? Result { get; set; }

    /// <summary>True when the last send was not saved.</summary>
    public bool Failed { get; set; }

    /// <summary>
    /// True when the product is no longer there to change.
    /// </summary>
    public bool IsGone { get; set; }

    public string Value(string key) => Values.GetValueOrDefault(key);

    /// <summary>
    /// Values are trimmed and null counts as empty, so " 12 " against "12", or a missing key
    /// against "", is no change.
    /// </summary>
    public bool IsChanged(string key) =>
        !string.Equals(Normalize(Values.GetValueOrDefault(key)), Normalize(Original.GetValueOrDefault(key)), StringComparison.Ordinal);

    /// <summary>True when saving this row has something to send.</summary>
    public bool Changes =>
        !IsGone && (Values.Keys.Any(IsChanged) || NewImages.Count > 0 || IsPrimaryChanged || Disable || Delete);

    /// <summary>Puts the row back the way it was read, dropping staged uploads and requests.</summary>
    public void Undo()
    {
        // Values is emptied first, so a key that was not in the read is dropped and no longer reads
        // as changed.
        Values.Clear();
        foreach (var key in Original.Keys)
        {
            Values[key] = Original[key];
        }

        NewImages.Clear();
        NewPrimaryImageId = null;
        NewPrimaryUpload = null;
        Disable = false;
        Delete = false;
    }

    /// <summary>
    /// Called once a send has been read back: <paramref name="now"/> becomes what the row was read as, and the staged work
    /// that went with the send is cleared.
    /// </summary>
    public void Commit(IReadOnlyDictionary<string, string> now)
    {
        // The new read becomes the baseline first, so IsChanged afterwards compares against what
        // the shop now has.
        Original = new Dictionary<string, string>(now);
        foreach (var (key, value) in now)
        {
            Values[key] = value;
        }

        // Sent uploads now exist in the shop, so they are counted before NewImages is cleared
        // below.
        ImageCount += NewImages.Count;
        if (NewPrimaryImageId is int primaryId)
        {
            // The flags are moved locally to match the request, so IsPrimary gives the same answer
            // without a fresh read.
            Images = Images.Select(it => it with { IsPrimary = it.Id == primaryId }).ToList();
        }
        else if (NewPrimaryUpload != null)
        {
            // An upload took over as main, but it is not in Images, so every existing image just
            // loses the flag.
            Images = Images.Select(it => it with { IsPrimary = false }).ToList();
        }

        NewImages.Clear();
        NewPrimaryImageId = null;
        NewPrimaryUpload = null;
        // Delete is left on after a send; only Disable is turned into state and then cleared.
        if (Disable)
        {
            IsEnabled = false;
        }

        Disable = false;
    }

    private static string Normalize(string? value) => (value ?? string.Empty).Trim();
}

/// <summary>An image of the product in the shop, and whether it is the main one.</summary>
public sealed record ProductImageRef(int Id, int MediaItemId, bool IsPrimary);
