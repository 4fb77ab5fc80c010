// Stand-in for the iOS / Mac Catalyst members of MAUI that the Mac shell calls and the plain net10.0 build
// of Microsoft.Maui.Controls lacks: the application delegate and the current view controller.
using Apple;
using UIKit;

namespace Microsoft.Maui
{
    public abstract class MauiUIApplicationDelegate : UIResponder
    {
        protected abstract Hosting.MauiApp CreateMauiApp();
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class ApplePlatform
    {
        extension(Platform)
        {
            public static UIViewController? GetCurrentUIViewController() => throw NotOnThisPlatform.Error;
        }
    }
}
