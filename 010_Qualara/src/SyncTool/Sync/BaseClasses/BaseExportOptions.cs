/*
 * Export settings that can be serialised as a data contract, holding a local file path and a file
 * mask. Each setter stores the new value and then raises a change notification under the
 * property's name through the NotificationProcess base.
 */
using System.Runtime.Serialization;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    [DataContract]
    public class BaseExportOptions : NotificationProcess
    {
        private string _localFileMask;
        private string _localFilePath;

        [DataMember]
        public string LocalFilePath
        {
            get => _localFilePath;
            set
            {
                _localFilePath = value;
                RaisePropertyChanged("LocalFilePath");
            }
        }

        [DataMember]
        public string LocalFileMask
        {
            get => _localFileMask;
            set
            {
                _localFileMask = value;
                RaisePropertyChanged("LocalFileMask");
            }
        }
    }
}
