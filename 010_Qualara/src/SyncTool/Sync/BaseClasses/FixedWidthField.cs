using System.Runtime.Serialization;

namespace Qualara.SyncTool.Sync.BaseClasses;

/// <summary>
/// One column of a fixed-width file, located by its position rather than by a delimiter.
/// </summary>
/// <remarks>
/// Positions are 1-based and inclusive: a field running from position 1 to 10 is ten characters
/// wide and starts at the first one.
/// </remarks>
[DataContract]
public class FixedWidthField : NotificationProcess
{
    private string _name;
    private int _start = 1;
    private int _end = 1;

    [DataMember]
    public string Name
    {
        get => _name;
        set
        {
            if (value == _name) return;
            _name = value;
            RaisePropertyChanged("Name");
        }
    }

    [DataMember]
    public int Start
    {
        get => _start;
        set
        {
            if (value == _start) return;
            _start = value;
            RaisePropertyChanged("Start");
            // Length is derived from Start, so its change is raised too.
            RaisePropertyChanged("Length");
        }
    }

    [DataMember]
    public int End
    {
        get => _end;
        set
        {
            if (value == _end) return;
            _end = value;
            RaisePropertyChanged("End");
            RaisePropertyChanged("Length");
        }
    }

    /// <summary>
    /// Derived from Start and End; because the ranges are inclusive, 24080..24120 is 41 characters
    /// wide. Setting a positive length moves End. Zero while the range is not valid.
    /// </summary>
    public int Length
    {
        get => HasValidRange ? _end - _start + 1 : 0;
        set
        {
            // Zero or negative lengths are ignored and End stays unchanged; length 10 from Start 5
            // gives End 14.
            if (value > 0)
                End = _start + value - 1;
        }
    }

    public bool HasValidRange => _start >= 1 && _end >= _start;

    public FixedWidthField Clone()
    {
        // Goes through the setters, so an invalid range is copied as is.
        return new FixedWidthField { Name = _name, Start = _start, End = _end };
    }

    public override string ToString()
    {
        return $"{_name}[{_start}-{_end}]";
    }
}
