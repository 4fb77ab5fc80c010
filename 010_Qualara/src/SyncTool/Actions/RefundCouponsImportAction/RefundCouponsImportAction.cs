/*
 * Configures the refund coupon import step. It takes Identifier as the key, adds Amount and SoldAt
 * as data columns and disables deletion. When the step runs, it hands options built from the
 * model, together with the step parameters, to RefundCouponsImport.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Common;
using static Qualara.SyncTool.Actions.BaseClasses.BaseImportActionParameterNames;
using Resource = Qualara.SyncTool.Properties.Resource;

namespace Qualara.SyncTool.Actions.RefundCouponsImportAction
{
    public class RefundCouponsImportAction : BaseImportAction
    {
        public static string Identifier = "Identifier";
        public static string Amount = "Amount";
        public static string SoldAt = "SoldAt";

        public override string ActionName { get; } = "Refund Coupons";

        /// <summary>
        /// Identifier is the key column that rows are matched on.
        /// </summary>
        public RefundCouponsImportAction(ModelController modelController) : base(Identifier, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionRefundCoupons;
        }

        /// <summary>
        /// Deletion is turned off, which fits RefundCouponsImport.Delete always throwing.
        /// </summary>
        protected override bool SupportsDelete => false;

        protected override List<string> GetNonIdentifierColumns()
        {
            // Union removes duplicates in case the base list already holds either column.
            return base.GetNonIdentifierColumns().Union(new List<string>
            {
                Amount,
                SoldAt,
            }).ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetColumns().Where(col => col != Identifier).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings settings = Model.Settings.ActiveStepSettings;

            // Unlike the other import actions, the options here are built from the model rather
            // than from the step's query alone.
            var importOptions = new BaseOleDbImportOptions(Model);

            var refundCouponsImport = new RefundCouponsImport(_modelController, importOptions);
            UpdateOptionsFromParameters(settings, importOptions);
            refundCouponsImport.Process();
        }
    }
}
