/*
 * Label setting keys. The direct print values are dotted lowercase strings under
 * "inventory.label.direct.print.", UseLabelDirectPrint uses "inventory.use.label.direct.print",
 * and Name is "Labels".
 */
namespace Qualara.Inventory.Web.ServiceClients;

public static class LabelsCategory
{
    public const string LabelDirectPrintBottomMargin = "inventory.label.direct.print.bottommargin";
    public const string LabelDirectPrintLeftMargin = "inventory.label.direct.print.leftmargin";
    public const string LabelDirectPrintPaperSizeHeight = "inventory.label.direct.print.papersize.height";
    public const string LabelDirectPrintPaperSizeWidth = "inventory.label.direct.print.papersize.width";
    public const string LabelDirectPrintRightMargin = "inventory.label.direct.print.rightmargin";
    public const string LabelDirectPrintTemplate = "inventory.label.direct.print.template";
    public const string LabelDirectPrintTopMargin = "inventory.label.direct.print.topmargin";
    /// <summary>
    /// nameof yields "LabelPrinter", so renaming this member also changes its value.
    /// </summary>
    public const string LabelPrinter = nameof(LabelPrinter);
    public const string Name = "Labels";
    public const string UseLabelDirectPrint = "inventory.use.label.direct.print";
}
