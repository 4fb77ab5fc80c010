/*
 * Extension methods that read typed values (string, int, bool, decimal, DateTime, DateTimeOffset)
 * by column name from any IDataRecord. A read finds the column ordinal through a per-layout name
 * map cached across readers, turns the cell into a string, applies the active step's
 * destination/source mapping rules (null replacement, trim, first word, number range, regex),
 * parses to the target type, and then lets a configured C# expression for that column replace the
 * result. Mappings and expressions come from the ModelController in an AsyncLocal, which callers
 * must set for the current async flow before reading, because several paths dereference it
 * directly. A thread-static set stops an expression from recursing into its own column.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using System.Threading;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.CSharpExpressions;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Sync.Extensions
{
    public static class OleDbDataReaderExtensions
    {
        /// <summary>
        /// AsyncLocal gives each async flow its own controller, so concurrent runs on separate
        /// flows read their own settings.
        /// </summary>
        public static readonly AsyncLocal<ModelController> ModelController = new AsyncLocal<ModelController>();
        /// <summary>
        /// One map per distinct column layout, shared by all threads and readers; ordinal
        /// comparison is fine because BuildSchemaKey already lowercases names.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IReadOnlyDictionary<string, int>> _columnMapBySchema
    = new ConcurrentDictionary<string, IReadOnlyDictionary<string, int>>(StringComparer.Ordinal);
        
        /// <summary>
        /// ThreadStatic fields get no per-thread initializer, so the set is created lazily in
        /// TryBeginEvaluation on each thread.
        /// </summary>
        [ThreadStatic]
        private static HashSet<string> _columnsUnderEvaluation;
        public const int SaperaMoneyDecimals = 2;
        public const int SaperaQuantityDecimals = 3;

        /// <summary>
        /// Resolves a destination column name to an ordinal: exact name (case-insensitive), then
        /// the mapped source column, else null. Example: destination "Qty" mapped from source
        /// "Amount" on a reader with only "Amount": the first lookup misses, GetSourceColumnOrNull
        /// returns "Amount", and its ordinal is returned.
        /// </summary>
        private static int? GetColIndexOrNull(IDataRecord reader, string columnName)
        {
            if (reader == null) throw new ArgumentNullException(nameof(reader));
            if (columnName == null) throw new ArgumentNullException(nameof(columnName));

            // The key is rebuilt from every field on each call, so readers with the same names and
            // types reuse one map.
            string key = BuildSchemaKey(reader);

            // Map: destination column name -> physical ordinal
            IReadOnlyDictionary<string, int> map = _columnMapBySchema.GetOrAdd(key, _ => BuildMap(reader));

            // Exact normalized name exists
            if (map.TryGetValue(columnName, out int idx))
                return idx;

            // Fallback: try actual source column name if mapping says destination != source
            string sourceColumn = GetSourceColumnOrNull(columnName);
            // Reached only when the destination name is absent and the mapping names a different
            // source column.
            if (sourceColumn is not null && map.TryGetValue(sourceColumn, out int srcIdx))
                return srcIdx;

            return null;
        }

        /// <summary>
        /// Returns null when there is no active step, no mapping for the column, or the source
        /// column differs only in case, since the first lookup would have matched then.
        /// </summary>
        private static string GetSourceColumnOrNull(string destinationColumn)
        {
            var map = ModelController.Value.Model.Settings.ActiveStepSettings;
            if (map is null || !map.DestinationSourceMappingByDestinationColumn.TryGetValue(destinationColumn, out var mapping))
                return null;

            // If SourceColumn equals the destination, nothing special to do.
            return string.Equals(mapping.SourceColumn, destinationColumn, StringComparison.OrdinalIgnoreCase)
                ? null
                : mapping.SourceColumn;
        }

        /// <summary>
        /// Example: columns "Id" (Int32) and "Name" (String) give
        /// "2|id#System.Int32|name#System.String|". Lowercasing lets layouts that differ only in
        /// case share one key, matching the case-insensitive map.
        /// </summary>
        private static string BuildSchemaKey(IDataRecord r)
        {
            int n = r.FieldCount;
            var sb = new System.Text.StringBuilder(capacity: 32 + n * 24);
            sb.Append(n).Append('|');

            for (int i = 0; i < n; i++)
            {
                string name = (r.GetName(i) ?? string.Empty).ToLowerInvariant();
                string fieldType = r.GetFieldType(i)?.FullName ?? string.Empty;
                sb.Append(name).Append('#').Append(fieldType).Append('|');
            }

            return sb.ToString();
        }

        /// <summary>
        /// Example: columns "Id", "ID" map only "Id" to 0, since lookups treat both as one name.
        /// </summary>
        private static IReadOnlyDictionary<string, int> BuildMap(IDataRecord r)
        {
            // Use OrdinalIgnoreCase to make lookups insensitive to case.
            // If duplicates exist after case-folding, keep first occurrence.
            var dict = new Dictionary<string, int>(r.FieldCount, StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < r.FieldCount; i++)
            {
                string name = r.GetName(i) ?? string.Empty;
                if (!dict.ContainsKey(name))
                    dict[name] = i;
            }
            return dict;
        }
        
        /// <summary>
        /// A missing column (null index) and a database null both give null; otherwise the value's
        /// own ToString, which for numbers and dates follows the current culture.
        /// </summary>
        private static string GetBaseInputStringOrNull(this IDataRecord reader, int? colIndex)
        {
            if (!colIndex.HasValue)
                return null;

            return reader.IsDBNull(colIndex.Value) ? null : reader[colIndex.Value].ToString();
        }

        /// <summary>
        /// The rules run in a fixed order. Example with Trim, FirstWord and FromNumber = 50 on "
        /// 42 pcs ": Trim gives "42 pcs", FirstWord gives "42", 42 is below 50 so the value becomes
        /// null. ValueIfNull runs first, so it cannot refill that null.
        /// </summary>
        private static string GetBaseInputStringOrNull(this IDataRecord reader, string columnName)
        {
            int? colIndex = GetColIndexOrNull(reader, columnName);
            string stringValue = reader.GetBaseInputStringOrNull(colIndex);
            DestinationSourceMapping destinationSourceMapping = null;
            // Without an active step, or without a mapping for this column,
            // destinationSourceMapping stays null and only the "null" text check below applies.
            if (ModelController.Value.Model.Settings.ActiveStepSettings?.DestinationSourceMappingByDestinationColumn.TryGetValue(columnName, out destinationSourceMapping) == true)
            {
                //ValueIfNull
                if (stringValue == null && destinationSourceMapping.ValueIfNull != null)
                {
                    stringValue = destinationSourceMapping.ValueIfNull;
                }

                //Trim
                if (destinationSourceMapping.Trim)
                {
                    stringValue = stringValue?.Trim();
                }

                //Only FirstWord
                if (destinationSourceMapping.FirstWord && !String.IsNullOrWhiteSpace(stringValue))
                {
                    // Only the space character ends the first word; tabs and other whitespace do
                    // not.
                    int firstSpaceIndex = stringValue.IndexOf(" ", StringComparison.Ordinal);
                    if (firstSpaceIndex >= 0)
                    {
                        stringValue = stringValue.Substring(0, firstSpaceIndex);
                    }
                }

                //FromNumber and ToNumber
                if (int.TryParse(stringValue, out int stringValueAsInt))
                {
                    // Range rules apply only to text that parses as an int; "4.5" or "abc" pass
                    // through unchanged.
                    if (destinationSourceMapping.FromNumber.HasValue || destinationSourceMapping.ToNumber.HasValue)
                    {
                        // Both bounds are inclusive: with From 1 and To 10, values 1 and 10 are
                        // kept while 0 and 11 become null.
                        if (destinationSourceMapping.FromNumber.HasValue && stringValueAsInt < destinationSourceMapping.FromNumber.Value ||
                            destinationSourceMapping.ToNumber.HasValue && stringValueAsInt > destinationSourceMapping.ToNumber.Value)
                        {
                            stringValue = null;
                        }
                    }
                }
            }

            // With no regex, the text "null" in any letter case counts as a missing value; with a
            // regex, that check is skipped.
            if (destinationSourceMapping?.RegEx == null || String.IsNullOrEmpty(destinationSourceMapping.RegEx))
            {
                return stringValue?.ToLower() == "null" ? null : stringValue;
            }

            // Null is matched as an empty string. Example: pattern "\d+" on "AB123C" returns
            // "123"; with no match the value is returned unchanged.
            Match match = Regex.Match(stringValue ?? "", destinationSourceMapping.RegEx);
            return match.Success ? match.Value : stringValue;
        }

        private delegate T ExpressionExecutor<T>(String expression, IDataRecord reader, T value, out string error);

        /// <summary>
        /// Returns the base value when no expression exists, on a recursive read, or when the
        /// executor reports an error; otherwise the expression's result. Exceptions thrown by the
        /// executor are not caught here.
        /// </summary>
        private static T ExecuteCSharpExpression<T>(
            IDataRecord reader,
            string columnName,
            T value,
            ExpressionExecutor<T> execute)
        {
            string expression = GetCSharpExpressionOrNull(columnName);
            if (expression == null)
            {
                return value;
            }

            // A nested read of the same column on the same thread, made by its own expression,
            // gets the unevaluated value instead of looping.
            if (!TryBeginEvaluation(columnName))
            {
                // Recursive expression reference: return base value for this nested read.
                return value;
            }

            string error;
            try
            {
                T expressionResult = execute.Invoke(expression, reader, value, out error);
                if (error != null)
                {
                    ReportExpressionError(columnName, error);
                    return value;
                }

                return expressionResult;
            }
            finally
            {
                // Runs even if the executor throws, so later reads of this column on this thread
                // are not mistaken for recursion.
                EndEvaluation(columnName);
            }
        }

        /// <summary>
        /// These overloads pick the ExecuteCSharpCode overload matching the value type through
        /// method-group conversion to ExpressionExecutor&lt;T&gt;.
        /// </summary>
        private static string ExecuteCSharpExpressionIfExists(IDataRecord reader, string columnName, string stringValue)
        {
            return ExecuteCSharpExpression(reader, columnName, stringValue, CSharpCodeCompiler.ExecuteCSharpCode);
        }

        private static decimal? ExecuteCSharpExpressionIfExists(IDataRecord reader, string columnName, decimal? decimalValue)
        {
            return ExecuteCSharpExpression(reader, columnName, decimalValue, CSharpCodeCompiler.ExecuteCSharpCode);
        }

        private static int? ExecuteCSharpExpressionIfExists(IDataRecord reader, string columnName, int? intValue)
        {
            return ExecuteCSharpExpression(reader, columnName, intValue, CSharpCodeCompiler.ExecuteCSharpCode);
        }
 
        private static bool? ExecuteCSharpExpressionIfExists(IDataRecord reader, string columnName, bool? boolValue)
        {
            return ExecuteCSharpExpression(reader, columnName, boolValue, CSharpCodeCompiler.ExecuteCSharpCode);
        }

        private static DateTime? ExecuteCSharpExpressionIfExists(IDataRecord reader, string columnName, DateTime? dateTimeValue)
        {
            return ExecuteCSharpExpression(reader, columnName, dateTimeValue, CSharpCodeCompiler.ExecuteCSharpCode);
        }
        
        /// <summary>
        /// Unlike other paths, this lookup tolerates a missing controller, model or settings and
        /// then returns null. Parameter placeholders are substituted on every call.
        /// </summary>
        private static String GetCSharpExpressionOrNull(String columnName)
        {
            Settings settings = ModelController?.Value?.Model?.Settings;
            StepSettings activeStepSettings = settings?.ActiveStepSettings;
            if (activeStepSettings == null)
            {
                return null;
            }

            if (!activeStepSettings.DestinationSourceMappingByDestinationColumn.TryGetValue(columnName, out DestinationSourceMapping destinationSourceMapping))
            {
                return null;
            }

            if (string.IsNullOrWhiteSpace(destinationSourceMapping?.CSharpExpression))
            {
                return null;
            }

            return settings.ReplaceParameterValuesInCSharpExpression(destinationSourceMapping.CSharpExpression);
        }

        private static bool TryBeginEvaluation(string columnName)
        {
            _columnsUnderEvaluation ??= new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // HashSet.Add returns false when the column, compared ignoring case, is already being
            // evaluated.
            return _columnsUnderEvaluation.Add(columnName);
        }

        private static void EndEvaluation(string columnName)
        {
            _columnsUnderEvaluation?.Remove(columnName);
        }

        private static void ReportExpressionError(string columnName, string error)
        {
            // The key joins column and error text, so identical failures on many rows share one
            // key.
            ModelController?.Value?.Model?.AddErrorOnce(
                columnName + "|" + error,
                string.Format(Properties.Resource.CSharpExpressionFailed, columnName, error));
        }
        
        public static string GetStringOrNull(this IDataRecord reader, String columnName)
        {
            string stringValue = reader.GetBaseInputStringOrNull(columnName);
            return ExecuteCSharpExpressionIfExists(reader, columnName, stringValue);
        }
        
        /// <summary>
        /// The default replaces both null and empty before the expression runs, so an expression
        /// sees def, not null.
        /// </summary>
        public static string GetStringOrDefault(this IDataRecord reader, String columnName, String def="")
        {
            string stringValue = reader.GetBaseInputStringOrNull(columnName);
            if (String.IsNullOrEmpty(stringValue))
            {
               stringValue = def;
            }
            
            return ExecuteCSharpExpressionIfExists(reader, columnName, stringValue);
        }
        
        public static int? GetIntOrNull(this IDataRecord reader, String columnName)
        {
            string intString = reader.GetBaseInputStringOrNull(columnName);
            
            // int.TryParse accepts surrounding whitespace but not decimals, so "12.0" becomes
            // null.
            int? intValue = int.TryParse(intString, out int intOut) ? intOut : null;

            return ExecuteCSharpExpressionIfExists(reader, columnName, intValue);
        }
        
        public static bool? GetBooleanOrNull(this IDataRecord reader, String columnName)
        {
            // Lowercased first so the cases below match any letter case.
            string boolString = reader.GetBaseInputStringOrNull(columnName)?.ToLower();

            bool? boolValue;
            switch (boolString)
            {
                case "true":
                case "yes":
                case "ja":
                case "1":
                case "j":
                case "t":
                case "y":
                    boolValue = true;
                    break;
                
                case "nej":
                case "no":
                case "false":
                case "0":
                case "f":
                case "n":
                    boolValue = false;
                    break;
                
                default:
                    // Only padded forms such as " true " can still parse here, because
                    // bool.TryParse trims whitespace; anything else becomes null.
                    boolValue = bool.TryParse(boolString, out bool boolOut) ? boolOut : null;
                    break;
            }

            return ExecuteCSharpExpressionIfExists(reader, columnName, boolValue);
        }
        
        public static bool GetBooleanOrDefault(this IDataRecord reader, String columnName, bool defaultValue = false)
        {
            var b = GetBooleanOrNull(reader, columnName);
            // The default applies after the expression, so an expression returning null also
            // yields defaultValue.
            return b ?? defaultValue;
        }
        
        public static int GetIntOrDefault(this IDataRecord reader, String columnName, int def = 0)
        {
            var i = GetIntOrNull(reader, columnName);
            return i ?? def;
        }
        
        public static Decimal GetDecimalOrDefault(this IDataRecord reader, String columnName, decimal? defaultDecimal = null, int? roundToDecimalCount = null)
        {
            var d = GetDecimalOrNull(reader, columnName, roundToDecimalCount);
            // Falls back to defaultDecimal, then 0; the fallback is not rounded.
            return d ?? defaultDecimal ?? 0;
        }
        
        public static Decimal? GetDecimalOrNull(this IDataRecord reader, String columnName, int? roundToDecimalCount = null)
        {
            string decimalString = reader.GetBaseInputStringOrNull(columnName);
            // Null when there is no active step.
            var decimalSeparator = ModelController.Value.Model.Settings.ActiveStepSettings?.DecimalSeparator;

            decimal? decimalValue = decimalString?.GetDecimalOrNull(decimalSeparator);
            
            //Round as necessary
            if (decimalValue.HasValue && roundToDecimalCount.HasValue)
            {
                // Rounding happens before the expression. Example: 2.345 to 2 places gives 2.35,
                // and -2.345 gives -2.35.
                decimalValue = Decimal.Round(decimalValue.Value, roundToDecimalCount.Value ,MidpointRounding.AwayFromZero);
            }

            return ExecuteCSharpExpressionIfExists(reader, columnName, decimalValue);
        }

        public static DateTime GetDateTimeOrDefault(this IDataRecord reader, String columnName)
        {
            DateTime? dateTime = reader.GetDateTimeOrNull(columnName);
            return dateTime ?? DateTime.MinValue;
        }
        
        public static DateTimeOffset GetDateTimeOffsetOrDefault(this IDataRecord reader, String columnName)
        {
            DateTimeOffset? dateTimeOffset = reader.GetDateTimeOffsetOrNull(columnName);
            return dateTimeOffset ?? DateTimeOffset.MinValue;
        }
        
        public static DateTimeOffset? GetDateTimeOffsetOrNull(this IDataRecord reader, String columnName)
        {
            try
            {
                DateTime? dateTime = reader.GetDateTimeOrNull(columnName);
                // The offset comes from the DateTime's Kind: zero for Utc, the local offset
                // otherwise.
                return dateTime.HasValue ? new DateTimeOffset(dateTime.Value) : null;
            }
            catch (Exception )
            {
                // Any exception, including one from an expression or a missing controller, ends up
                // as null here.
                return null;
            }
        }
        
        public static DateTime? GetDateTimeOrNull(this IDataRecord reader, String columnName)
        {
            string dateString = reader.GetBaseInputStringOrNull(columnName);
            DateTime? dateTime = dateString?.GetDateTimeOrNull();
            
            // A parsed DateTime.MinValue is treated as no date before the expression sees it.
            if (dateTime == DateTime.MinValue)
            {
                dateTime = null;
            }

            return ExecuteCSharpExpressionIfExists(reader, columnName, dateTime);
        }

        /// <summary>
        /// Unlike the OrNull readers, this throws when neither parsing nor the expression yields an
        /// int. Example: "abc" with no expression throws, and the message includes the raw text.
        /// </summary>
        public static int GetIntValue(this IDataRecord reader, String columnName)
        {
            var inputString = reader.GetBaseInputStringOrNull(columnName);
            
            int? intValue = int.TryParse(inputString?.Trim(), out int intOut) ? intOut : null;
            intValue = ExecuteCSharpExpressionIfExists(reader, columnName, intValue);
            
            if (intValue.HasValue)
                return intValue.Value;
            throw new Exception($"The value {inputString} for column {columnName} cannot be converted to valid int value");
        }
        
        /// <summary>
        /// Checks if a column exists in the current row of an IDataRecord / SqlDataReader etc.
        /// Case-insensitive and null-safe.
        /// </summary>
        public static bool ColumnExists(IDataRecord reader, string columnName)
        {
            // Scans names directly, without the cached map or the source-column fallback, so a
            // destination name read through its mapped source column reports false here.
            if (reader == null || string.IsNullOrEmpty(columnName))
                return false;

            for (int i = 0; i < reader.FieldCount; i++)
            {
                if (string.Equals(reader.GetName(i), columnName, StringComparison.OrdinalIgnoreCase))
                    return true;
            }
            return false;
        }
    }
}
