/*
 * Defines the SearchTags import step: its column and parameter names, the extra parameters with
 * their defaults, and how a row is labelled in the UI. ProcessInternal builds
 * SearchTagImportOptions from the model, applies first the shared parameters and then the
 * step-specific ones, and hands the work to SearchTagsImport. The string constants are used both
 * as column names and as parameter names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.SearchTagsImportAction
{
  public class SearchTagsImportAction : BaseImportAction
  {
    public const string Name = nameof(Name);
    public const string Parent = nameof(Parent);
    public const string SearchTagType = nameof(SearchTagType);
    public const string WebShopName = nameof(WebShopName);
    public const string AutoMapToWebCategory = nameof(AutoMapToWebCategory);

    public SearchTagsImportAction(ModelController modelController) : base(Name, modelController)
    {
    }

    public override string ActionName { get; } = "SearchTags";

    protected override List<string> GetNonIdentifierColumns()
    {
      return new List<string> { Name, Parent };
    }

    public override List<string> GetColumnsThatSupportAllowUpdate()
    {
      // Name is excluded because, together with Parent, it forms the row's identifier.
      return GetColumns().Where(c => c != Name).ToList();
    }

    public override string GetLocalizedActionName() => Resource.ActionSearchTags;

    protected override bool SupportsDelete => false;

    public override List<ParameterInfo> GetParameters()
    {
      var parameters = base.GetParameters();
      // By default the tag type and web shop are empty and auto-mapping is off.
      parameters.Add(new ParameterInfo() { ParameterName = SearchTagType, ParameterValue = "" });
      parameters.Add(new ParameterInfo() { ParameterName = AutoMapToWebCategory, ParameterValue = "false" });
      parameters.Add(new ParameterInfo() { ParameterName = WebShopName, ParameterValue = "" });
      return parameters;
    }

    public override string GetUiIdentifierFormatted(DataRow dataRow)
    {
      var categoryName = "";
      // Parent need not be mapped; without it the prefix is empty, so a row named "Shoes" shows as
      // "_shoes".
      if (Model.ColumnNameToIndexDictionary.TryGetValue(Parent, out int categoryNameColumnIndex))
        categoryName = GetTrimmedVersion(dataRow, categoryNameColumnIndex) ?? "";
      // Name must be mapped, since the dictionary indexer throws when the key is missing.
      var entityIdentifierColumnIndex = Model.ColumnNameToIndexDictionary[Name];
      return $"{categoryName}_{GetTrimmedVersion(dataRow, entityIdentifierColumnIndex)}";
    }

    private static string GetTrimmedVersion(DataRow dataRow, int columnIndex)
    {
      // The value is lowercased and then trimmed, so " Shoes " becomes "shoes"; a DBNull cell
      // gives an empty string.
      return dataRow[columnIndex].ToString()?.ToLower().Trim() ?? string.Empty;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
      base.ProcessInternal(cancellationToken);
      var stepSettings = Model.Settings.ActiveStepSettings;
      var importOptions = new SearchTagImportOptions(Model);
      UpdateOptionsFromParameters(stepSettings, importOptions);
      // Parameter names other than these three are skipped here because
      // UpdateOptionsFromParameters has already applied the shared ones.
      foreach (var parameter in stepSettings.Parameters)
      {
        switch (parameter.ParameterName)
        {
          case SearchTagType:
            importOptions.SearchTagTypeName = parameter.ParameterValue;
            break;

          case AutoMapToWebCategory:
            importOptions.AutoMapToWebCategory = GetBooleanParameterValue(parameter);
            break;

          case WebShopName:
            importOptions.WebShopName = parameter.ParameterValue;
            break;
        }
      }
      var userImport = new SearchTagsImport(_modelController, importOptions);
      userImport.Process();
    }
  }
}
