/*
 * Declares the gift card import action: the source column names, which of them may update existing
 * cards, and how a run builds the importer and starts it. The static fields are the column names
 * the importer reads from each source row, so changing one changes which source column is
 * expected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.GiftCardsImportAction
{
    public class GiftCardsImportAction : BaseImportAction
    {
        public static string Identifier = "Identifier";
        public static string Amount = "Amount";
        public static string RemainingAmount = "RemainingAmount";
        public static string SoldAt = "SoldAt";
        public static string ExternalReference = "ExternalReference";
        public static string GiftCardType = "GiftCardType";

        public GiftCardsImportAction(ModelController modelController) : base(Identifier, modelController)
        {
        }

        public override string GetLocalizedActionName()
        {
            return Properties.Resource.ActionGiftCard;
        }

        public override string ActionName => "Gift Cards";

        protected override bool SupportsDelete => false;

        protected override List<string> GetNonIdentifierColumns()
        {
            // Union keeps the base columns and drops duplicates, so a name that is also a base
            // column is listed once.
            return base.GetNonIdentifierColumns().Union(new List<string>
            {
                Amount,
                RemainingAmount,
                SoldAt,
                ExternalReference,
                GiftCardType
            }.ToList()).ToList();
        }

        public override List<string> GetColumnsThatSupportAllowUpdate()
        {
            // Every column except Identifier may be marked for update, because Identifier is the
            // match key and must stay as read.
            return GetColumns().Where(col => col != Identifier).ToList();
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);
            var actionStepSettings = Model.Settings.ActiveStepSettings;
            var importOptions = new BaseOleDbImportOptions(Model);
            var giftCardsImport = new GiftCardsImport(_modelController, importOptions);
            // The options object handed to the importer is filled from the step parameters after
            // construction but before Process runs.
            UpdateOptionsFromParameters(actionStepSettings, importOptions);
            giftCardsImport.Process();
        }
    }
}
