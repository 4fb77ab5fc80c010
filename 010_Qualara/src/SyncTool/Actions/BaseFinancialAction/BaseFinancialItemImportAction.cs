/*
 * Defines the columns and step parameters for importing financial line items, built on
 * BaseImportAction, with ItemOrder passed to the base constructor. The column names are public
 * static strings whose text equals their own name. GetParameters declares a string range parameter
 * and a boolean validation-rules flag. GetNonIdentifierColumns returns the remaining item fields
 * as a new list on each call.
 */
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Actions.BaseFinancialAction;
public abstract class BaseFinancialItemImportAction : BaseImportAction
{
    /// <summary>
    /// This is passed to the base constructor and is not listed among the non-identifier columns.
    /// </summary>
    public static string ItemOrder = nameof(ItemOrder);
    public static string ForceSalesOrderIdentifierInHigherRangeThan = nameof(ForceSalesOrderIdentifierInHigherRangeThan);
    public static string ContraAccountAccountNumber = nameof(ContraAccountAccountNumber);
    public static string DisplayName = nameof(DisplayName);
    public static string DiscountAccountNumber = nameof(DiscountAccountNumber);
    public static string SaleFinancialAccountNumber = nameof(SaleFinancialAccountNumber);
    public static string UsedVatFinancialAccountNumber = nameof(UsedVatFinancialAccountNumber);
    public static string UsedVatRate = nameof(UsedVatRate);
    public static string VatAccountNumber = nameof(VatAccountNumber);
    public static string VatRate = nameof(VatRate);
    /// <summary>
    /// This holds the same text, "IsExemptVat", as the field of that name in the entity import, but
    /// it is a separate field.
    /// </summary>
    public static string IsExemptVat = nameof(IsExemptVat);
    public static string LocationDisplayName = nameof(LocationDisplayName);
    public static string ManualDiscountAmount = nameof(ManualDiscountAmount);
    public static string Price = nameof(Price);
    public static string CostPrice = nameof(CostPrice);
    public static string Quantity = nameof(Quantity);
    public static string ProductIdentifier = nameof(ProductIdentifier);
    public static string ProductDisplayName = nameof(ProductDisplayName);
    public static string InstanceIdentifier = nameof(InstanceIdentifier);
    public static string ProductKind = nameof(ProductKind);

    /// <summary>
    /// The first base argument is the text "ItemOrder", the name shared by all derived item
    /// imports.
    /// </summary>
    protected BaseFinancialItemImportAction(ModelController modelController) : base(ItemOrder, modelController)
    {
    }

    /// <summary>
    /// ForceSalesOrderIdentifierInHigherRangeThan has no default value;
    /// UseMisaviaIdentifierValidationRules defaults to "false", stored as text as parameter values
    /// are here.
    /// </summary>
    public override List<ParameterInfo> GetParameters()
    {
        return
        [
            new ParameterInfo()
            {
                // This is a step parameter, not a column, so GetNonIdentifierColumns does not list
                // it.
                ParameterName = ForceSalesOrderIdentifierInHigherRangeThan,
                ParameterType = ParameterType.String
            },
            new ParameterInfo()
            {
                ParameterName = BaseImportActionParameterNames.UseMisaviaIdentifierValidationRules,
                ParameterValue = "false",
                ParameterType = ParameterType.Boolean
            },
        ];
    }

    protected override List<string> GetNonIdentifierColumns()
    {
        // There are eighteen names here, with CostPrice before Price. The list is newly allocated
        // on each call, so callers may change it without affecting later calls.
        return new[]
        {
            ContraAccountAccountNumber,
            DisplayName,
            DiscountAccountNumber,
            SaleFinancialAccountNumber,
            UsedVatFinancialAccountNumber,
            UsedVatRate,
            VatAccountNumber,
            VatRate,
            IsExemptVat,
            LocationDisplayName,
            ManualDiscountAmount,
            CostPrice,
            Price,
            Quantity,
            ProductIdentifier,
            ProductDisplayName,
            InstanceIdentifier,
            ProductKind,
        }
        .ToList();
    }
}
