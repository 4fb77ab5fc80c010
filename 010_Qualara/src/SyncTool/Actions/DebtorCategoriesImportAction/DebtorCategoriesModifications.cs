/*
 * Holds ids resolved for a debtor category update: account, currency, payment term, price type and
 * reminder fee, plus string-keyed sales account ids.
 */
using System.Collections.Generic;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.DebtorCategoriesImportAction;

public class DebtorCategoriesModifications : BaseModificationInfo
{
    public int? NewAccountNumberId;

    public int? NewCurrencyId;

    public int? NewPaymentTermId;

    public int? NewPriceTypeId;

    public int? NewReminderFeeAccountNumberId;

    public readonly Dictionary<string, int?> NewSalesAccountIds = new();
}
