// Stand-in for the member of Apple's WebKit namespace (Microsoft.iOS / Microsoft.MacCatalyst) that the Mac shell
// calls: the page probe of the BlazorPage watchdog.
using Apple;
using Foundation;
using UIKit;

namespace WebKit;

public class WKWebView : UIView
{
    public Task<NSObject> EvaluateJavaScriptAsync(string javascript) => throw NotOnThisPlatform.Error;
}
