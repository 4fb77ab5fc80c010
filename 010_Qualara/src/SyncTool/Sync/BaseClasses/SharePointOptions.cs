/*
 * Carries SharePoint connection details and a remote path for an export, on top of the local file
 * mask and path that Assign also copies. Each setter stores the value and raises a change
 * notification, and all four fields are data members, including Password.
 */
#nullable enable
namespace Qualara.SyncTool.Sync.BaseClasses
{
    using System.Runtime.Serialization;


    /// <inheritdoc />
    [DataContract]
    public class SharePointOptions : BaseExportOptions
    {
        private string? _password;
        private string? _remotePath;
        private string? _url;
        private string? _user;

        [DataMember]
        public string? Url
        {
            get => _url;
            set
            {
                _url = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public string? User
        {
            get => _user;
            set
            {
                _user = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public string? Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged();
            }
        }

        [DataMember]
        public string? RemotePath
        {
            get => _remotePath;
            set
            {
                _remotePath = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// A null source is ignored and leaves every value as it is; otherwise each value,
        /// including LocalFileMask and LocalFilePath, is overwritten, even with null.
        /// </summary>
        public void Assign(SharePointOptions? sharePointOptions)
        {
            if (sharePointOptions == null)
            {
                return;
            }
            Url = sharePointOptions.Url;
            User = sharePointOptions.User;
            Password = sharePointOptions.Password;
            LocalFileMask = sharePointOptions.LocalFileMask;
            LocalFilePath = sharePointOptions.LocalFilePath;
            RemotePath = sharePointOptions.RemotePath;
        }
    }
}
