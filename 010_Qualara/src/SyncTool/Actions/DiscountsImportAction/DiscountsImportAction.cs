/*
 * Defines the discount import step. It names the source columns that map onto discount fields,
 * makes SystemName the only identifier column and turns deletion off. When it runs, it first does
 * the base processing. It then builds OleDb options from the step's query and parameters and
 * passes them, with the model controller, to DiscountsImport, which does the actual import.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Container;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.App;
using static Qualara.Core.Contract.Constants;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;

namespace Qualara.SyncTool.Actions.DiscountsImportAction
{
    public class DiscountsImportAction : BaseImportAction
    {
        /// <summary>
        /// Each value equals its field name and serves as the source column name in the identifier
        /// and non-identifier lists; SystemName is also passed to the base constructor.
        /// </summary>
        public static string SystemName = "SystemName";
        public static string DisplayName = "DisplayName";
        public static string Percent = "Percent";
        public static string Amount = "Amount";
        public static string Kind = "Kind";
        public static string QuantityCondition = "QuantityCondition";
        public static string FromDate = "FromDate";
        public static string ToDate = "ToDate";
        public static string IsManual = "IsManual";
        public static string Tags = "Tags";
        public static string CategoryIdentifiers = "CategoryIdentifiers";
        public static string DebtorCategories = "DebtorCategories";
        public static string CustomerIdentifiers = "CustomerIdentifiers";
        public static string ProductIdentifiers = "ProductIdentifiers";

        public override string ActionName { get; } = "Discounts";

        public DiscountsImportAction(ModelController modelController) : base(SystemName, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionDiscount;
        }

        protected override bool SupportsDelete => false;

        protected override List<string> GetIdentifierColumns()
        {
            return [SystemName];
        }

        public override string GetUiIdentifierFormatted(System.Data.DataRow dataRow)
        {
            // -1 marks a missing SystemName column.
            int systemNameIdx = Model.ColumnNameToIndexDictionary.ContainsKey(SystemName) ? Model.ColumnNameToIndexDictionary[SystemName] : -1;

            // A missing column, or one at index 0, falls back to the base format. Otherwise
            // everything except dots, underscores, ASCII letters and digits is removed, so "Summer
            // Sale-10%" becomes "SummerSale10".
            return systemNameIdx <= 0 ? base.GetUiIdentifierFormatted(dataRow) :
                Regex.Replace((dataRow[systemNameIdx] ?? string.Empty).ToString() ?? string.Empty, "[^._a-zA-Z0-9]", string.Empty);
        }

        protected override List<string> GetNonIdentifierColumns()
        {
            // These columns are imported as values but never used to match existing discounts.
            return [DisplayName, Percent, Amount, QuantityCondition, Kind, FromDate, ToDate, IsManual, Tags,
                CategoryIdentifiers, DebtorCategories, CustomerIdentifiers, ProductIdentifiers];
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            // Base processing runs before the import so its setup is in place first.
            base.ProcessInternal(cancellationToken);
            var stepSettings = Model.Settings.ActiveStepSettings;
            string query = stepSettings.Query;

            var options = new BaseOleDbImportOptions
            {
                Query = query
            };
            // Step parameters are applied after Query is set, on the same options object that
            // DiscountsImport receives.
            UpdateOptionsFromParameters(stepSettings, options);

            var discountsImport = new DiscountsImport(_modelController, options);
            discountsImport.Process();
        }
    }
}
