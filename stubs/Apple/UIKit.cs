// Stand-in for the members of Apple's UIKit namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac shell
// calls: the application, AirPrint and the image renderer.
using System.Runtime.InteropServices;
using Apple;
using CoreGraphics;
using Foundation;

namespace UIKit;

public enum UIApplicationState : long
{
    Active,
    Inactive,
    Background,
}

public class UIResponder : NSObject
{
}

/// <summary>
/// Main throws PlatformNotSupportedException here, whereas UIKit's Main starts the app's run loop
/// and does not return; SharedApplication and ApplicationState throw too.
/// </summary>
public class UIApplication : UIResponder
{
    public static void Main(string[]? args, Type? principalClass, Type? delegateClass) => throw NotOnThisPlatform.Error;

    public static UIApplication SharedApplication => throw NotOnThisPlatform.Error;

    public UIApplicationState ApplicationState => throw NotOnThisPlatform.Error;
}

public class UIView : UIResponder
{
    public CGRect Bounds { get; set; }
}

public class UIViewController : UIResponder
{
    public UIView? View { get; set; }
}

public enum UIPrintInfoOutputType : long
{
    General,
    Photo,
    Grayscale,
    PhotoGrayscale,
}

public class UIPrintInfo : NSObject
{
    public static UIPrintInfo PrintInfo => new();

    public string? JobName { get; set; }

    public UIPrintInfoOutputType OutputType { get; set; }
}

public delegate void UIPrintInteractionCompletionHandler(UIPrintInteractionController printInteractionController, bool completed, NSError? error);

public class UIPrintInteractionController : NSObject
{
    public static UIPrintInteractionController SharedPrintController => throw NotOnThisPlatform.Error;

    public UIPrintInfo? PrintInfo { get; set; }

    public NSObject? PrintingItem { get; set; }

    /// <summary>
    /// Neither way of presenting the print panel shows anything here: both throw
    /// PlatformNotSupportedException.
    /// </summary>
    public bool PresentFromRectInView(CGRect rect, UIView view, bool animated, UIPrintInteractionCompletionHandler? completion) =>
        throw NotOnThisPlatform.Error;

    public bool Present(bool animated, UIPrintInteractionCompletionHandler? completion) => throw NotOnThisPlatform.Error;
}

public class UIGraphicsImageRendererFormat : NSObject
{
    public NFloat Scale { get; set; }

    public bool Opaque { get; set; }
}

public class UIGraphicsImageRendererContext : NSObject
{
    public CGContext CGContext => throw NotOnThisPlatform.Error;
}

public class UIGraphicsImageRenderer : NSObject
{
    public UIGraphicsImageRenderer(CGSize size, UIGraphicsImageRendererFormat format) => throw NotOnThisPlatform.Error;


    public UIImage CreateImage(Action<UIGraphicsImageRendererContext> actions) => throw NotOnThisPlatform.Error;
}

public class UIImage : NSObject
{
    public NSData? AsJPEG(NFloat compressionQuality) => throw NotOnThisPlatform.Error;
}
