/*
 * A plain field-only record of one stock row as read from the external source, with an optional
 * cost price and a plain date.
 */
using System;

namespace Qualara.SyncTool.Actions.StockDraftEntriesImportAction;

public class ExternalProductStock
{
    public string BarCodeOrIdentifier;
    public decimal? CostPrice;
    public string Description;
    public int Id;
    public string Location;
    public decimal SalesPrice;
    public string SerialNumber;
    public decimal StockCount;
    public DateTime StockDate;
    public string AltAppendixNumber;
}
