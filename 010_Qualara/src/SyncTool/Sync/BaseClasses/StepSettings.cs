/*
 * Holds the settings of one sync step (file or SQL input source, file format options, query,
 * column mappings, parameters and option objects), serialized as a data contract and raising
 * change notifications for each edit. Setting FileName splits off the directory, infers FileType
 * from the extension, may overwrite TableName and recomputes ConnectionString. Setting a
 * ConnectionString that contains certain markers turns SqlMode on, which empties FileName and
 * forces the SQL type. Assign copies another step's settings into this one after checking that the
 * two Guids agree; it orders the setters so that derived values are settled last, merges mappings
 * and parameters by key, and rebuilds the mapping lookup. Parameter getters pass raw values
 * through a global resolver and then credential resolution, and ToString builds a one-line dump
 * for logging.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml;
using System.Xml.Serialization;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using ExhaustiveMatching;
using SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Sync.BaseClasses;

[DataContract]
public class StepSettings : NotificationProcess
{
    /// <summary>
    /// Shared by every instance, keyed by raw action name; LocalizedActionName reads it and falls
    /// back to the raw name when there is no entry.
    /// </summary>
    public static ConcurrentDictionary<string, string> ActionNamesLocalized = new();
    /// <summary>
    /// The field itself is the data member, so loading writes it directly and the ActionInstanceNo
    /// setter's notifications do not run.
    /// </summary>
    [DataMember] private int _actionInstanceNo;

    private string _actionName;
    private string _additionalWhere;

    private bool _autoUpdateQuery = true;
    /// <summary>
    /// Passed verbatim as CharacterSet into the text-file connection string built by
    /// CalculateConnectionString.
    /// </summary>
    private string _characterSet = "65001";
    private string _connectionString;
    private string _csvColumnSetup;
    private string _customActionName;
    private string _decimalSeparator = "";
    private string _delimiter = ";";
    private string _directoryName;
    private bool _enabled = true;
    private string _fileName;
    private FileType _fileType;
    private bool _firstRowIsHeader = true;
    /// <summary>
    /// Passed verbatim as IMEX into the Excel connection string.
    /// </summary>
    private string _imex = "0";
    private string _query;
    private bool _sqlMode;
    private string _stepName;
    private string _tableName;
    /// <summary>
    /// Identifies the step across copies; Assign refuses to merge two settings objects whose
    /// non-empty Guids differ.
    /// </summary>
    [DataMember] public Guid Guid;

    private int _previewCount = 10_000;

    /// <summary>
    /// Not a data member either, so it is lost on data-contract round trips as well as in XML.
    /// </summary>
    [XmlIgnore]
    public string IdentifierName;
    
    /// <summary>
    /// Created lazily by the FixedWidthFields getter and serialized through FixedWidthFieldsData.
    /// </summary>
    private List<FixedWidthField> _fixedWidthFields;
    private bool _useNativeFileProvider;
    /// <summary>
    /// Null unless both parts are set, e.g. DirectoryName "C:\in" and FileName "a.csv" give
    /// "C:\in\a.csv".
    /// </summary>
    public string FullPath => DirectoryName != null && FileName != null ? Path.Combine(DirectoryName, FileName) : null;
    
    [DataMember]
    public int PreviewCount {
        get => _previewCount;
        set {
            _previewCount = value;
            RaisePropertyChanged(nameof(PreviewCount));
        }
    }
    
    [DataMember]
    public string DirectoryName
    {
        get => _directoryName;
        set
        {
            _directoryName = value;
            RaisePropertyChanged(nameof(DirectoryName));
        }
    }

    public ParameterInfo GetParameterInfo(string parameterName)
    {
        // SingleOrDefault returns null when no parameter has the name and throws if two parameters
        // share it.
        return Parameters.SingleOrDefault(p => p.ParameterName == parameterName);
    }

    /// <summary>
    /// Optional hook for resolving global values; it is not serialized and is skipped when null.
    /// </summary>
    [IgnoreDataMember]
    internal Func<string, string> GlobalResolver { get; set; }
    public string GetParameterValue(string parameterName)
    {
        // A missing parameter yields a null raw value that still goes through every resolution
        // step below.
        var raw = GetParameterInfo(parameterName)?.ParameterValue;
        // Globals are resolved first, so a global value may itself be a credential reference that
        // the next two steps resolve.
        var withGlobals = GlobalResolver != null ? GlobalResolver(raw) : raw;
        var withCred = CredentialManager.ResolveIfCredRef(withGlobals);
        return CredentialManager.ResolveConnectionStringPassword(withCred);
    }

    public bool GetBooleanParameterValue(string parameterName)
    {
        var parameterValue = GetParameterValue(parameterName);
        // bool.TryParse ignores case, so "True" and "true" both give true; a missing or unparsable
        // value gives false.
        return bool.TryParse(parameterValue, out var b) && b;
    }

    public DateTime? GetDateTimeParameterValueOrNull(string parameterName)
    {
        var parameterValue = GetParameterValue(parameterName);
        // Parsed with the current culture; an unparsable or missing value gives null.
        return DateTime.TryParse(parameterValue, out var dt) ? dt : null;
    }

    public int? GetIntParameterValueOrNull(string parameterName)
    {
        var parameterValue = GetParameterValue(parameterName);
        // Only whole numbers parse, so "12.5" or an empty value gives null.
        return int.TryParse(parameterValue, out var intVal) ? intVal : null;
    }

    [DataMember]
    public string FileName
    {
        get => _fileName;
        set
        {
            // Reassigning the same name returns early, so type inference, the TableName overwrite
            // and the connection-string rebuild only happen on a real change.
            if (value == _fileName)
                return;

            // A name with a directory part is split, e.g. "C:\in\data.XLSX" sets DirectoryName
            // "C:\in" and FileName "data.XLSX"; a bare name keeps the current DirectoryName.
            var s = !string.IsNullOrWhiteSpace(value) ? System.IO.Path.GetDirectoryName(value) : null;
            if (!String.IsNullOrEmpty(s))
            {
                // Written to the field, bypassing the DirectoryName setter, so its change is
                // announced explicitly further down.
                _directoryName = s;
                _fileName = System.IO.Path.GetFileName(value);
            }
            else
            {
                _fileName = value;
            }

            FileExt = !string.IsNullOrWhiteSpace(_fileName)
                ? System.IO.Path.GetExtension(_fileName)
                : null;

            if (!string.IsNullOrEmpty(_fileName))
            {
                // Matching ignores case, so ".XLSX" gives Excel; any other extension gives CSV
                // unless the step is already FixedWidth, which keeps a fixed-width layout on text
                // files.
                if (new[] { ".xls", ".xlsx" }.ToList().Contains(FileExt, StringComparer.OrdinalIgnoreCase))
                    FileType = FileType.Excel;
                else if (string.Equals(FileExt, ".xml", StringComparison.OrdinalIgnoreCase))
                    FileType = FileType.Xml;
                else if (_fileType != FileType.FixedWidth)
                    FileType = FileType.CSV;

                // For CSV and XML the file name becomes the table name, replacing any earlier
                // TableName; Excel steps keep theirs.
                if (FileType is FileType.CSV or FileType.Xml or FileType.SQL)
                    TableName = _fileName;
            }
            else
            {
                // Written to the field rather than the FileType setter, so SetFileTypeString is
                // not run and the string is set by hand.
                _fileType = FileType.None;
                FileTypeString = "None";
            }

            // Returns early in SQL mode, so in that mode an empty file name leaves
            // ConnectionString untouched.
            CalculateConnectionString();

            RaisePropertyChanged(nameof(FileMode));
            RaisePropertyChanged(nameof(FullPath));
            RaisePropertyChanged(nameof(DirectoryName));
            RaisePropertyChanged(nameof(FileExt));
            RaisePropertyChanged(nameof(FileType));
            RaisePropertyChanged(nameof(FileTypeString));
            RaisePropertyChanged(nameof(IsCsv));
            RaisePropertyChanged(nameof(IsExcel));
            RaisePropertyChanged(nameof(HasInputSource));
        }
    }

    [DataMember]
    public FileType FileType
    {
        get => _fileType;
        set
        {
            // There is no equality check, so every assignment, including ones made by the FileName
            // setter, raises the full set of notifications.
            _fileType = value;
            SetFileTypeString();

            RaisePropertyChanged(nameof(FileType));
            RaisePropertyChanged(nameof(FileTypeString));
            RaisePropertyChanged(nameof(IsCsv));
            RaisePropertyChanged(nameof(IsFixedWidth));
            RaisePropertyChanged(nameof(IsTextFile));
            RaisePropertyChanged(nameof(SupportsNativeProvider));
            RaisePropertyChanged(nameof(IsNativeFile));
            RaisePropertyChanged(nameof(ShowSqlInput));
            RaisePropertyChanged(nameof(ShowExcelOleDbOptions));
        }
    }

    /// <summary>
    /// Derived only in the FileName setter; it stays null for blank names.
    /// </summary>
    public string FileExt { get; private set; }
    public string FileTypeString { get; private set; }

    [DataMember]
    public string Delimiter
    {
        get => _delimiter;
        set
        {
            if (value == _delimiter)
                return;
            _delimiter = value;
            RaisePropertyChanged(nameof(Delimiter));
        }
    }

    [DataMember]
    public string DecimalSeparator
    {
        get => _decimalSeparator;
        set
        {
            if (value == _decimalSeparator)
                return;
            _decimalSeparator = value;
            RaisePropertyChanged(nameof(DecimalSeparator));
        }
    }

    [DataMember]
    public bool FirstRowIsHeader
    {
        get => _firstRowIsHeader;
        set
        {
            if (value == _firstRowIsHeader)
                return;
            _firstRowIsHeader = value;
            RaisePropertyChanged(nameof(FirstRowIsHeader));
        }
    }

    [DataMember]
    public bool UseNativeFileProvider
    {
        get => _useNativeFileProvider;
        set
        {
            if (value == _useNativeFileProvider)
                return;
            _useNativeFileProvider = value;
            RaisePropertyChanged(nameof(UseNativeFileProvider));
            RaisePropertyChanged(nameof(IsNativeFile));
            RaisePropertyChanged(nameof(ShowSqlInput));
            RaisePropertyChanged(nameof(ShowExcelOleDbOptions));
        }
    }

    /// <summary>
    /// Only these three types have an OLE DB path that the native provider can replace.
    /// </summary>
    public bool SupportsNativeProvider => FileType is FileType.CSV or FileType.Excel or FileType.FixedWidth;

    /// <summary>
    /// XML and SQL sources are always handled natively. CSV, Excel and fixed-width are handled natively
    /// only when the native provider is switched on.
    /// </summary>
    public bool IsNativeFile
    {
        get
        {
            return FileType is FileType.Xml or FileType.SQL ||
                   (_useNativeFileProvider && SupportsNativeProvider);
        }
    }

    /// <summary>
    /// True whenever the file goes through OLE DB, i.e. CSV, Excel or fixed width with the native
    /// provider off.
    /// </summary>
    public bool ShowSqlInput => !IsNativeFile;
    public bool ShowExcelOleDbOptions => FileType == FileType.Excel && !IsNativeFile;
    /// <summary>
    /// False only in file mode while FileName is blank.
    /// </summary>
    public bool HasInputSource => SqlMode || !string.IsNullOrWhiteSpace(FileName);

    public List<FixedWidthField> FixedWidthFields
    {
        // Never returns null: the first read creates an empty list, without a change notification.
        get => _fixedWidthFields ??= new List<FixedWidthField>();
        set
        {
            _fixedWidthFields = value;
            RaisePropertyChanged(nameof(FixedWidthFields));
        }
    }

    /// <summary>
    /// Serialized under the public property's name; an empty list is written as null and, with
    /// EmitDefaultValue off, is left out entirely.
    /// </summary>
    [DataMember(Name = nameof(FixedWidthFields), EmitDefaultValue = false)]
    private List<FixedWidthField> FixedWidthFieldsData
    {
        get => _fixedWidthFields is { Count: > 0 } ? _fixedWidthFields : null;
        // Loading assigns the field directly, with no notification.
        set => _fixedWidthFields = value;
    }

    [DataMember]
    public string CsvColumnSetup
    {
        get => _csvColumnSetup;
        set
        {
            if (value == _csvColumnSetup)
                return;
            _csvColumnSetup = value;
            RaisePropertyChanged(nameof(CsvColumnSetup));
        }
    }

    [DataMember]
    public string CharacterSet
    {
        get => _characterSet;
        set
        {
            if (value == _characterSet)
                return;
            _characterSet = value;
            RaisePropertyChanged(nameof(CharacterSet));
        }
    }

    [DataMember]
    public string ActionName
    {
        get => _actionName;
        set
        {
            if (value == _actionName)
                return;
            _actionName = value;
            RaisePropertyChanged(nameof(ActionName));
            RaisePropertyChanged(nameof(FullActionName)); 
            RaisePropertyChanged(nameof(LocalizedActionName)); 
        }
    }

    /// <summary>
    /// E.g. "Import" with no dictionary entry stays "Import"; a null action name gives "".
    /// </summary>
    public string LocalizedActionName => (_actionName != null &&  ActionNamesLocalized.TryGetValue(_actionName, out var localizedActionName)
        ? localizedActionName
        : _actionName) ??"";

    /// <summary>
    /// E.g. localized name "Import", instance 2, step "Orders" gives "Import (2) Orders".
    /// </summary>
    public string FullActionName => $"{LocalizedActionName} ({ActionInstanceNo}) {StepName}";
    

    [DataMember]
    public bool Enabled
    {
        get => _enabled;
        set
        {
            if (value == _enabled)
                return;
            _enabled = value;
            RaisePropertyChanged(nameof(Enabled));
        }
    }

    /// <summary>
    /// The backing field is declared further down, beside Parameters.
    /// </summary>
    [DataMember]
    public string OverwriteParameterFile {
        get { return _overwriteParameterFile; }
        set
        {
            if (_overwriteParameterFile == value)
                return;
            _overwriteParameterFile = value;
            RaisePropertyChanged(nameof(OverwriteParameterFile));
        }
    }
    
    [DataMember]
    public string CustomActionName {
        get => _customActionName;
        set
        {
            if (value == _customActionName)
                return;
            _customActionName = value;
            RaisePropertyChanged(nameof(CustomActionName));
        }
    }

    [DataMember]
    public string TableName
    {
        get => _tableName;
        set
        {
            if (value == _tableName)
                return;
            _tableName = value;
            RaisePropertyChanged(nameof(TableName));
        }
    }

    [DataMember]
    public bool SqlMode
    {
        get => _sqlMode;
        set
        {
            // The field changes first, so the FileName setter's call to CalculateConnectionString
            // already sees SQL mode and returns early instead of building a file connection
            // string.
            if (value != _sqlMode)
            {
                _sqlMode = value;
                // Switching on empties FileName, which resets the type to None before SQL is set
                // on the next line.
                if (value)
                    FileName = "";
                // This line and the next run on every change of the flag, in either direction.
                FileType = FileType.SQL;
                AutoUpdateQuery = false;
            }

            // These notifications are raised even when the value did not change.
            RaisePropertyChanged(nameof(SqlMode));
            RaisePropertyChanged(nameof(FileMode));
            RaisePropertyChanged(nameof(HasInputSource));
        }
    }

    public bool FileMode => !SqlMode;

    [DataMember]
    public string Imex
    {
        get => _imex;
        set
        {
            if (value == _imex)
                return;
            _imex = value;
            RaisePropertyChanged(nameof(Imex));
        }
    }

    [DataMember]
    public string ConnectionString
    {
        get => _connectionString;
        set
        {
            if (value == _connectionString)
                return;
            _connectionString = value;
            // Contains is ordinal and case-sensitive; the ACE strings built by
            // CalculateConnectionString hold neither marker, so they never switch SQL mode on.
            if (!string.IsNullOrWhiteSpace(_connectionString))
                if (_connectionString.Contains("MSOLEDBSQL") || _connectionString.Contains("<db_connectionstring>"))
                    SqlMode = true;

            RaisePropertyChanged(nameof(ConnectionString));
        }
    }

    [DataMember]
    public string Query
    {
        get => _query;
        set
        {
            if (value == _query)
                return;
            // Leading whitespace is removed, while the early-return check compares against the
            // untrimmed value.
            _query = value?.TrimStart();
            RaisePropertyChanged(nameof(Query));
        }
    }

    [DataMember]
    public string AdditionalWhere
    {
        get => _additionalWhere;
        set
        {
            if (value == _additionalWhere)
                return;
            _additionalWhere = value;
            RaisePropertyChanged(nameof(AdditionalWhere));
        }
    }

    [DataMember]
    public bool AutoUpdateQuery
    {
        get => _autoUpdateQuery;
        set
        {
            if (value == _autoUpdateQuery)
                return;
            _autoUpdateQuery = value;
            RaisePropertyChanged(nameof(AutoUpdateQuery));
            RaisePropertyChanged(nameof(FileMode));
        }
    }

    /// <summary>
    /// These flags read the field, so they reflect the type even while notifications are pending.
    /// </summary>
    [XmlIgnore] public bool IsCsv => _fileType == FileType.CSV;
    [XmlIgnore] public bool IsFixedWidth => _fileType == FileType.FixedWidth;
    [XmlIgnore] public bool IsTextFile => _fileType is FileType.CSV or FileType.FixedWidth;
    [XmlIgnore] public bool IsExcel => _fileType == FileType.Excel;
    /// <summary>
    /// True for every type except SQL, including None.
    /// </summary>
    [XmlIgnore] public bool IsFile => _fileType != FileType.SQL;

    [DataMember]
    public ExportCustomSqlOptions ExportCustomSqlOptions { get; set; } = new ExportCustomSqlOptions();
    [DataMember]
    public SharePointOptions SharePointOptions { get; set; } = new SharePointOptions();

    [DataMember] public ObservableCollection<DestinationSourceMapping> DestinationSourceMappings { get; private set; } =
        new();
    
    /// <summary>
    /// Not serialized; it is filled by BuildDestinationSourceMappingByDestinationColumn and stays
    /// stale until that is called again.
    /// </summary>
    public Dictionary<string, DestinationSourceMapping> DestinationSourceMappingByDestinationColumn {
        get;
        set;
    } = new();

    [DataMember] public ObservableCollection<ParameterInfo> Parameters { get; set; } = new();
    private string _overwriteParameterFile;

    /// <summary>
    /// Not a data member itself; serialization uses _actionInstanceNo.
    /// </summary>
    public int ActionInstanceNo
    {
        get => _actionInstanceNo;
        set
        {
            // There is no equality check, so every assignment notifies, including FullActionName.
            _actionInstanceNo = value;
            RaisePropertyChanged(nameof(FullActionName)); 
            RaisePropertyChanged(nameof(ActionInstanceNo));
        }
    }

    [DataMember]
    public string StepName
    {
        get => _stepName;
        set
        {
            if (value == _stepName)
                return;
            _stepName = value;
            RaisePropertyChanged(nameof(StepName));
        }
    }

    public static bool FilePathHasInvalidChars(string path)
    {
        // Null or empty paths count as valid; otherwise any character from GetInvalidPathChars
        // makes the path invalid.
        return !string.IsNullOrEmpty(path) && path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0;
    }

    private void SetFileTypeString()
    {
        // Types without their own arm fall to the discard arm and get "SQL".
        FileTypeString = _fileType switch
        {
            FileType.Excel => nameof(FileType.Excel),
            FileType.CSV => nameof(FileType.CSV),
            FileType.FixedWidth => "Fixed width",
            _ => nameof(FileType.SQL)
        };
    }

    public void CalculateConnectionString()
    {
        if (!FileMode)
            return;
        
        // HDR tells the OLE DB provider whether the first row holds column names.
        var hdr = FirstRowIsHeader ? "Yes" : "No";
         var filePath = !string.IsNullOrWhiteSpace(DirectoryName) &&
                                    !string.IsNullOrWhiteSpace(FileName)
                                        ? Path.Combine(DirectoryName, FileName)
                                        : FileName;
        // In the text branch Data Source is the folder and each file in it is read as a table,
        // which ties in with TableName being set to the file name.
        if (IsTextFile)
            ConnectionString =
                $"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={DirectoryName};Extended Properties=\"text;HDR={hdr};CharacterSet={CharacterSet};MaxScanRows=0;\"";
        else
            ConnectionString =
                $"Provider=Microsoft.ACE.OLEDB.16.0;Data Source={filePath};Extended Properties='Excel 12.0;HDR={hdr};IMEX={Imex}'";
    }

    public void BuildDestinationSourceMappingByDestinationColumn()
    {
        // ToDictionary throws if two mappings share a destination column or if one is null.
        DestinationSourceMappingByDestinationColumn =
            DestinationSourceMappings.ToDictionary(dsm => dsm.DestinationColumn, dsm => dsm);
    }

    public void Assign(Model model, StepSettings stepSettings)
    {
        model.Logger.Debug("Assign step settings...");

        // When both Guids are empty, the source gets a new one, and the next check copies it here.
        if (Guid == Guid.Empty && stepSettings.Guid == Guid.Empty)
            stepSettings.Guid = Guid.NewGuid();

        if (Guid == Guid.Empty && stepSettings.Guid != Guid.Empty)
            Guid = stepSettings.Guid;

        // Settings of two different steps are never merged.
        if (Guid != stepSettings.Guid )
            throw new Exception($"You try to assign two different steps. Source: {Guid} Destination: {stepSettings.Guid}");
        
        Enabled = stepSettings.Enabled;
        // SqlMode is set before ConnectionString because that setter can switch SqlMode back on
        // for database connection strings.
        SqlMode = stepSettings.SqlMode;
        ConnectionString = stepSettings.ConnectionString;

        Delimiter = stepSettings.Delimiter;
        DecimalSeparator = stepSettings.DecimalSeparator;
        FirstRowIsHeader = stepSettings.FirstRowIsHeader;
        UseNativeFileProvider = stepSettings.UseNativeFileProvider;
        CsvColumnSetup = stepSettings.CsvColumnSetup;
        CharacterSet = stepSettings.CharacterSet;

        ActionInstanceNo = stepSettings.ActionInstanceNo;
        TableName = stepSettings.TableName;
        AutoUpdateQuery = stepSettings.AutoUpdateQuery;
        Imex = stepSettings.Imex;

        Query = stepSettings.Query;
        
        // DirectoryName comes first so that a bare FileName keeps it; a changed FileName can then
        // overwrite the TableName copied above for CSV and XML.
        DirectoryName = stepSettings.DirectoryName;
        FileName = stepSettings.FileName;

        // Extension inference never yields FixedWidth, so the source's text type is copied back to
        // restore a fixed-width layout.
        if (IsTextFile && stepSettings.IsTextFile)
            FileType = stepSettings.FileType;
        
        // Passes the source's raw field, so an unset source list is passed as null instead of
        // being created lazily.
        FixedWidthFields = FixedWidthLayout.CloneAll(stepSettings._fixedWidthFields);
        
        // Excel steps always end up without a decimal separator.
        if (IsExcel && !string.IsNullOrEmpty(DecimalSeparator))
            DecimalSeparator = null;
        AdditionalWhere = stepSettings.AdditionalWhere;
        
        StepName = stepSettings.StepName;
        OverwriteParameterFile = stepSettings.OverwriteParameterFile;
        // Recomputed once every input is in place; earlier setters may have built it from partly
        // copied state.
        CalculateConnectionString();

        BaseAction actionInstance = null;
        // The action is found by the source's name, before ActionName itself is copied at the end.
        if (!string.IsNullOrEmpty(stepSettings.ActionName))
            model.Actions.TryGetValue(stepSettings.ActionName, out actionInstance);

        var importAction = actionInstance as IImportAction;

        // Mappings here whose destination column is missing from the source are removal
        // candidates.
        var missing = DestinationSourceMappings
            .Where(dsm => stepSettings.DestinationSourceMappings.All(ssdsm => ssdsm.DestinationColumn != dsm.DestinationColumn))
            .ToList();

        if (importAction != null)
            missing = missing.Where(tbr => importAction.GetColumns().All(sc => tbr.DestinationColumn != sc)).ToList();

        foreach(var m in missing)
            DestinationSourceMappings.Remove(m);

        // Init runs after pruning and before the source's mappings are copied in.
        importAction?.Init();

        // Existing mappings are matched by destination column and updated; unmatched ones are
        // created with this step as owner, then filled.
        var dsms = stepSettings.DestinationSourceMappings.ToList();
        foreach (var dsm in dsms)
        {
            var targetMapping = DestinationSourceMappings.FirstOrDefault(d => d.DestinationColumn == dsm.DestinationColumn);
            if (targetMapping == null)
            {
                targetMapping = new DestinationSourceMapping(this)
                {
                    DestinationColumn = dsm.DestinationColumn
                };
                DestinationSourceMappings.Add(targetMapping);
            }

            targetMapping.Assign(dsm);
        }

        // Parameters are merged by name; ones present only here are kept, unlike mappings.
        foreach (var par in stepSettings.Parameters.ToList())
        {
            var targetParameter = Parameters.FirstOrDefault(d => d.ParameterName == par.ParameterName);
            if (targetParameter == null)
            {
                targetParameter = new ParameterInfo
                {
                    ParameterName = par.ParameterName
                };
                Parameters.Add(targetParameter);
            }

            targetParameter.ParameterValue = par.ParameterValue;
            targetParameter.SupportOverwrite = par.SupportOverwrite;
            targetParameter.AdditionalData = par.AdditionalData;
            targetParameter.ParameterType = par.ParameterType;
        }
        
        // A null source leaves the local options unchanged.
        if (stepSettings.ExportCustomSqlOptions != null)
        {
            ExportCustomSqlOptions ??= new ExportCustomSqlOptions();
            ExportCustomSqlOptions.Assign(stepSettings.ExportCustomSqlOptions);
        }
        
        SharePointOptions ??= new SharePointOptions();
        // Unlike the SQL options, this is called even when the source's SharePointOptions is null.
        SharePointOptions.Assign(stepSettings.SharePointOptions);
        
        PreviewCount = stepSettings.PreviewCount;
        // Assigned last, so its FullActionName notification sees the copied instance number and
        // step name.
        ActionName = stepSettings.ActionName;
            
        // Rebuilt last so that the lookup matches the merged mappings; duplicate destination
        // columns make it throw.
        BuildDestinationSourceMappingByDestinationColumn();
    }
    internal static string FormatValue(object o)
    {
        // A ToString that throws is shown as "<err:ExceptionType>" so that logging never fails.
        if (o == null) return "null";
        try { return o.ToString(); } catch (Exception e) { return $"<err:{e.GetType().Name}>"; }
    }

    /// <summary>
    /// E.g. 250 characters with max 200 give the first 200 plus "…(+50)"; null gives "null" and an
    /// empty string stays empty.
    /// </summary>
    internal static string Truncate(string s, int max = 200) =>
        string.IsNullOrEmpty(s) || s.Length <= max ? (s ?? "null") : s[..max] + $"…(+{s.Length - max})";

    internal static string FormatSequence<T>(IEnumerable<T> seq, int limit = 50)
    {
        if (seq == null) return "null";
        try {
            // The whole sequence is materialized so that its count can be reported; any
            // enumeration error becomes an "<err:…>" string.
            var a = seq.ToArray();
            var head = string.Join("; ", a.Take(Math.Min(a.Length, limit)).Select(item => FormatValue(item)));
            // E.g. 53 items give the first 50, then "… (+3 more)".
            return a.Length <= limit ? "[" + head + "]" : $"[{head}; … (+{a.Length - limit} more)]";
        }
        catch (Exception e) { return $"<err:{e.GetType().Name}>"; }
    }

    internal static string FormatDictionary<TKey,TValue>(IDictionary<TKey,TValue> dict, int limit = 50)
    {
        if (dict == null) return "null";
        try {
            var a = dict.ToArray();
            var head = string.Join("; ", a.Take(Math.Min(a.Length, limit))
                .Select(kv => FormatValue(kv.Key) + "->" + FormatValue(kv.Value)));
            // The doubled braces in the interpolated string produce literal braces around the
            // pairs.
            return a.Length <= limit ? "{" + head + "}" : $"{{{head}; … (+{a.Length - limit} more)}}";
        }
        catch (Exception e) { return $"<err:{e.GetType().Name}>"; }
    }

    public override string ToString()
    {
        // Backing fields are read where possible so that the dump never triggers lazy creation
        // such as FixedWidthFields; computed members go through Try.
        var parts = new List<string>
        {
            $"Guid={Guid}",
            $"StepName={FormatValue(_stepName)}",
            $"ActionName={FormatValue(_actionName)}",
            $"LocalizedActionName={Try(() => FormatValue(LocalizedActionName))}",
            $"FullActionName={Try(() => FormatValue(FullActionName))}",
            $"ActionInstanceNo={_actionInstanceNo}",
            $"CustomActionName={FormatValue(_customActionName)}",
            $"IdentifierName={FormatValue(IdentifierName)}",
            $"Enabled={_enabled}",
            $"SqlMode={_sqlMode}",
            $"FileMode={FileMode}",
            $"AutoUpdateQuery={_autoUpdateQuery}",
            $"DirectoryName={FormatValue(_directoryName)}",
            $"FileName={FormatValue(_fileName)}",
            $"FullPath={FormatValue(FullPath)}",
            $"FileType={_fileType}",
            $"FileTypeString={FormatValue(FileTypeString)}",
            $"FileExt={FormatValue(FileExt)}",
            $"IsFile={IsFile}",
            $"IsCsv={IsCsv}",
            $"IsExcel={IsExcel}",
            $"FixedWidthFields={Try(() => FormatSequence(_fixedWidthFields))}",
            $"FirstRowIsHeader={_firstRowIsHeader}",
            $"Delimiter={FormatValue(_delimiter)}",
            $"DecimalSeparator={FormatValue(_decimalSeparator)}",
            $"CharacterSet={FormatValue(_characterSet)}",
            $"Imex={FormatValue(_imex)}",
            $"ConnectionString={SensitiveDataRedactor.Redact(_connectionString)}",
            $"TableName={FormatValue(_tableName)}",
            $"PreviewCount={_previewCount}",
            $"Query={(string.IsNullOrEmpty(_query) ? "<none>" : Truncate(_query, 300))}",
            $"AdditionalWhere={(string.IsNullOrEmpty(_additionalWhere) ? "<none>" : Truncate(_additionalWhere, 200))}",
            $"DestinationSourceMappings={Try(() => FormatSequence(DestinationSourceMappings))}",
            $"DestinationSourceMappingByDestinationColumn={Try(() => FormatDictionary(DestinationSourceMappingByDestinationColumn))}",
            $"Parameters={Try(() => FormatSequence(Parameters))}",
            $"ExportCustomSqlOptions={Try(() => FormatValue(ExportCustomSqlOptions))}",
            $"SharePointOptions={Try(() => FormatValue(SharePointOptions))}",
            $"OverwriteParameterFile={FormatValue(_overwriteParameterFile)}",
        };
        return string.Join(" | ", parts);

        // Turns any exception from a computed member into "<err:ExceptionType>" so that one bad
        // member does not stop the dump.
        string Try(Func<string> f) { try { return f(); } catch (Exception e) { return $"<err:{e.GetType().Name}>"; } }
    }
}
