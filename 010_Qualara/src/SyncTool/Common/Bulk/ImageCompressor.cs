using System.Globalization;
using System.Linq;
using SkiaSharp;

namespace Qualara.SyncTool.Common.Bulk;

/// <summary>The compressed form of an image, and how it should be served from now on.</summary>
/// <remarks>PNGs that still carry transparency stay PNG: a JPEG cannot hold alpha at all.</remarks>
public sealed record CompressedImage(byte[] Bytes, string MimeType, string Extension);

/// <summary>
/// Re-encodes a still product picture, designed for the bandwidth bill: a 4000 px, 6 MB camera
/// photo becomes a couple of hundred KB downloaded instead of 6 MB.
/// </summary>
/// <remarks>
/// SkiaSharp decodes and re-encodes the images and carries its own native binaries.
/// </remarks>
public static class ImageCompressor
{
    /// <summary>Null when the bytes are not an image this can open - the caller just skips it.</summary>
    public static CompressedImage Compress(byte[] original, ImageCompressionSettings settings)
    {
        // The codec trusts the stream, so it gets its own copy rather than the caller's buffer.
        using SKData data = SKData.CreateCopy(original);
        using SKCodec codec = SKCodec.Create(data);
        // SKCodec.Create returns null for bytes no installed codec recognises; null here is the
        // "skip it" answer, not an error.
        if (codec is null)
        {
            return null;
        }

        using SKBitmap source = SKBitmap.Decode(codec);
        if (source is null)
        {
            return null;
        }

        using SKBitmap upright = Upright(source, codec.EncodedOrigin);
        // Orientation is fixed before measuring, so MaxDimension applies to the upright width and
        // height.
        SKBitmap basis = upright ?? source;
        // Scale is capped at 1 so small pictures are never enlarged; e.g. 4000x3000 with
        // MaxDimension 2000 gives 0.5, so 2000x1500.
        double scale = Math.Min(1, (double)settings.MaxDimension / Math.Max(basis.Width, basis.Height));
        using SKBitmap resized = scale < 1
            ? basis.Resize(new SKImageInfo(Math.Max(1, (int)Math.Round(basis.Width * scale)),
                                           Math.Max(1, (int)Math.Round(basis.Height * scale)),
                                           basis.ColorType, basis.AlphaType),
                           SKFilterQuality.High)
            : null;

        SKBitmap bitmap = resized ?? basis;
        // Transparency is judged on the final bitmap, since this picks PNG or JPEG and the MIME
        // type and extension must match.
        bool keepsAlpha = HasTransparency(bitmap);
        using SKImage image = SKImage.FromBitmap(bitmap);
        using SKData encoded = keepsAlpha
            ? image.Encode(SKEncodedImageFormat.Png, 100) // lossless, alpha intact
            : image.Encode(SKEncodedImageFormat.Jpeg, settings.JpegQuality);
        return encoded is null ? null
            : new CompressedImage(encoded.ToArray(),
                                  keepsAlpha ? "image/png" : "image/jpeg",
                                  keepsAlpha ? ".png" : ".jpg");
    }

    /// <summary>The kilobytes this product's image set takes, counted in 1024s like the payload itself.</summary>
    public static string SizeText(long bytes)
    {
        // Below 1 MB the value is rounded up, so any non-zero size shows at least "1 KB"; e.g.
        // 1500 bytes shows as 2 KB.
        return bytes < 1024L * 1024
            ? string.Format(CultureInfo.CurrentCulture, "{0:0} KB", Math.Ceiling(bytes / 1024.0))
            : string.Format(CultureInfo.CurrentCulture, "{0:0.0} MB", bytes / 1048576.0);
    }

    private static bool HasTransparency(SKBitmap bitmap)
    {
        // A bitmap marked Opaque cannot hold alpha, so the per-pixel scan is skipped; otherwise
        // one pixel below 255 is enough to keep PNG.
        return bitmap.AlphaType != SKAlphaType.Opaque
            && bitmap.Pixels.Any(it => it.Alpha < 255);
    }

    /// <summary>
    /// Phone photos arrive sideways with the real orientation only in the EXIF. SkiaSharp does
    /// not honour that tag on its own, so without this every compressed photo lands wrongly
    /// standing up. Null when the picture is already the right way up.
    /// </summary>
    private static SKBitmap Upright(SKBitmap bitmap, SKEncodedOrigin origin)
    {
        if (origin == SKEncodedOrigin.TopLeft)
        {
            return null;
        }

        // Width of the bitmap as stored, before any axis swap; the translations below take it
        // where the stored width is meant.
        int stored = bitmap.Width;
        int width = bitmap.Width;
        int height = bitmap.Height;
        bool swapsAxes = origin is SKEncodedOrigin.RightTop or SKEncodedOrigin.RightBottom
                                or SKEncodedOrigin.LeftBottom or SKEncodedOrigin.LeftTop;
        // For the four rotated origins the target takes the stored height as its width and the
        // stored width as its height.
        var fixedUp = new SKBitmap(swapsAxes ? height : width, swapsAxes ? width : height,
                                   bitmap.ColorType, bitmap.AlphaType);
        using var canvas = new SKCanvas(fixedUp);
        // Each case maps the stored bitmap drawn at 0,0 onto the upright canvas; the transforms
        // run in reverse order of listing, so swapping two calls changes the result.
        switch (origin)
        {
            case SKEncodedOrigin.TopRight:
                canvas.Translate(stored, 0);
                canvas.Scale(-1, 1);
                break;
            case SKEncodedOrigin.BottomRight:
                canvas.Translate(stored, height);
                canvas.RotateDegrees(180);
                break;
            case SKEncodedOrigin.BottomLeft:
                canvas.Translate(0, height);
                canvas.Scale(1, -1);
                break;
            case SKEncodedOrigin.LeftTop:
                // With no translation, rotating 90 then mirroring vertically keeps the picture
                // inside the canvas, whose width is the stored height.
                canvas.RotateDegrees(90);
                canvas.Scale(1, -1);
                break;
            case SKEncodedOrigin.RightTop:
                canvas.Translate(height, 0);
                canvas.RotateDegrees(90);
                break;
            case SKEncodedOrigin.RightBottom:
                canvas.Translate(height, stored);
                canvas.RotateDegrees(-90);
                canvas.Scale(1, -1);
                break;
            case SKEncodedOrigin.LeftBottom:
                canvas.Translate(0, stored);
                canvas.RotateDegrees(-90);
                break;
        }

        // Nothing is cleared first: every case covers the whole target, so each pixel is
        // overwritten.
        canvas.DrawBitmap(bitmap, 0, 0);
        return fixedUp;
    }
}
