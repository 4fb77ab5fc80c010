/*
 * Reads each source category row through the inherited data retriever, filling only the display
 * name and identifier, and returns them in a dictionary keyed by GetSourceIdentifier. The base
 * import class drives the rest of the work.
 */
using Qualara.Inventory.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.Core.Contract.Api.OrganizationalUnits;
using Qualara.SyncTool.Sync.Extensions;
using NLog;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Qualara.SyncTool.DataProviders;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ProductCategoriesImportAction
{
  ///<inheritdoc></inheritdoc>
  public class MainCategoryImport : BaseMainCategoryImport
  {
    ///<inheritdoc></inheritdoc>
    public MainCategoryImport(ModelController modelController, CategoriesImportOptions importOptions) : base(modelController, importOptions)
    {
    }

    ///<inheritdoc></inheritdoc>
    protected override Dictionary<string, ExternalCategory> GetSourceList(out bool moreRows, HashSet<string> allIdentifiersInSource)
    {
      moreRows = false;
      // ToDictionary throws on a duplicate or null key, so two kept rows that map to the same
      // source identifier stop the whole read.
      return _oleDbDataRetriever.Process(new ProcessRecord<ExternalCategory>((IDataRecord reader, ExternalCategory category) =>
      {
        category.DisplayName = reader.GetStringOrNull(ProductCategoriesImportAction.DisplayName);
        category.Identifier = reader.GetStringOrNull(ProductCategoriesImportAction.Identifier);

        // A null, empty or whitespace-only identifier makes this return false, so those rows are
        // handed back to the retriever as not valid.
        return !string.IsNullOrWhiteSpace(category.Identifier);
      }), out moreRows).ToDictionary(GetSourceIdentifier, src => src);
    }
  }
}
