/*
 * Records, for one imported row, how each destination field compares with its source value,
 * sorting fields into new, modified, unchanged and not-updatable tables, and collects warnings and
 * errors per identifier. The main AddModificationInfo asks ImportOptions whether a field is
 * compared at all, whether it may be updated and whether it differs. The decimal and list
 * overloads, and the extension forms in the second namespace, first normalise their arguments and
 * then call it. IsModified and ToString read the tables afterwards. ImportOptions must be set
 * before fields are compared, and IsNew changes which table a field lands in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    public class BaseModificationInfo
    {
        /// <summary>
        /// Each pair holds the source value as Key and the destination value as Value. This table
        /// holds fields that differ but may not be written, either because the mapping forbids
        /// updates or because the row is not from the main supplier.
        /// </summary>
        public Dictionary<string, KeyValuePair<object, object>> DoesNotSupportUpdateValues = new Dictionary<string, KeyValuePair<object, object>>();
        public Dictionary<string, KeyValuePair<object, object>> ModifiedValues = new Dictionary<string, KeyValuePair<object, object>>();
        public Dictionary<string, object> NewValues = new Dictionary<string, object>();
        public Dictionary<string, KeyValuePair<object, object>> UnchangedColumns = new Dictionary<string, KeyValuePair<object, object>>();
        public Dictionary<string, List<string>> Warnings = new Dictionary<string, List<string>>();
        public Dictionary<string, List<string>> Errors = new Dictionary<string, List<string>>();
        /// <summary>
        /// When false, fields of an existing row whose mapping is flagged OnlyUpdateIfMainSupplier
        /// go to DoesNotSupportUpdateValues instead of being compared.
        /// </summary>
        public bool RowIsFromMainSupplier { get; set; } = true;

        public BaseModificationInfo()
        {
        }

        public BaseModificationInfo(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; set; }

        public string AdditionalMessage { get; set; }

        public BaseImportOptions ImportOptions { get; set; }

        public bool IsNew { get; set; }

        /// <summary>
        /// Checks if there are changes which should be saved. If OnlyUpdateIfMainSupplier is skipped so does this one
        /// </summary>
        public bool IsModified => CheckIfModified();

        protected virtual bool CheckIfModified()
        {
            // Modified entries whose field is also listed as not updatable are ignored; any new
            // value counts as a change.
            IEnumerable<KeyValuePair<string, KeyValuePair<object, object>>> ignoredValues = ModifiedValues.Where(mv => DoesNotSupportUpdateValues.ContainsKey(mv.Key));
            return ModifiedValues.Except(ignoredValues).Any() || NewValues.Any();
        }

        private static string FormatValue(object value) => value is null ? "null" : value.ToString();
        /// <summary>
        /// Prints the destination before the source, since Key is the source. For example, field
        /// Price with source 12 and destination 10 gives "Price (10 -&gt; 12)".
        /// </summary>
        private static string FormatPair(string fieldName, KeyValuePair<object, object> pair)
            => $"{fieldName} ({FormatValue(pair.Value)} -> {FormatValue(pair.Key)})";

        /// <summary>
        /// True unless both the source and the destination value are null.
        /// </summary>
        private static bool HasAnyValue(KeyValuePair<string, KeyValuePair<object, object>> entry)
            => !(entry.Value.Key is null && entry.Value.Value is null);

        public override string ToString()
        {
            if (IsNew)
            {
                return Resource.ModInfoNew + " " + string.Join(", ", NewValues.Select(pair => pair.Key + " (" + FormatValue(pair.Value) + ")"));
            }

            // Skipped means modified but also not updatable, and counts only while the field still
            // has a supported mapping.
            List<KeyValuePair<string, KeyValuePair<object, object>>> skippedValues = ModifiedValues.Where(mv => DoesNotSupportUpdateValues.ContainsKey(mv.Key))
                .Where(mv => GetSupportedDataSourceMapping(mv.Key) != null)
                .ToList();
            List<KeyValuePair<string, KeyValuePair<object, object>>> modifiedValues = ModifiedValues
                .Except(skippedValues)
                .Where(HasAnyValue)
                .ToList();
            List<KeyValuePair<string, KeyValuePair<object, object>>> unchangedColumns = UnchangedColumns.Where(HasAnyValue).ToList();

            skippedValues = skippedValues.Where(HasAnyValue).ToList();

            // If anything was modified, only the modified list is shown. Otherwise the skipped and
            // unchanged lists follow, each with a leading space, and both may be empty.
            string result = modifiedValues.Any()
                ? Resource.ModInfoModified + " " + string.Join(", ", modifiedValues.Select(pair => FormatPair(pair.Key, pair.Value)))
                : string.Concat(skippedValues.Any() ? " " + Resource.ModInfoSkipped + " " + string.Join(", ", skippedValues.Select(pair => FormatPair(pair.Key, pair.Value))) : "",
                    unchangedColumns.Any() ? " " + Resource.ModInfoUnchanged + " " + string.Join(", ", unchangedColumns.Select(pair => FormatPair(pair.Key, pair.Value))) : "");
            // A separating space is added only after a non-empty result, so with nothing recorded
            // the text is AdditionalMessage alone.
            return result + (string.IsNullOrEmpty(result) ? "" : " ") + AdditionalMessage;
        }

        public virtual bool IsFieldModified(string fieldName)
        {
            // && binds tighter than ||. A new row's field counts when it has a new value, and a
            // field of any row counts when it is modified and not marked as not updatable.
            return IsNew && NewValues.ContainsKey(fieldName) || ModifiedValues.ContainsKey(fieldName) && !DoesNotSupportUpdateValues.ContainsKey(fieldName);
        }

        /// <summary>Returns this info, so calls can be chained.</summary>
        public BaseModificationInfo AddNewInfo(string fieldName, object sourceValue)
        {
            // A null source value records nothing; the info is returned either way for chaining.
            if (sourceValue == null)
            {
                return this;
            }

            Type type = sourceValue.GetType();
            object defaultForType = type.IsValueType ? Activator.CreateInstance(type) : null;
            if (defaultForType != sourceValue)
            {
                NewValues.Add(fieldName, sourceValue);
            }
            return this;
        }

        /// <summary>
        /// Appends to the list kept for the given identifier, creating that list on first use.
        /// </summary>
        public void AddWarning(string identifier, string warning)
        {
            if (!Warnings.TryGetValue(identifier, out var warnings))
            {
                warnings = new List<string>();
                Warnings.Add(identifier, warnings);
            }
            warnings.Add(warning);
        }

        public void AddWarning(string warning)
        {
            // Without an Identifier the warning is dropped silently.
            if (string.IsNullOrEmpty(Identifier))
            {
                return;
            }

            if (!Warnings.TryGetValue(Identifier, out var warnings))
            {
                warnings = new List<string>();
                Warnings.Add(Identifier, warnings);
            }
            warnings.Add(warning);
        }

        public void AddError(string error)
        {
            if (!Errors.TryGetValue(Identifier, out var errors))
            {
                errors = new List<string>();
                Errors.Add(Identifier, errors);
            }
            errors.Add(error);
        }

        public bool AddModificationInfo(string fieldName, decimal? sourceValue, decimal? destinationValue, decimal trivialityLimit = 0, bool? additionalValidation = true, bool? overwriteIsModified = null, bool? calculatedField = false)
        {
            // A null on either side counts as 0. Example: source 10.004, destination 10.000 and
            // limit 0.01 give a difference of 0.004, which is under the limit, so the destination
            // takes the source value and the comparison below finds them equal. With the default
            // limit of 0, no difference is below it.
            if (Math.Abs(sourceValue.GetValueOrDefault() - destinationValue.GetValueOrDefault()) < trivialityLimit)
            {
                destinationValue = sourceValue;
            }
            return AddModificationInfo(fieldName, sourceValue, destinationValue, additionalValidation, overwriteIsModified, calculatedField);
        }

        /// <summary>
        /// Adds modification info between source and destination values.
        /// Use to determine if changes need to be saved, and if import should remove this value and keep the previously existing one
        /// Use AdditionalValidation to determine if value by itself is valid (for example datetime cannot be 0001/1/1)
        /// </summary>
        /// <param name="fieldName">Destination column name</param>
        /// <param name="sourceValue">Source column value</param>
        /// <param name="destinationValue">Destination column value</param>
        /// <param name="additionalValidation">Whether value should be accepted</param>
        /// <returns>Tells if destination value does not match source value</returns>
        public bool AddModificationInfo(string fieldName, object sourceValue, object destinationValue, bool? additionalValidation = true, bool? overwriteIsModified = null, bool? evaluateEvenIfFieldIsNotMapped = false)
        {
            // A mapping known but not mapped to a source still goes through the checks below
            // through knownSupportedDataSourceMapping, while the later update rules look only at
            // the supported mapping.
            DestinationSourceMapping supportedDataSourceMapping = GetSupportedDataSourceMapping(fieldName);
            DestinationSourceMapping knownSupportedDataSourceMapping = supportedDataSourceMapping;
            if (supportedDataSourceMapping == null && evaluateEvenIfFieldIsNotMapped != true)
            {
                knownSupportedDataSourceMapping = GetKnownDataSourceMapping(fieldName);
                if (knownSupportedDataSourceMapping == null)
                {
                    // A field in neither table gets a warning under Identifier and is never
                    // recorded.
                    AddWarning(Identifier, "Field: " + fieldName + " is not mapped");
                    return false;
                }
            }
            // With evaluateEvenIfFieldIsNotMapped set and no supported mapping, the known mapping
            // stays null and the ?? yields true, so the field is still compared. A forced
            // modification bypasses this check.
            if (!(knownSupportedDataSourceMapping?.IsMappedToSource() ?? evaluateEvenIfFieldIsNotMapped == true) && overwriteIsModified != true)
            {
                return false;
            }
            // SkipIfEmptyOrNull treats null and the empty string as no value and leaves the field
            // out entirely.
            if (knownSupportedDataSourceMapping != null && (knownSupportedDataSourceMapping.SkipIfEmptyOrNull && (sourceValue == null || sourceValue as string == "")))
            {
                return false;
            }
            if (!IsNew && knownSupportedDataSourceMapping?.OnlyUpdateIfMainSupplier == true && !RowIsFromMainSupplier)
            {
                // The indexer is used here, so a repeated call for the same field overwrites
                // instead of throwing.
                DoesNotSupportUpdateValues[fieldName] = new KeyValuePair<object, object>(sourceValue, destinationValue);
                return false;
            }

            // Two nulls are equal, two strings compare ordinally ignoring case ("ABC" equals
            // "abc"), and anything else uses the destination's Equals, which is false for a null
            // destination and for different boxed types such as 5 and 5m.
            bool areValuesEqual = (sourceValue == null && destinationValue == null) || (sourceValue is string s
                && destinationValue is string d
                    ? string.Compare(s, d, StringComparison.OrdinalIgnoreCase) == 0
                    : destinationValue?.Equals(sourceValue) ?? false);
            // Dictionary.Add throws on a field already present, so in this branch and the next two
            // each field can be recorded only once per info.
            if (destinationValue == null && sourceValue == null && overwriteIsModified == null)
            {
                UnchangedColumns.Add(fieldName, new KeyValuePair<object, object>(null, null));
            }
            else if (overwriteIsModified == false)
            {
                UnchangedColumns.Add(fieldName, new KeyValuePair<object, object>(sourceValue, destinationValue));
            }
            else if (!IsNew && supportedDataSourceMapping is { AllowUpdate: false })
            {
                DoesNotSupportUpdateValues.Add(fieldName, new KeyValuePair<object, object>(sourceValue, destinationValue));
            }
            else
            {
                // A field with no supported mapping, or one that fails additionalValidation, is
                // not updatable unless the caller forces evaluation or modification.
                if ((supportedDataSourceMapping is null || !(IsNew || supportedDataSourceMapping.AllowUpdate) || additionalValidation == false) // no modifications expected
                    && evaluateEvenIfFieldIsNotMapped != true && overwriteIsModified != true)
                {
                    DoesNotSupportUpdateValues.Add(fieldName, new KeyValuePair<object, object>(sourceValue, destinationValue));
                    return false;
                }

                // A null destination counts as a change even when the source is null too, which
                // happens when overwriteIsModified is true. ContainsKey keeps the first recorded
                // pair for a field.
                if ((destinationValue == null || !areValuesEqual) && additionalValidation != false
                    || overwriteIsModified == true)
                {
                    if (!ModifiedValues.ContainsKey(fieldName))
                    {
                        ModifiedValues.Add(fieldName, new KeyValuePair<object, object>(sourceValue, destinationValue));
                    }
                    return true;
                }

                // Values that are equal, or that fail validation when evaluation was forced, end
                // up here as unchanged.
                if (!UnchangedColumns.ContainsKey(fieldName))
                {
                    UnchangedColumns.Add(fieldName, new KeyValuePair<object, object>(sourceValue, destinationValue));
                }
            }

            return false;
        }

        public bool AddModificationInfo(string fieldName, object sourceValue, IList<object> newPossibleValueList)
        {
            // The destination is the single list entry equal to the source, or null when none
            // matches, which makes the field count as modified. SingleOrDefault throws if more
            // than one entry matches.
            return AddModificationInfo(
                fieldName,
                sourceValue,
                newPossibleValueList.SingleOrDefault(npv => npv.Equals(sourceValue)),
                additionalValidation: true,
                overwriteIsModified: null,
                evaluateEvenIfFieldIsNotMapped: false);
        }

        public void AddModificationInfo(string fieldName, object newValue)
        {
            // The call throws ArgumentNullException when fieldName or ImportOptions is null,
            // before the value is stored.
            GetSupportedDataSourceMapping(fieldName);
            if (!IsNew)
            {
                throw new NotSupportedException("For updated objects AddModificationInfo(string, object, object) should be called");
            }
            // Add throws if the field already has a new value.
            NewValues.Add(fieldName, newValue);
        }

        public DestinationSourceMapping GetSupportedDataSourceMapping(string fieldName)
        {
            // Throws for a null field name or a missing ImportOptions; otherwise it returns the
            // supported mapping, or null for an unknown field.
            return fieldName == null
                ? throw new ArgumentNullException(nameof(fieldName), @"Field name cannot be null.")
                : ImportOptions == null
                ? throw new ArgumentNullException(nameof(ImportOptions), @"ImportOptions cannot be null.")
                : ImportOptions.GetSupportedDataSourceMapping(fieldName);
        }

        public DestinationSourceMapping GetKnownDataSourceMapping(string fieldName)
        {
            return ImportOptions.GetKnownDataSourceMapping(fieldName);
        }
    }
}

// In the root namespace, so every import finds these forms without a using.
namespace Qualara.SyncTool
{
    using Qualara.SyncTool.Sync.BaseClasses;

    /// <summary>
    /// The other forms in which the imports call <see cref="BaseModificationInfo.AddModificationInfo(string, object, object, bool?, bool?, bool?)"/>,
    /// with named options. As extension methods they are only chosen when no instance form fits the call.
    /// Options that mean the comparison of the instance form are mapped onto it: a tolerance
    /// (<c>maximumDifference</c>, <c>delta</c> or a decimal fourth argument) makes a smaller numeric difference equal;
    /// <c>isModified</c> sets the result, <c>ignoreChangesDetection</c> records the field as unchanged,
    /// <c>additionalMandatoryMappingDependencyCondition</c> marks it modified; <c>forceChange</c> compares an unmapped field too;
    /// <c>isMandatory: false</c> leaves the field out, as does <c>canBeIgnored</c> with no source value;
    /// <c>isSupported: false</c> and <c>isReadOnly: true</c> record it as not updatable. The other options only describe
    /// the call and do not change the comparison.
    /// </summary>
    public static class BaseModificationInfoExtensions
    {
        public static bool AddModificationInfo(this BaseModificationInfo info, string fieldName = null, object sourceValue = null, object destValue = null,
            object trivialityLimit = null, bool? isSupported = null, bool? isReadOnly = null,
            decimal? maximumDifference = null, decimal? delta = null, bool? isMandatory = null, bool? isModified = null,
            bool? forceChange = null, bool? ignoreChangesDetection = null, bool? additionalMandatoryMappingDependencyCondition = null,
            bool? canBeIgnored = null, bool? isNotComparable = null, bool? geq = null, bool? warnOnError = null, bool? required = null,
            bool? ignoreCaseAndTrim = null, bool? isApplicable = null, bool? isDeleteOnly = null, bool? Modify = null, bool? Mandatory = null,
            bool? Skip = null, string valueName = null, object oldValue = null, object newValue = null, bool? showModification = null, bool? isMoney = null)
        {
            // The alias names fill the main parameters only when those were not given.
            fieldName ??= valueName;
            sourceValue ??= oldValue;
            destValue ??= newValue;
            // These exits come before anything is recorded, so such a field appears in no table.
            if (isMandatory == false || (canBeIgnored == true && sourceValue == null))
            {
                return false;
            }
            if (isSupported == false || isReadOnly == true)
            {
                // The indexer overwrites, so repeating the call for a field does not throw.
                info.DoesNotSupportUpdateValues[fieldName] = new KeyValuePair<object, object>(sourceValue, destValue);
                return false;
            }
            // maximumDifference wins over delta, and delta over a decimal trivialityLimit. For
            // example, trivialityLimit 0.5m gives a tolerance of 0.5, while trivialityLimit false
            // gives no tolerance.
            var tolerance = maximumDifference ?? delta ?? trivialityLimit as decimal?;
            // isModified wins. Otherwise ignoreChangesDetection true yields false (unchanged), and
            // failing that the dependency condition true yields true (modified).
            bool? overwriteIsModified = isModified
                ?? (ignoreChangesDetection == true ? false : additionalMandatoryMappingDependencyCondition == true ? true : null);
            // A boolean trivialityLimit becomes additionalValidation, so false rejects the value;
            // any other trivialityLimit leaves validation on.
            return info.Compare(fieldName, sourceValue, destValue, tolerance, trivialityLimit as bool? ?? true, overwriteIsModified, forceChange == true);
        }

        /// <summary>The form whose fourth argument is named <c>isValuesCreateInstead</c>: for a new row a mapped source value
        /// is recorded as a new value (what the create sends), not compared as an update (which AllowUpdate may block).</summary>
        public static bool AddModificationInfo(this BaseModificationInfo info, string fieldName, object sourceValue, object destinationValue,
            bool? isValuesCreateInstead, bool? overwriteIsModified = null, bool? evaluateEvenIfFieldIsNotMapped = false)
        {
            // Returns true only if the value was stored. A null source stores nothing, so the
            // result depends on whether the field already had a new value.
            if (isValuesCreateInstead == true && info.IsNew && info.GetSupportedDataSourceMapping(fieldName) != null && !Equals(sourceValue, destinationValue))
            {
                return info.AddNewInfo(fieldName, sourceValue).NewValues.ContainsKey(fieldName);
            }
            // Any other case falls back to the instance comparison with validation on.
            return info.AddModificationInfo(fieldName, sourceValue, destinationValue, true, overwriteIsModified, evaluateEvenIfFieldIsNotMapped);
        }

        /// <summary>The chained form (<c>isModification</c>, optionally <c>delta</c>): returns the info for the next call.</summary>
        public static BaseModificationInfo AddModificationInfo(this BaseModificationInfo info, string fieldName, object sourceValue, object destinationValue,
            bool isModification, decimal delta = 0)
        {
            // The comparison result is discarded, and the info is returned so that calls can be
            // chained.
            info.Compare(fieldName, sourceValue, destinationValue, delta, true, null, false);
            return info;
        }

        /// <summary>The form with <c>includeInComparison</c> and <c>isModification</c>, which only describe the call.</summary>
        public static bool AddModificationInfo(this BaseModificationInfo info, string fieldName, object sourceValue, object destinationValue,
            bool includeInComparison, bool isModification) =>
            info.Compare(fieldName, sourceValue, destinationValue, null, true, null, false);

        /// <summary>As above, with a tolerance.</summary>
        public static bool AddModificationInfo(this BaseModificationInfo info, string fieldName, object sourceValue, object destinationValue,
            decimal delta, bool includeInComparison, bool isModification) =>
            info.Compare(fieldName, sourceValue, destinationValue, delta, true, null, false);

        /// <summary>
        /// Chosen by calls that name their arguments valueName and newValue, which the instance
        /// form's parameter names do not match.
        /// </summary>
        public static BaseModificationInfo AddNewInfo(this BaseModificationInfo info, string valueName, object newValue) => info.AddNewInfo(valueName, newValue);

        private static bool Compare(this BaseModificationInfo info, string fieldName, object sourceValue, object destinationValue,
            decimal? tolerance, bool additionalValidation, bool? overwriteIsModified, bool evaluateEvenIfFieldIsNotMapped)
        {
            // As in the decimal form: a difference under the tolerance counts as equal, null counting as 0.
            if (tolerance is > 0 && IsNumberOrNull(sourceValue) && IsNumberOrNull(destinationValue)
                && Math.Abs(Convert.ToDecimal(sourceValue ?? 0m) - Convert.ToDecimal(destinationValue ?? 0m)) < tolerance)
            {
                // Example: source 9.999 as a double, destination 10m and tolerance 0.01 give a
                // difference of 0.001, so the destination becomes the source and the two compare
                // equal. A null source within tolerance of a small destination makes both null.
                destinationValue = sourceValue;
            }
            return info.AddModificationInfo(fieldName, sourceValue, destinationValue, additionalValidation, overwriteIsModified, evaluateEvenIfFieldIsNotMapped);
        }

        /// <summary>
        /// Only these numeric types take part in the tolerance; other values are compared exactly.
        /// </summary>
        private static bool IsNumberOrNull(object value) => value is null or decimal or double or float or int or long or short or byte;
    }
}
