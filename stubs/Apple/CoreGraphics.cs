// Stand-in for the members of Apple's CoreGraphics namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac
// shell calls: the geometry and the PDF pages ApplePdfRasterizer draws.
using System.Runtime.InteropServices;
using Apple;
using Foundation;

namespace CoreGraphics;

public struct CGPoint
{
    public static readonly CGPoint Empty;

    public NFloat X, Y;
}

public struct CGSize(NFloat width, NFloat height)
{
    public NFloat Width { get; set; } = width;

    public NFloat Height { get; set; } = height;
}

public struct CGRect(NFloat x, NFloat y, NFloat width, NFloat height)
{
    public CGRect(CGPoint location, CGSize size) : this(location.X, location.Y, size.Width, size.Height) { }

    public NFloat X { get; set; } = x;

    public NFloat Y { get; set; } = y;

    public NFloat Width { get; set; } = width;

    public NFloat Height { get; set; } = height;
}

public class CGColor : IDisposable
{
    /// <summary>
    /// This stub ignores the components; Apple's constructor makes a color from them.
    /// </summary>
    public CGColor(NFloat red, NFloat green, NFloat blue) { }

    public void Dispose() { }
}

public enum CGPDFBox
{
    Media,
    Crop,
    Bleed,
    Trim,
    Art,
}

public class CGDataProvider : IDisposable
{
    /// <summary>
    /// The data is ignored in this stub; Apple's provider reads from it.
    /// </summary>
    public CGDataProvider(NSData data) { }

    public void Dispose() { }
}

public class CGPDFDocument : IDisposable
{
    /// <summary>
    /// Throws in this stub; Apple's constructor opens the PDF that the provider supplies.
    /// </summary>
    public CGPDFDocument(CGDataProvider provider) => throw NotOnThisPlatform.Error;


    public nint Pages => throw NotOnThisPlatform.Error;

    public CGPDFPage? GetPage(nint page) => throw NotOnThisPlatform.Error;

    public void Dispose() { }
}

public class CGPDFPage : IDisposable
{
    public CGRect GetBoxRect(CGPDFBox box) => throw NotOnThisPlatform.Error;

    public void Dispose() { }
}

public class CGContext : IDisposable
{
    public void SetFillColor(CGColor color) => throw NotOnThisPlatform.Error;

    public void FillRect(CGRect rect) => throw NotOnThisPlatform.Error;

    public void TranslateCTM(NFloat tx, NFloat ty) => throw NotOnThisPlatform.Error;

    public void ScaleCTM(NFloat sx, NFloat sy) => throw NotOnThisPlatform.Error;

    public void DrawPDFPage(CGPDFPage page) => throw NotOnThisPlatform.Error;

    public void Dispose() { }
}
