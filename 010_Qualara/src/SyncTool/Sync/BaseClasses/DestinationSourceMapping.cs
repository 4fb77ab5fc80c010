/*
 * Describes how one destination column is filled during a sync step. The value can come from a
 * source column, a column expression, a C# expression or a fallback value, and options such as
 * prefix, postfix, regex, trim, first word and a number range shape it. Each setter raises a
 * change notification through NotificationProcess. Setters that can change whether the column is
 * mapped at all also raise ProcessColumn. Assign copies one mapping's settings into another
 * through these same setters, and ToString produces the text line used to describe the mapping.
 */
using System.Globalization;
using Qualara.SyncTool.Properties;

namespace Qualara.SyncTool.Sync.BaseClasses;

public class DestinationSourceMapping : NotificationProcess
{
    private bool _allowUpdate;
    private string _columnExpression;
    private string _postfix;
    private string _prefix;
    private string _regex;
    private bool _skipIfEmptyOrNull;
    private string _sourceColumn;
    /// <summary>
    /// When false, ForceAllowUpdate reports true.
    /// </summary>
    private bool _supportAllowUpdate;
    private bool _trim;
    private bool _firstWord;
    private string _valueIfNull;
    private int? _fromNumber;
    private int? _toNumber;
    private string _cSharpExpression;
    private bool _onlyUpdateIfMainSupplier;
    private bool _showSeparatorBelow;

    /// <summary>
    /// This constructor leaves StepSettings null, since the property has no setter.
    /// </summary>
    public DestinationSourceMapping()
    {
    }

    public DestinationSourceMapping(StepSettings stepSettings)
    {
        StepSettings = stepSettings;
    }

    /// <summary>
    /// AllowUpdate starts true only for columns that support it. The support flag is written to the
    /// field directly here, so constructing raises no SupportAllowUpdate notification.
    /// </summary>
    public DestinationSourceMapping(string columnName, bool supportAllowUpdate, StepSettings stepSettings) : this(stepSettings)
    {
        DestinationColumn = columnName;
        _supportAllowUpdate = supportAllowUpdate;
        StepSettings = stepSettings;
        if (_supportAllowUpdate)
            AllowUpdate = true;
    }

    public string DestinationColumn { get; set; }

    public StepSettings StepSettings { get; }

    public int? AttributeId { get; set; }

    public string SourceColumn
    {
        get => _sourceColumn;
        set
        {
            // Assigning the localized "Clear" text unmaps the source column by storing null.
            // ProcessColumn is raised as well because the mapped state may have changed.
            _sourceColumn = IsClearToken(value) ? null : value;
            RaisePropertyChanged("SourceColumn");
            RaisePropertyChanged("ProcessColumn");
        }
    }

    /// <summary>
    /// Matches the "Clear" resource in either the invariant culture or Danish. Null and empty
    /// values never match.
    /// </summary>
    public static bool IsClearToken(string value)
    {
        return !string.IsNullOrEmpty(value)
               && (value == Resource.ResourceManager.GetString("Clear", CultureInfo.InvariantCulture)
                   || value == Resource.ResourceManager.GetString("Clear", CultureInfo.GetCultureInfo("da")));
    }

    public string CSharpExpression
    {
        get => _cSharpExpression;
        set
        {
            // Unlike most setters here, this one has no equality check, so assigning the same
            // expression still raises both notifications.
            _cSharpExpression = value;
            RaisePropertyChanged("CSharpExpression");
            RaisePropertyChanged("ProcessColumn");
        }
    }

    /// <summary>
    /// Computed on each read, so views depend on the ProcessColumn notifications raised by the
    /// setters that feed IsMappedToSource.
    /// </summary>
    public bool ProcessColumn => IsMappedToSource();

    public bool OnlyUpdateIfMainSupplier
    {
        get => _onlyUpdateIfMainSupplier;
        set
        {
            // Returning early on an unchanged value keeps this and the setters below from raising
            // redundant notifications.
            if (value == _onlyUpdateIfMainSupplier) return;
            _onlyUpdateIfMainSupplier = value;
            RaisePropertyChanged("OnlyUpdateIfMainSupplier");
        }
    }

    public bool ShowSeparatorBelow
    {
        get => _showSeparatorBelow;
        set
        {
            if (_showSeparatorBelow == value)
                return;
            _showSeparatorBelow = value;
            RaisePropertyChanged("ShowSeparatorBelow");
        }
    }

    public bool AllowUpdate
    {
        get => _allowUpdate;
        set
        {
            if (value == _allowUpdate) return;
            _allowUpdate = value;
            RaisePropertyChanged("AllowUpdate");
        }
    }

    public bool SkipIfEmptyOrNull
    {
        get => _skipIfEmptyOrNull;
        set
        {
            if (value == _skipIfEmptyOrNull) return;
            _skipIfEmptyOrNull = value;
            RaisePropertyChanged("SkipIfEmptyOrNull");
        }
    }

    public string RegEx
    {
        get => _regex;
        set
        {
            if (value == _regex) return;
            _regex = value;
            RaisePropertyChanged("RegEx");
        }
    }

    public string ValueIfNull
    {
        get => _valueIfNull;
        set
        {
            if (value == _valueIfNull) return;
            _valueIfNull = value;
            RaisePropertyChanged("ValueIfNull");
            // A fallback value alone is enough to mark the column as mapped, even with no source.
            RaisePropertyChanged("ProcessColumn");
        }
    }

    public int? FromNumber
    {
        get => _fromNumber;
        set
        {
            if (value == _fromNumber) return;
            _fromNumber = value;
            RaisePropertyChanged("FromNumber");
        }
    }

    public int? ToNumber
    {
        get => _toNumber;
        set
        {
            if (value == _toNumber) return;
            _toNumber = value;
            RaisePropertyChanged("ToNumber");
        }
    }

    public bool Trim
    {
        get => _trim;
        set
        {
            if (value == _trim) return;
            _trim = value;
            RaisePropertyChanged("Trim");
        }
    }

    public bool FirstWord
    {
        get => _firstWord;
        set
        {
            if (value == _firstWord) return;
            _firstWord = value;
            RaisePropertyChanged("FirstWord");
        }
    }

    /// <summary>
    /// A column that does not support AllowUpdate is always treated as updatable.
    /// </summary>
    public bool ForceAllowUpdate => !_supportAllowUpdate;

    public bool SupportAllowUpdate
    {
        get => _supportAllowUpdate;
        set
        {
            if (value == _supportAllowUpdate) return;
            _supportAllowUpdate = value;
            RaisePropertyChanged("SupportAllowUpdate");
        }
    }

    public string Prefix
    {
        get => _prefix;
        set
        {
            if (value == _prefix) return;
            _prefix = value;
            RaisePropertyChanged("Prefix");
        }
    }

    public string Postfix
    {
        get => _postfix;
        set
        {
            if (value == _postfix) return;
            _postfix = value;
            RaisePropertyChanged("Postfix");
        }
    }

    public string ColumnExpression
    {
        get => _columnExpression;
        set
        {
            if (value == _columnExpression) return;
            // Blank or whitespace text is stored as null. For example, assigning "  " while the
            // field is null still stores null but raises the notification, because the guard
            // compares the raw value.
            _columnExpression = string.IsNullOrWhiteSpace(value) ? null : value;
            RaisePropertyChanged("ColumnExpression");
        }
    }

    public override string ToString()
    {
        var allowUpdate = $" allowUpdate {_allowUpdate}";
        var prefix = string.IsNullOrEmpty(_prefix) ? "" : ", prefix " + _prefix;
        var postfix = string.IsNullOrEmpty(_postfix) ? "" : ", postfix " + _postfix;
        var regex = string.IsNullOrEmpty(_regex) ? "" : ", regex " + _regex;
        var skip = $", skipIfEmptyOrNull {_skipIfEmptyOrNull}";
        var valueIfNull = string.IsNullOrEmpty(_valueIfNull) ? "" : ", valueIfNull " + _valueIfNull;
        var from = !_fromNumber.HasValue ? "" : $", fromNumber {_fromNumber}";
        var to = !_toNumber.HasValue ? "" : $", toNumber {_toNumber}";
        var cc = _columnExpression is null ? "" : ", columnExpression " + _columnExpression;
        var cs = _cSharpExpression is null ? "" : ", cSharpExpression " + _cSharpExpression;
        // When no source column is set, the column expression is shown in its place. Each optional
        // part appears only when it has a value.
        return
            $"{Resource.DetailFileSourceColumn} {(string.IsNullOrEmpty(_sourceColumn) ? _columnExpression : _sourceColumn)} {Resource.DetailFileMappedToColumn} {DestinationColumn}{allowUpdate}{prefix}{postfix}{regex}{skip}{valueIfNull}{cc}{cs}{from}{to}";
    }

    /// <summary>
    /// Copies the value settings only. DestinationColumn, AttributeId, SupportAllowUpdate and
    /// ShowSeparatorBelow stay as they are. Because the copy goes through the setters, clear-token
    /// and whitespace handling run again and notifications fire.
    /// </summary>
    public void Assign(DestinationSourceMapping dsm)
    {
        SourceColumn = dsm.SourceColumn;
        ColumnExpression = dsm.ColumnExpression;
        AllowUpdate = dsm.AllowUpdate;
        Postfix = dsm.Postfix;
        Prefix = dsm.Prefix;
        RegEx = dsm.RegEx;
        ValueIfNull = dsm.ValueIfNull;
        SkipIfEmptyOrNull = dsm.SkipIfEmptyOrNull;
        OnlyUpdateIfMainSupplier = dsm.OnlyUpdateIfMainSupplier;
        FromNumber = dsm.FromNumber;
        ToNumber = dsm.ToNumber;
        CSharpExpression = dsm.CSharpExpression;
        Trim = dsm.Trim;
        FirstWord = dsm.FirstWord;
    }

    public bool IsMappedToSource()
    {
        // A C# expression of only spaces does not count as mapped, but a ValueIfNull of " " does,
        // because that check only rejects null or empty.
        return !string.IsNullOrEmpty(ColumnExpression)
               || !string.IsNullOrEmpty(SourceColumn)
               || !string.IsNullOrWhiteSpace(CSharpExpression)
               || !string.IsNullOrEmpty(ValueIfNull);
    }
}
