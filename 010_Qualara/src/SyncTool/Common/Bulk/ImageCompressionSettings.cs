namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// How a full-size product image is compressed: the longer side is capped at <see cref="MaxDimension"/> px
    /// and the image is written with the given JPEG quality.
    /// </summary>
    /// <param name="MaxDimension">The longer side of the compressed image in pixels.</param>
    /// <param name="JpegQuality">The JPEG quality (0–100).</param>
    public sealed record ImageCompressionSettings(
        int MaxDimension,
        int JpegQuality);
}
