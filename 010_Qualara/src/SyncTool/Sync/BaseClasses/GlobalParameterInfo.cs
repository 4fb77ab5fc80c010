/*
 * Extends ParameterInfo with a serialized mandatory flag, raising a change notification only when
 * the flag actually changes.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace Qualara.SyncTool.Sync.BaseClasses;

[DataContract]
public class GlobalParameterInfo : ParameterInfo
{
    private bool _isMandatory;
    [DataMember]
    public bool IsMandatory
    {
        get => _isMandatory;
        set
        {
            if (_isMandatory == value) return;
            _isMandatory = value;
            RaisePropertyChanged("IsMandatory");
        }
    }
}
