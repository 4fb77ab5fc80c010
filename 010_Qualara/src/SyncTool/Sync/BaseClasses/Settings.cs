/*
 * Holds the sync tool's serializable configuration: credentials, global script parameters, named
 * parameter value sets, and an ordered list of step settings with one active step. Property
 * setters raise change notifications. Changing the platform, tenant, unit or user clears the
 * unserialized Token unless the static IsReadingFromIniFile flag is set. Assign reconciles this
 * instance with a loaded Settings object, changing the collections through UiBridge.OnUI, and then
 * points every step's GlobalResolver at ReplaceParameterValues. That resolver and the C#
 * expression variant replace <name> tokens without regard to letter case, and the typed getters
 * parse the resolved values of the active step.
 */
#nullable enable
namespace Qualara.SyncTool.Sync.BaseClasses
{
    using ExhaustiveMatching;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text.RegularExpressions;
    using Qualara.Core.Contract.Extensions;
    using Qualara.SyncTool.Common;

    /// <inheritdoc />
    [DataContract]
    public class Settings : NotificationProcess
    {
        /// <summary>
        /// Static and shared by all instances: while it is true, the credential setters leave Token
        /// untouched, so values can be loaded in any order without wiping a token.
        /// </summary>
        public static bool IsReadingFromIniFile;

        private string? _activeValueSetName;
        private bool _autoExecuteForAllValueSets;
        private string? _definitionIdentifier;
        private string? _organizationalUnit;
        private int _organizationalUnitId;
        private string? _targetPlatform;
        private string? _tenant;
        private string? _token;
        private string? _user;
        private int _userId;
        /// <summary>
        /// Initialised so ActiveStepSettings starts non-null; the setter can still store null
        /// through its null-forgiving assignment.
        /// </summary>
        private StepSettings _activeStepSettings = new();
        private ObservableCollection<StepSettings> _stepSettings = [];

        /// <summary>
        /// Global parameters for ps scripts, defined for all steps
        /// </summary>
        [DataMember]
        public ObservableCollection<GlobalParameterInfo> Parameters { get; set; } = [];

        /// <summary>
        /// Assign matches value sets by ValueSetName, and SingleOrDefault there throws if two sets
        /// in this collection share a name.
        /// </summary>
        [DataMember]
        public ObservableCollection<GlobalParameterValueSetInfo> ParameterValueSets { get; set; } = [];

        /// <summary>
        /// Starts with one empty step so a new instance never has an empty StepSettings list.
        /// </summary>
        public Settings()
        {
            StepSettings.Add(new StepSettings());
        }

        /// <summary>
        /// Returns null when there are no parameters and throws InvalidOperationException when
        /// there is more than one, so it only suits a collection holding a single entry.
        /// </summary>
        public GlobalParameterInfo? GetSingleOrDefaultParameter()
        {
            return Parameters.SingleOrDefault();
        }

        /// <summary>
        /// The same single-match rule applies to the predicate: zero matches give null, and two or
        /// more throw.
        /// </summary>
        public GlobalParameterInfo? GetSingleOrDefaultParameter(Func<GlobalParameterInfo, bool> predicate)
        {
            return Parameters.SingleOrDefault(predicate);
        }

        /// <summary>
        /// Add a parameter info to the parameter collection
        /// </summary>
        public void AddParameter(GlobalParameterInfo parameterInfo)
        {
            // Changes to the observable collection go through UiBridge.OnUI, the same route that
            // Assign and TryAddParameter use.
            UiBridge.OnUI(delegate
            {
                Parameters.Add(parameterInfo);
            }, false);
        }

        /// <summary>
        /// Remove a parameter info from the parameter collection
        /// </summary>
        public void RemoveParameter(GlobalParameterInfo parameterInfo)
        {
            UiBridge.OnUI(delegate
            {
                Parameters.Remove(parameterInfo);
            }, false);
        }

        /// <summary>
        /// Gets a snapshot list of parameters defined for the settings.
        /// </summary>
        /// <returns>A read-only list of parameters defined for the settings.</returns>
        public IReadOnlyList<GlobalParameterInfo> GetParametersReadOnlySnapshotList()
        {
            // ToList copies the current entries first, so the returned list does not change when
            // parameters are added or removed later.
            return Parameters.ToList().ToReadOnlyList();
        }

        /// <summary>
        /// Add a parameter value set info to the parameter value sets collection
        /// </summary>
        public void AddParameterValueSet(GlobalParameterValueSetInfo globalParameterValueSetInfo)
        {
            UiBridge.OnUI(delegate
            {
                ParameterValueSets.Add(globalParameterValueSetInfo);
            }, false);
        }

        /// <summary>
        /// Remove a parameter value set info from the parameter value sets collection
        /// </summary>
        public void RemoveParameterValueSet(GlobalParameterValueSetInfo globalParameterValueSetInfo)
        {
            UiBridge.OnUI(delegate
            {
                ParameterValueSets.Remove(globalParameterValueSetInfo);
            }, false);
        }

        /// <summary>
        /// Gets a snapshot list of parameter value sets defined for the settings.
        /// </summary>
        /// <returns>A read-only list of parameter value sets defined for the settings.</returns>
        public IReadOnlyList<GlobalParameterValueSetInfo> GetParameterValueSetsReadOnlySnapshotList()
        {
            return ParameterValueSets.ToList().ToReadOnlyList();
        }

        [DataMember]
        public string? ActiveValueSetName
        {
            get => _activeValueSetName;
            set
            {
                _activeValueSetName = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public bool AutoExecuteForAllValueSets
        {
            get => _autoExecuteForAllValueSets;
            set
            {
                _autoExecuteForAllValueSets = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// string.Equals here is ordinal and case-sensitive, so changing only the letter case still
        /// counts as a change and clears the token; the notification is raised even when the value
        /// is unchanged.
        /// </summary>
        [DataMember]
        public string? TargetPlatform
        {
            get => _targetPlatform;
            set
            {
                if (!string.Equals(_targetPlatform, value))
                {
                    _targetPlatform = value;
                    ClearTokenIfNeeded();
                }
                RaisePropertyChanged();
            }
        }


        [DataMember]
        public string? DefinitionIdentifier
        {
            get => _definitionIdentifier;
            set
            {
                _definitionIdentifier = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Follows the same clear-on-change rule as TargetPlatform.
        /// </summary>
        [DataMember]
        public string? Tenant
        {
            get => _tenant;
            set
            {
                if (!string.Equals(_tenant, value))
                {
                    _tenant = value;
                    ClearTokenIfNeeded();
                }
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public string? OrganizationalUnit
        {
            get => _organizationalUnit;
            set
            {
                if (!string.Equals(_organizationalUnit, value))
                {
                    _organizationalUnit = value;
                    ClearTokenIfNeeded();
                }
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Not checked for change: setting either id never clears the token, unlike the name
        /// properties.
        /// </summary>
        [DataMember]
        public int OrganizationalUnitId
        {
            get => _organizationalUnitId;
            set
            {
                _organizationalUnitId = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public string? User
        {
            get => _user;
            set
            {
                if (!string.Equals(_user, value))
                {
                    _user = value;
                    ClearTokenIfNeeded();
                }
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public int UserId
        {
            get => _userId;
            set
            {
                _userId = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Excluded from the data contract, so the token is never written out with the other
        /// settings.
        /// </summary>
        [IgnoreDataMember]
        public string? Token
        {
            get => _token;
            set
            {
                _token = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public ObservableCollection<StepSettings> StepSettings
        {
            get => _stepSettings;
            set
            {
                _stepSettings = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Index into StepSettings, not serialized; GetSelectedStepSettings resets it to 0 when it
        /// falls outside the list.
        /// </summary>
        [IgnoreDataMember]
        public int ActiveStepNo { get; set; }

        /// <summary>
        /// Assigning a step also points its GlobalResolver at this instance's
        /// ReplaceParameterValues, so the step resolves &lt;name&gt; tokens against the current
        /// global parameters; notifications for both this property and StepSettings are raised.
        /// </summary>
        public StepSettings? ActiveStepSettings
        {
            get => _activeStepSettings;
            set
            {
                _activeStepSettings = value!;
                if (value is not null)
                    value.GlobalResolver = ReplaceParameterValues;
                RaisePropertyChanged();
                RaisePropertyChanged("StepSettings");
            }
        }

        /// <summary>
        /// Clears the token when a credential-related value changes, except while reading from the ini file.
        /// </summary>
        private void ClearTokenIfNeeded()
        {
            if (IsReadingFromIniFile) return;
            // Stores an empty string rather than null; the Token setter raises its own
            // notification.
            Token = "";
        }

        /// <summary>
        /// Order matters: credentials come first, the source is normalised by
        /// UpgradeEarlierVersionsOfSettings before its collections are read, and resolvers are
        /// wired only after every step object exists and has been assigned.
        /// </summary>
        public void Assign(Model model, Settings settings)
        {
            SetCredentials(settings);
            AutoExecuteForAllValueSets = settings.AutoExecuteForAllValueSets;
            DefinitionIdentifier = settings.DefinitionIdentifier;
            model.Logger.Debug("Settings.Assign.UpgradeEarlierVersionsOfSettings");
            UpgradeEarlierVersionsOfSettings(settings);
            AdjustParametersCollectionOnUiBridge(model, settings);
            AdjustParamterValuesSetsCollectionOnUiBridge(model, settings);
            model.Logger.Debug("settings.ActiveStepSettings");
            var newStepSettings = new StepSettings();
            // Set before Assign so the new active step is already wired to this instance's
            // resolver when it copies the source step.
            ActiveStepSettings = newStepSettings;
            newStepSettings.Assign(model, settings.ActiveStepSettings!);
            // Resizing first guarantees that every index of the source list exists here, so the
            // loop below can copy step i onto StepSettings[i].
            AdjustStepSettingsCollectionOnUiBridge(model, settings);
            model.Logger.Debug("settings.StepSettings.Assign");
            foreach (var step in settings.StepSettings)
            {
                var i = settings.StepSettings.IndexOf(step);
                StepSettings[i]?.Assign(model, step);
            }
            // Steps created during resizing have no resolver yet; this call covers them as well as
            // the active step.
            WireGlobalResolvers();
            // Runs last so the application root parameter is present again even if the
            // reconciliation above removed it.
            SetSystemKnownParameters();
            model.Logger.Debug(model.ToString());
        }
        private void AdjustParametersCollectionOnUiBridge(Model model, Settings settings)
        {
            UiBridge.OnUI(delegate
            {
                // Removes each local parameter whose name is absent from the source while keeping
                // system-known names. Because All is true over an empty sequence, an empty source
                // list removes every parameter, known ones included. Example: local {A, B,
                // application root} with source {A} removes only B.
                Parameters.RemoveAll(par => settings.Parameters.All(ssParameter => ssParameter.ParameterName != par.ParameterName && !SystemKnownGlobalParameterNames.GetKnownParameterNames().Contains(par.ParameterName)));
                model.Logger.Debug("settings.Parameters");
                foreach (var par in settings.Parameters.ToList())
                {
                    // SingleOrDefault throws if two local parameters share a name, so names must
                    // stay unique; TryAddParameter keeps to that rule.
                    var existingParameter = Parameters.SingleOrDefault(d => d.ParameterName == par.ParameterName);
                    if (existingParameter == null)
                    {
                        // IsMandatory and ParameterType are taken from the source only for new
                        // entries; existing entries keep their own and receive only the value.
                        existingParameter = new GlobalParameterInfo
                        {
                            ParameterName = par.ParameterName,
                            IsMandatory = par.IsMandatory,
                            ParameterType = par.ParameterType
                        };
                        Parameters.Add(existingParameter);
                    }
                    existingParameter.ParameterValue = par.ParameterValue;
                }
            }, false);
        }

        private void AdjustStepSettingsCollectionOnUiBridge(Model model, Settings settings)
        {
            UiBridge.OnUI(delegate
            {
                // Pads with empty steps or trims from the end until the counts match; the steps
                // that remain are overwritten later by the per-index Assign. Example: with 3 local
                // steps and 1 source step, the last two are removed.
                while (StepSettings.Count < settings.StepSettings.Count)
                {
                    StepSettings.Add(new StepSettings());
                }
                model.Logger.Debug("settings.StepSettings");
                while (StepSettings.Count > settings.StepSettings.Count)
                {
                    StepSettings.Remove(StepSettings.Last());
                }
            }, false);
        }

        private void SetSystemKnownParameters()
        {
            // The value is the root of the application's base directory as returned by
            // Path.GetPathRoot, and it is rewritten on every Assign.
            TryAddParameter(SystemKnownGlobalParameterNames.ApplicationRootDirectory).ParameterValue
                = Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Tries to add a parameter with a specified name. As part of the method, parameter duplication is ensured.
        /// </summary>
        /// <param name="parameterName">The name of the parameter to be added if it does not exist already.</param>
        /// <returns>Parameter handle.</returns>
        public GlobalParameterInfo TryAddParameter(string parameterName)
        {
            // The delegate captures the result, so the returned handle relies on OnUI having run
            // the delegate before it returns.
            GlobalParameterInfo? result = null;
            UiBridge.OnUI(delegate
            {
                // Adds only when no parameter has this exact name, so repeated calls return the
                // same instance; the match is case-sensitive, unlike token substitution.
                if (Parameters.All(par => par.ParameterName != parameterName))
                {
                    Parameters.Add(new GlobalParameterInfo { ParameterName = parameterName });
                }
                result = Parameters.First(par => par.ParameterName == parameterName);
            }, false);
            return result!;
        }

        private void AdjustParamterValuesSetsCollectionOnUiBridge(Model model, Settings settings)
        {
            UiBridge.OnUI(delegate
            {
                // if a value set is not part of the settings list it must be removed
                ParameterValueSets.RemoveAll(pvs => settings.ParameterValueSets.All(sPvs => sPvs.ValueSetName != pvs.ValueSetName));
                model.Logger.Debug("settings.ParameterValueSets");
                foreach (var parameterValueSet in settings.ParameterValueSets.ToList())
                {
                    // Matched by exact ValueSetName; for an existing set only Values is replaced.
                    var existingParameterValueSetInfo =
                        ParameterValueSets.SingleOrDefault(d => d.ValueSetName == parameterValueSet.ValueSetName);
                    if (existingParameterValueSetInfo == null)
                    {
                        existingParameterValueSetInfo = new GlobalParameterValueSetInfo
                        {
                            ValueSetName = parameterValueSet.ValueSetName,
                            Values = parameterValueSet.Values
                        };
                        ParameterValueSets.Add(existingParameterValueSetInfo);
                    }
                    existingParameterValueSetInfo.Values = parameterValueSet.Values;
                }
            }, false);
        }

        public void SetCredentials(Settings settings)
        {
            // A source without a token leaves every current credential field unchanged and only
            // records the flag on Model.
            Model.SettingFileHasCredentials = !string.IsNullOrEmpty(settings.Token);
            if (!Model.SettingFileHasCredentials)
            {
                return;
            }
            // Token is assigned last: each setter above may clear it when its value changes, and
            // the final assignment restores the source token.
            TargetPlatform = settings.TargetPlatform;
            Tenant = settings.Tenant;
            OrganizationalUnit = settings.OrganizationalUnit;
            OrganizationalUnitId = settings.OrganizationalUnitId;
            User = settings.User;
            UserId = settings.UserId;
            Token = settings.Token;
        }

        /// <summary>
        /// Changes the source, not this instance, replacing missing collections and an out-of-range
        /// ActiveStepNo so Assign can read them without null checks. Example: ActiveStepNo 4 with
        /// two steps becomes 0.
        /// </summary>
        private static void UpgradeEarlierVersionsOfSettings(Settings settings)
        {
            if (settings.StepSettings == null)
            {
                settings.StepSettings = [new StepSettings()];
            }
            if (settings.ActiveStepNo >= settings.StepSettings.Count)
            {
                settings.ActiveStepNo = 0;
            }
            settings.ParameterValueSets ??= [];
            settings.Parameters ??= [];
        }

        /// <summary>
        /// Appends a copy of the active step and selects it. The Guid is set after the copy so the
        /// new step ends up with its own value whatever Assign copied.
        /// </summary>
        public void AddStep(Model model)
        {
            var newStepSettings = new StepSettings();
            StepSettings.Add(newStepSettings);
            newStepSettings.Assign(model, ActiveStepSettings!);
            ActiveStepNo = StepSettings.IndexOf(newStepSettings);
            newStepSettings.Guid = Guid.NewGuid();
        }

        public void RemoveStep()
        {
            // The last remaining step is never removed; after a removal the first step is
            // selected.
            if (StepSettings.Count <= 1) return;
            var stepSettings = GetSelectedStepSettings();
            StepSettings.Remove(stepSettings);
            ActiveStepNo = 0;
        }

        /// <summary>
        /// Fills the existing active step in place rather than replacing it, clearing its Guid
        /// first.
        /// </summary>
        public void AssignActiveStep(Model model, StepSettings step)
        {
            var activeStepSettings = EnsureActiveStepSettings();
            activeStepSettings.Guid = Guid.Empty;
            activeStepSettings.Assign(model, step);
        }

        /// <summary>
        /// Creating the step through the ActiveStepSettings setter also wires its resolver.
        /// </summary>
        private StepSettings EnsureActiveStepSettings()
        {
            if (ActiveStepSettings is { } current)
            {
                return current;
            }

            var newStepSettings = new StepSettings();
            ActiveStepSettings = newStepSettings;
            return newStepSettings;
        }

        /// <summary>
        /// An out-of-range index falls back to the first step, adding the active step or a new one
        /// if the list is empty. Example: with three steps and ActiveStepNo 5, it returns step 0
        /// and sets ActiveStepNo to 0.
        /// </summary>
        public StepSettings GetSelectedStepSettings()
        {
            if (ActiveStepNo >= 0 && ActiveStepNo < StepSettings.Count)
                return StepSettings[ActiveStepNo];
            ActiveStepNo = 0;
            if (StepSettings.Count == 0)
                StepSettings.Add(ActiveStepSettings ?? new StepSettings());
            return StepSettings[0];
        }

        public void ClearGuids()
        {
            ActiveStepNo = 0;
            EnsureActiveStepSettings().Guid = Guid.Empty;
            foreach (var step in StepSettings)
            {
                step.Guid = Guid.Empty;
            }
        }


        /// <summary>
        /// Works on a snapshot; SingleOrDefault throws if the name occurs twice, and the match is
        /// case-sensitive.
        /// </summary>
        public GlobalParameterInfo? GetGlobalParameter(string parameterName)
        {
            return GetParametersReadOnlySnapshotList().SingleOrDefault(p => p.ParameterName == parameterName);
        }

        private void WireGlobalResolvers()
        {
            if (ActiveStepSettings != null)
                ActiveStepSettings.GlobalResolver = ReplaceParameterValues;

            foreach (var step in StepSettings)
            {
                if (step != null)
                    step.GlobalResolver = ReplaceParameterValues;
            }
        }

        /// <summary>
        /// Replaces each global parameter's &lt;name&gt; token in collection order, ignoring letter
        /// case, with its value or an empty string, then passes the text to
        /// RuntimeParameterTokens.Resolve. Parameters whose trimmed name is blank are skipped.
        /// Example: Env = prod turns db_&lt;ENV&gt; into db_prod. A value that contains another
        /// token is expanded only if that parameter comes later in the list.
        /// </summary>
        public string? ReplaceParameterValues(string? inputString)
        {
            if (inputString == null)
                return null;

            foreach (var param in Parameters)
            {
                var key = param.ParameterName?.Trim();
                if (string.IsNullOrEmpty(key)) continue;
                inputString = ReplaceIgnoreCase(inputString, "<" + key + ">", param.ParameterValue ?? "");
            }

            return RuntimeParameterTokens.Resolve(inputString);
        }

        /// <summary>
        /// Substitutes global and active-step parameter tokens (including any <c>&lt;name&gt;</c>,
        /// not only <c>TimeStamp</c>) for inline C# script expressions.
        /// </summary>
        public string? ReplaceParameterValuesInCSharpExpression(string? expression)
        {
            // Without a '<' no token can occur, so the expression is returned unchanged and no
            // regex is built.
            if (string.IsNullOrEmpty(expression) || expression.IndexOf('<') < 0)
            {
                return expression;
            }

            var parameterNames = GetSubstitutableParameterNames().ToList();
            if (parameterNames.Count == 0)
            {
                return expression;
            }

            // Escaped names are joined into one alternation, and each match is replaced by a
            // quoted literal of the looked-up value, or "" when none is found. Substring strips
            // the brackets, so <dir> becomes dir. Example: Dir = C:\temp turns Path.Combine(<dir>,
            // "x") into Path.Combine("C:\\temp", "x").
            var pattern = string.Join("|", parameterNames.Select(n => Regex.Escape("<" + n + ">")));
            return Regex.Replace(
                expression,
                pattern,
                m => ToCSharpStringLiteral(GetParameterValueOrNull(m.Value.Substring(1, m.Value.Length - 2)) ?? ""),
                RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Lazily yields trimmed non-empty names, global ones first; ToList copies each collection
        /// before it is iterated, and duplicate names simply repeat in the pattern.
        /// </summary>
        private IEnumerable<string> GetSubstitutableParameterNames()
        {
            foreach (var param in Parameters.ToList())
            {
                var key = param.ParameterName?.Trim();
                if (!string.IsNullOrEmpty(key)) yield return key!;
            }

            if (ActiveStepSettings is { } step)
            {
                foreach (var param in step.Parameters.ToList())
                {
                    var key = param.ParameterName?.Trim();
                    if (!string.IsNullOrEmpty(key)) yield return key!;
                }
            }
        }

        /// <summary>
        /// A global parameter wins only when its value is non-null; otherwise the active step's
        /// parameter with the same name, ignoring letter case, is used.
        /// </summary>
        private string? GetParameterValueOrNull(string parameterName)
        {
            var global = Parameters.FirstOrDefault(p =>
                string.Equals(p.ParameterName?.Trim(), parameterName, StringComparison.OrdinalIgnoreCase));
            if (global?.ParameterValue is { } globalValue)
            {
                return globalValue;
            }

            var step = ActiveStepSettings;
            if (step is null)
            {
                return null;
            }

            var stepParam = step.Parameters.FirstOrDefault(p =>
                string.Equals(p.ParameterName?.Trim(), parameterName, StringComparison.OrdinalIgnoreCase));
            return stepParam?.ParameterValue;
        }

        /// <summary>
        /// The backslash is escaped first so that the backslashes added for quotes and line breaks
        /// are not doubled again; other control characters such as tab pass through unchanged.
        /// </summary>
        private static string ToCSharpStringLiteral(string value)
        {
            var escaped = value
                .Replace("\\", "\\\\")
                .Replace("\"", "\\\"")
                .Replace("\r", "\\r")
                .Replace("\n", "\\n");
            return "\"" + escaped + "\"";
        }

        /// <summary>
        /// Scanning resumes after each replaced occurrence, so text inserted from newValue is never
        /// searched again and a value containing the token cannot loop. Example:
        /// a&lt;X&gt;b&lt;x&gt; with &lt;x&gt; replaced by 1 gives a1b1.
        /// </summary>
        private static string ReplaceIgnoreCase(string input, string oldValue, string newValue)
        {
            if (string.IsNullOrEmpty(input) || string.IsNullOrEmpty(oldValue))
                return input;

            var idx = input.IndexOf(oldValue, StringComparison.OrdinalIgnoreCase);
            if (idx < 0)
                return input;

            var sb = new System.Text.StringBuilder(input.Length);
            var pos = 0;
            while (idx >= 0)
            {
                sb.Append(input, pos, idx - pos);
                sb.Append(newValue);
                pos = idx + oldValue.Length;
                idx = input.IndexOf(oldValue, pos, StringComparison.OrdinalIgnoreCase);
            }

            sb.Append(input, pos, input.Length - pos);
            return sb.ToString();
        }


        /// <summary>
        /// The step's value passes through ReplaceParameterValues, so every typed getter below
        /// parses text with global and runtime tokens already replaced; a null ActiveStepSettings
        /// gives null.
        /// </summary>
        private string? GetActiveStepRawParameterValue(string parameterName)
        {
            if (ActiveStepSettings is not { } step)
            {
                return null;
            }
            
            return ReplaceParameterValues(step.GetParameterValue(parameterName));
        }

        /// <summary>
        /// Resolved parameter value from the active step.
        /// </summary>
        public string? GetActiveStepParameterValue(string parameterName)
        {
            return GetActiveStepRawParameterValue(parameterName);
        }

        /// <summary>
        /// The value "1" counts as true; otherwise bool.TryParse accepts true or false in any
        /// letter case, and anything else, including null, yields defaultValue. Example: yes
        /// returns defaultValue.
        /// </summary>
        public bool GetActiveStepBooleanParameterValue(string parameterName, bool defaultValue = false)
        {
            var raw = GetActiveStepRawParameterValue(parameterName)?.Trim();
            if (raw == "1")
                return true;
            return bool.TryParse(raw, out var result) ? result : defaultValue;
        }

        /// <summary>
        /// DateTime.Parse uses the current culture and throws when the value is missing or cannot
        /// be parsed, unlike the OrDefault variant below.
        /// </summary>
        public DateTime GetActiveStepDateTime(string parameterName)
        {
            return DateTime.Parse(GetActiveStepRawParameterValue(parameterName)!);
        }

        public DateTime? GetActiveStepDateTimeOrDefaultParameterValue(string parameterName, DateTime? defaultValue = null)
        {
            return DateTime.TryParse(GetActiveStepRawParameterValue(parameterName), out var dateTime)
                ? dateTime
                : defaultValue;
        }

        /// <summary>
        /// int.MinValue is returned for a missing or unparseable value, so callers must test for
        /// that sentinel rather than for zero.
        /// </summary>
        public int GetActiveStepIntParameterValue(string parameterName)
        {
            return int.TryParse(GetActiveStepRawParameterValue(parameterName), out var result) ? result : int.MinValue;
        }

        public int? GetActiveStepIntOrNullParameterValue(string parameterName)
        {
            return int.TryParse(GetActiveStepRawParameterValue(parameterName), out var result) ? result : null;
        }
    }
}
