using Qualara.Media.Web.ServiceClients;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>
/// Shrinks the still pictures already in Media: a 4000 px, 6 MB camera photo becomes a couple
/// of hundred KB, which is what the storefront actually downloads every time it is viewed.
/// </summary>
/// <remarks>
/// <para>
/// Done in place rather than by uploading a second picture: a product's picture can be in
/// several sets, and a re-upload would duplicate the file and leave every set pointing at the
/// heavy original. Replacing the file keeps every reference, position and main-picture flag.
/// </para>
/// <para>
/// Videos, animated GIFs and vector files are left alone (compression blurs a vector logo and
/// gains nothing on a clip), and a picture only gets replaced when the result is genuinely
/// smaller - re-encoding an already compressed image can come out bigger.
/// </para>
/// </remarks>
public sealed class ProductImageCompressChange : ProductBulkChange
{
    /// <summary>
    /// Matching ignores case. GIF and SVG are absent, so animated and vector files never reach the
    /// compressor.
    /// </summary>
    private static readonly HashSet<string> CompressibleTypes = new(StringComparer.OrdinalIgnoreCase) { "image/jpeg", "image/jpg", "image/pjpeg", "image/png", "image/bmp", "image/webp" };

    /// <summary>What the last <see cref="Plan"/> measured - the dialog reports the totals.</summary>
    public ImageCompressionTotals LastTotals { get; private set; }

    public int MaxDimension { get; set; } = 2000;

    public int JpegQuality { get; set; } = 82;

    /// <summary>Below this saving a replacement is not worth a new download for every storefront visitor.</summary>
    public int MinSavingPercent { get; set; } = 20;

    /// <summary>Pictures already smaller than this are skipped - there is nothing to gain.</summary>
    public int MinSizeKb { get; set; } = 300;

    public override string Describe(ProductBulkCatalog catalog, Func<string, string> text)
    {
        return string.Format(text("BulkChangeCompressImagesFormat"), MaxDimension, JpegQuality, MinSizeKb, MinSavingPercent);
    }

    public override string Validate(ProductBulkCatalog catalog, Func<string, string> text)
    {
        // Out-of-range settings are rejected as a whole; MinSizeKb has no upper bound.
        if (MaxDimension < 200 || MaxDimension > 10000
            || JpegQuality < 30 || JpegQuality > 100
            || MinSavingPercent < 0 || MinSavingPercent > 95
            || MinSizeKb < 0)
        {
            return text("BulkCompressImagesInvalid");
        }

        return null;
    }

    protected override string ApplyOne(ProductBulkClient client, ProductBulkCatalog catalog, ProductRow product)
    {
        return "Replacing a media item's file is not supported by Sapera yet (MBS-17792).";
    }

    protected override List<Qualara.Core.Contract.Api.Commands.IModelUpdateContract<Qualara.Inventory.Web.ServiceClients.ProductUpdateModel>> Updates(ProductRow product, ProductBulkCatalog catalog)
    {
        throw new NotSupportedException("Images are compressed with their own calls (ApplyOne).");
    }

    public override IReadOnlyList<BulkPlanItem> Plan(ProductBulkClient client, ProductBulkCatalog catalog, IReadOnlyList<ProductRow> products, Func<string, string> text, CancellationToken cancellationToken)
    {
        var settings = new ImageCompressionSettings(MaxDimension, JpegQuality);
        // Maps each product id to the media ids in its picture sets; one media id can be listed
        // under many products.
        Dictionary<int, IReadOnlyList<int>> images = client.ProductImageMediaIds(products.Select(it => it.Id).ToList(), cancellationToken);

        // One probe per distinct still - common media appears in many sets - downloading each
        // in parallel and keeping only the byte counts: the original is easily a few MB and
        // there are thousands of them, so nothing is held past its own probe.
        List<int> candidates = client.MediaItems(images.Values.SelectMany(it => it).Distinct().ToList(), cancellationToken).Values
                                     .Where(it => it.MediaSourceKind == MediaSourceKind.FileSystem && CompressibleTypes.Contains(it.MimeType ?? string.Empty))
                                     .Where(it => it.Size is not { } size || size >= (long)MinSizeKb * 1024)
                                     .Select(it => it.Id)
                                     .ToList();
        var results = new System.Collections.Concurrent.ConcurrentDictionary<int, (long Before, long After)?>();
        // Four downloads at a time; cancellation stops new items from starting, and
        // Parallel.ForEach then throws OperationCanceledException.
        Parallel.ForEach(candidates, new ParallelOptions { MaxDegreeOfParallelism = 4, CancellationToken = cancellationToken }, id =>
        {
            try
            {
                byte[] original = client.DownloadMediaItem(id);
                CompressedImage smaller = ImageCompressor.Compress(original, settings);
                // After is capped at Before, so a re-encode that grows counts as no saving rather
                // than a negative one. A null from Compress counts as no saving, not as a failure.
                results[id] = (original.Length, Math.Min(original.Length, smaller?.Bytes.Length ?? original.Length));
            }
            catch (Exception)
            {
                // Only thrown exceptions count as failures; they appear in the Failed total and in
                // each product's failed count.
                results[id] = null; // unreadable bytes (animated GIF, SVG...) - left alone, not retried per product
            }
        });

        // Integer cross-multiplication avoids division; e.g. 1,000,000 down to 750,000 is 25% and
        // passes a 20% minimum. Before > 0 keeps empty files out.
        var worth = results.Where(it => it.Value is { } result && result.Before > 0 && (result.Before - result.After) * 100 >= result.Before * MinSavingPercent)
                           .ToDictionary(it => it.Key, it => it.Value.Value);
        // Totals cover each distinct media item once, while per-product figures below count a
        // shared picture in every product that uses it.
        LastTotals = new ImageCompressionTotals(worth.Count, worth.Values.Sum(it => it.Before), worth.Values.Sum(it => it.After), results.Count(it => it.Value is null));

        return products.Select(product =>
        {
            // A product with no listed images yields an empty set and is reported as unchanged.
            List<int> set = (images.GetValueOrDefault(product.Id) ?? System.Array.Empty<int>()).Where(worth.ContainsKey).ToList();
            if (set.Count == 0)
            {
                // Failures are counted only where nothing in the set was worth replacing; products
                // with savings report no failure note.
                int failed = images.GetValueOrDefault(product.Id)?.Count(it => results.TryGetValue(it, out var result) && result is null) ?? 0;
                return new BulkPlanItem(product, false, string.Format(text("BulkCompressImagesCountFormat"), images.GetValueOrDefault(product.Id)?.Count ?? 0), string.Empty, failed > 0 ? string.Format(text("BulkCompressImagesFailedFormat"), failed) : null);
            }

            long before = set.Sum(it => worth[it].Before);
            long after = set.Sum(it => worth[it].After);
            return new BulkPlanItem(product, true,
                string.Format(text("BulkCompressImagesBeforeFormat"), set.Count, ImageCompressor.SizeText(before)),
                string.Format(text("BulkCompressImagesAfterFormat"), ImageCompressor.SizeText(after), (before - after) * 100 / before),
                null);
        }).ToList();
    }
}
