/*
 * Supplies the shared behaviour of import actions: the standard import parameters and their
 * defaults, the ordered column list for a step, the formatted row identifier used to match source
 * rows, and the parsing of parameter values into import options. Subclasses shape the results
 * through virtual hooks for identifier, aggregated identifier, non-identifier and updatable
 * columns. Parameters the base switch does not know go to SetParameterValue. GetColumns caches its
 * result and marks which supported column mappings may be updated.
 */
using System.Data;
using System.Text.RegularExpressions;
using Qualara.Core.Contract.Extensions;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.BaseClasses
{
    public abstract class BaseImportAction : BaseAction, IImportAction
    {
        /// <summary>
        /// Set once GetColumns has built _orderedColumns; later calls return the cached list
        /// without calling Init again.
        /// </summary>
        protected bool _isColumnsFetched;
        /// <summary>
        /// Holds the identifier columns first, then all other columns and parameter columns sorted
        /// by name; valid only while _isColumnsFetched is true.
        /// </summary>
        private List<string> _orderedColumns;

        /// <summary>
        /// Declares the action as an import that supports compare and SQL input, with FTP and
        /// export turned off.
        /// </summary>
        protected BaseImportAction(ModelController modelController) : base(modelController)
        {
            SupportCompare = true;
            SupportSqlInput = true;
            SupportImport = true;
            SupportCompare = true;
            SupportFtp = false;
            SupportExport = false;
        }

        protected BaseImportAction(string identifierName, ModelController modelController) : this(modelController)
        {
            IdentifierName = identifierName;
        }

        /// <summary>
        /// When false, GetParameters leaves out the IsDelete parameter.
        /// </summary>
        protected virtual bool SupportsDelete => true;
        
        public virtual List<string> GetIndirectlyMappedColumns()
        {
            return new List<string>();
        }

        public virtual IReadOnlyList<string> GetCalculatedSourceColumns()
        {
            return Array.Empty<string>();
        }

        /// <summary>
        /// Appends the import parameters, with their default text values, to those from the base
        /// action; AllowCreate and AllowUpdate default to true and are marked basic, and the rest
        /// default to false or empty.
        /// </summary>
        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> parameters = base.GetParameters();

            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.AllowCreate, ParameterValue = "true", ParameterType = ParameterType.Boolean, IsBasic = true });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.AllowUpdate, ParameterValue = "true", ParameterType = ParameterType.Boolean, IsBasic = true });
            if (SupportsDelete)
                parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.IsDelete, ParameterValue = "false" });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.SucceedEvenIfNoInputFile, ParameterValue = "false" });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.ProcessedFolder });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.HeaderRow });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.DebugEnabled, ParameterType = ParameterType.Boolean, ParameterValue = "false" });
            parameters.Add(new ParameterInfo() { ParameterName = BaseImportActionParameterNames.ProcessAllInOneBatch, ParameterType = ParameterType.Boolean, ParameterValue = "false" });

            return parameters;
        }

        /// <summary>
        /// Upper-cases the identifier so that matching ignores case; a null identifier throws.
        /// </summary>
        public virtual string GetValidatedIdentifier(string identifier)
        {
            return identifier.ToUpper();
        }

        /// <summary>
        /// Builds the column list once per instance: identifier columns keep their own order, then
        /// non-identifier and parameter columns are merged and sorted. For identifiers ["No"],
        /// other columns ["Name", "City"] and a parameter X, the result is ["No", "City", "Name",
        /// "ParameterX"].
        /// </summary>
        public List<string> GetColumns()
        {
            if (_isColumnsFetched)
            {
                return _orderedColumns;
            }

            // Init runs before any column hook is asked for its columns.
            Init();

            // The hooks and the settings read below run inside a token scope for this action,
            // which is disposed when the method returns.
            using var modelViewScope = TokenContext.BeginScope(GetToken());

            List<string> identifierColumns = GetIdentifierColumns();

            List<string> nonIdentifierColumns = GetNonIdentifierColumns();

            var parameterColumns = Model.Settings.GetParametersReadOnlySnapshotList()
                                        .ToList(par => "Parameter" + par.ParameterName);

            // Union drops duplicates, so a column that is both an identifier and a non-identifier
            // appears once, in the identifier part; the sort uses the default string comparer.
            _orderedColumns = identifierColumns.Union(nonIdentifierColumns.Union(parameterColumns).OrderBy(a => a)).ToList();
            // The flag is set before the mapping loop below, so a cached return skips that loop as
            // well.
            _isColumnsFetched = true;
            List<string> columnsThatSupportAllowUpdate = GetColumnsThatSupportAllowUpdate();

            // Flags each supported mapping by whether its destination column is in
            // GetColumnsThatSupportAllowUpdate, which by default means every non-identifier
            // column.
            foreach (var mapping in _modelController.Model.SupportedColumns.Values)
            {
                mapping.SupportAllowUpdate = columnsThatSupportAllowUpdate.Contains(mapping.DestinationColumn);
            }

            return _orderedColumns;
        }

        /// <summary>
        /// Builds the key for a data row by joining the upper-cased, trimmed values of the
        /// identifier columns with "@"; values "ab " and "12" give "AB@12". Columns missing from
        /// ColumnNameToIndexDictionary are skipped, so if none are present the result is empty.
        /// </summary>
        public virtual string GetUiIdentifierFormatted(DataRow dataRow)
        {
            var identifierColumns = GetAggregatedIdentifierColumns();

            if (!identifierColumns.Any())
            {
                // With no identifier columns, falls back to one column: in SQL mode, the source
                // name the controller reports for the identifier; otherwise, IdentifierName.
                identifierColumns.Add(Model.Settings.ActiveStepSettings.SqlMode ? _modelController.GetSourceNameOfIdentifier(this) : IdentifierName);
            }

            var formattedIdentifier = "";
            formattedIdentifier = identifierColumns.Where(ic => Model.ColumnNameToIndexDictionary.ContainsKey(ic))
                                                   .Select(identifierColumn => Model.ColumnNameToIndexDictionary[identifierColumn])
                                                   .Aggregate(formattedIdentifier, (current, identifierColumnIndex) => current + ((!string.IsNullOrEmpty(current) ? "@" : "") + dataRow[identifierColumnIndex].ToString()!.ToUpper().Trim()));

            // FirstWord trimming applies only when there is a single identifier column and its
            // value is not blank.
            if (identifierColumns.Count == 1 && !string.IsNullOrWhiteSpace(formattedIdentifier))
            {
                var key = identifierColumns[0];
                if (_modelController.Settings.ActiveStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(key, out DestinationSourceMapping? value) && value.FirstWord)
                {
                    // Keeps the leading run of word characters and hyphens, so "AB-12 OLD" becomes
                    // "AB-12"; a value that starts with another character, such as "#", yields an
                    // empty string.
                    formattedIdentifier = Regex.Match(formattedIdentifier, @"^([\w\-]+)").Value;
                }
            }
            return formattedIdentifier;
        }

        /// <summary>
        /// By default, every non-identifier column is flagged as updatable in GetColumns; override
        /// this to narrow the set.
        /// </summary>
        public virtual List<string> GetColumnsThatSupportAllowUpdate()
        {
            return GetNonIdentifierColumns();
        }

        protected virtual List<string> GetIdentifierColumns()
        {
            return new List<string> { IdentifierName };
        }

        public List<string> GetUiIdentifierColumns()
        {
            return GetIdentifierColumns();
        }

        protected virtual List<string> GetAggregatedIdentifierColumns()
        {
            return GetIdentifierColumns();
        }

        protected virtual List<string> GetNonIdentifierColumns()
        {
            return new List<string>();
        }

        /// <summary>
        /// Copies the step's parameters into the options. A name that appears twice is applied in
        /// order, so the last value wins. Names the switch does not handle go to SetParameterValue
        /// for subclasses.
        /// </summary>
        protected void UpdateOptionsFromParameters(StepSettings stepSettings, BaseOleDbImportOptions options)
        {
            foreach (var parameter in stepSettings.Parameters)
            {
                switch (parameter.ParameterName)
                {
                    // nameof of each constant equals its value, so these cases match the parameter
                    // names added in GetParameters.
                    case nameof(BaseImportActionParameterNames.AllowCreate):
                        options.AllowCreate = GetBooleanParameterValue(parameter);
                        break;

                    case nameof(BaseImportActionParameterNames.AllowUpdate):
                        options.AllowUpdate = GetBooleanParameterValue(parameter);
                        break;

                    case nameof(BaseImportActionParameterNames.IsDelete):
                        options.IsDelete = GetBooleanParameterValue(parameter);
                        break;

                    case nameof(BaseImportActionParameterNames.SucceedEvenIfNoInputFile):
                        options.SucceedEvenIfNoInputFile = GetBooleanParameterValue(parameter);
                        break;

                    case nameof(BaseImportActionParameterNames.ProcessAllInOneBatch):
                        options.ProcessAllInOneBatch = GetBooleanParameterValue(parameter);
                        break;

                    default:
                        SetParameterValue(parameter);
                        break;
                }
            }
        }

        /// <summary>
        /// Does nothing by default; subclasses override it to take their own parameters.
        /// </summary>
        protected virtual void SetParameterValue(ParameterInfo parameter)
        {
        }

        /// <summary>
        /// Accepts "true" or "false" in any case; any other text, including empty or null, is
        /// cleared to "" on the parameter itself and read as false.
        /// </summary>
        protected bool GetBooleanParameterValue(ParameterInfo parameter)
        {
            if (bool.TryParse(parameter.ParameterValue, out var result))
            {
                return result;
            }

            parameter.ParameterValue = "";
            return false;
        }

        /// <summary>
        /// An unparsable or empty value counts as 0 and is cleared on the parameter by the call
        /// below.
        /// </summary>
        protected int GetIntegerParameterValue(ParameterInfo parameter)
        {
            return GetIntegerOrNullParameterValue(parameter) ?? 0;
        }

        /// <summary>
        /// Returns null instead of a number when parsing fails, and clears the stored text to ""
        /// just as the boolean reader does.
        /// </summary>
        protected int? GetIntegerOrNullParameterValue(ParameterInfo parameter)
        {
            if (int.TryParse(parameter.ParameterValue, out var result))
            {
                return result;
            }

            parameter.ParameterValue = "";
            return null;
        }

        /// <summary>
        /// Parses with the current culture; on failure the stored text is cleared and null is
        /// returned.
        /// </summary>
        protected DateTimeOffset? GetDateTimeOffsetOrNullParameterValue(ParameterInfo parameter)
        {
            if (DateTimeOffset.TryParse(parameter.ParameterValue, out var result))
            {
                return result;
            }

            parameter.ParameterValue = "";
            return null;
        }
    }
}
