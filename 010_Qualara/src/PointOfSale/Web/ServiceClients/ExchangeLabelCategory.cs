/*
 * Setting keys for exchange labels, grouped under the category Name, PosExchangeLabel.
 */
namespace Qualara.PointOfSale.Web.ServiceClients;

public static class ExchangeLabelCategory
{
    /// <summary>
    /// Stored under ExchangeLabelDueBusinessDays, not under the member's name; whether the count is
    /// read as business days is a separate key, UseExchangeLabelDueDaysAsBusinessDays.
    /// </summary>
    public const string ExchangeLabelDueDays = "ExchangeLabelDueBusinessDays";
    public const string IsActivationDateSelectionAllowed = "IsActivationDateSelectionAllowed";
    /// <summary>
    /// The direct print keys share the dotted prefix ExchangeLabelDirectPrint., unlike the rest of
    /// the category; UseExchangeLabelDirectPrint is a separate key without the dot.
    /// </summary>
    public const string LabelDirectPrintBottomMargin = "ExchangeLabelDirectPrint.BottomMargin";
    public const string LabelDirectPrintLeftMargin = "ExchangeLabelDirectPrint.LeftMargin";
    public const string LabelDirectPrintPaperSizeHeight = "ExchangeLabelDirectPrint.PaperSizeHeight";
    public const string LabelDirectPrintPaperSizeWidth = "ExchangeLabelDirectPrint.PaperSizeWidth";
    public const string LabelDirectPrintRightMargin = "ExchangeLabelDirectPrint.RightMargin";
    public const string LabelDirectPrintTemplate = "ExchangeLabelDirectPrint.Template";
    public const string LabelDirectPrintTopMargin = "ExchangeLabelDirectPrint.TopMargin";
    public const string Name = "PosExchangeLabel";
    public const string UseExchangeLabelDirectPrint = "UseExchangeLabelDirectPrint";
    public const string UseExchangeLabelDueDaysAsBusinessDays = "UseExchangeLabelDueDaysAsBusinessDays";
}
