using System.Collections.Generic;
using System.Globalization;
using Qualara.Core.Help;

namespace Qualara.SyncTool.UI.Avalonia;

/// <summary>
/// Maps SyncTool action names to Help Center articles.
///
/// Sub-actions that share their parent's help article (e.g. "Invoice Item" → "Invoice") still
/// get a mapping so they link to the same doc as the parent.
/// Actions without a mapping fall back to the overview (doc 547).
/// </summary>
public static class SyncToolHelpArticles
{
    /// <summary>SyncTool overview article.</summary>
    private const int OverviewDocId = 547;

    /// <summary>Full SyncTool operation guide.</summary>
    private const int GuideDocId = 640;

    /// <summary>
    /// One shared builder instance serves every URL request.
    /// </summary>
    private static readonly HelpArticleUrlBuilder HelpArticleUrlBuilder = new();

    /// <summary>
    /// Keys match action names exactly, including case and spacing. A repeated key would not throw;
    /// the later entry would silently replace the earlier one.
    /// </summary>
    private static readonly IReadOnlyDictionary<string, int> DocIdByActionName = new Dictionary<string, int>
    {
        ["Account budget"] = 604,
        ["Actors"] = 614,
        ["AI Pricing Evaluator"] = 637,
        ["AI Pricing Optimizer"] = 637,
        ["AI Restock Optimizer"] = 638,
        ["BarCodes"] = 592,
        ["Breakdown products"] = 599,
        ["Chart of accounts"] = 603,
        ["Composed products"] = 590,
        ["Create sales order from purchase order"] = 620,
        ["Creditor Categories"] = 607,
        ["Customer Subscriptions"] = 619,
        ["Customers"] = 615,
        ["Debtor Categories"] = 608,
        ["DMR import"] = 777,
        ["Digital inbox import"] = 631,
        ["Discounts"] = 609,
        ["EBikeProductExportAction"] = 584,
        ["EBikeProductSellOutAction"] = 584,
        ["EBikeStockLevelAction"] = 584,
        ["Execute Custom SQL"] = 626,
        ["Execute External Program"] = 627,
        ["Export Custom SQL"] = 626,
        ["FTP Download"] = 623,
        ["FTP Upload"] = 623,
        ["Financial appendix attachment"] = 606,
        ["Financial draft entries"] = 605,
        ["Gift Card Settlement"] = 621,
        ["Gift Cards"] = 610,
        ["Internal Health Check Sync"] = 633,
        ["Internal License Billing Sync"] = 635,
        ["Internal Permissions Sync"] = 634,
        ["Internal Transfer Settlement"] = 622,
        ["Invoice Item"] = 612,
        ["Invoice"] = 612,
        ["Mail attachment download"] = 628,
        ["Non stock entries"] = 597,
        ["Payment Terms"] = 602,
        ["PowerBI Export & Mail"] = 636,
        ["PowerBI Setup"] = 636,
        ["PowerBI Sync"] = 636,
        ["Product Instances"] = 587,
        ["Product categories"] = 586,
        ["Product locations"] = 588,
        ["Product supplier cost price from HQ"] = 595,
        ["Product suppliers"] = 589,
        ["Products"] = 585,
        ["Refresh token"] = 629,
        ["Refund Coupons"] = 611,
        ["Related products"] = 591,
        ["Restock actions"] = 598,
        ["Sales Order Item"] = 613,
        ["Sales Order"] = 613,
        ["Sapera Command"] = 630,
        ["SearchTags"] = 593,
        ["Send E-mail"] = 625,
        ["Stock  move entries to new location"] = 600,
        ["Stock draft entries"] = 596,
        ["Subscription Items"] = 619,
        ["Subscriptions"] = 619,
        ["Suppliers"] = 616,
        ["Upload to SharePoint"] = 624,
        ["Users"] = 617,
        ["VAT Types"] = 601,
        ["WebShop Categories"] = 594,
        ["Workflow Types"] = 618,
    };

    /// <summary>Returns the Help Center URL for the given action, falling back to the SyncTool overview.</summary>
    public static string GetArticleUrl(string? actionName)
    {
        // Null is checked first because TryGetValue throws on a null key. Both null and unmapped
        // names resolve to the overview, doc 547.
        var docId = (actionName is not null && DocIdByActionName.TryGetValue(actionName, out var id)) ? id : OverviewDocId;
        // The language is resolved on every call, so a UI culture change applies to the next URL
        // built.
        return HelpArticleUrlBuilder.Build(docId, ResolveLanguageCode());
    }

    /// <summary>Returns the Help Center URL for the full SyncTool guide (operation guide).</summary>
    public static string GetGuideUrl()
    {
        return HelpArticleUrlBuilder.Build(GuideDocId, ResolveLanguageCode());
    }

    /// <summary>
    /// Only two article languages are produced.
    /// </summary>
    private static string ResolveLanguageCode()
    {
        // Any English culture, such as "en-GB", gives "en". Every other UI language, such as "de",
        // gets "da".
        return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? "en" : "da";
    }
}
