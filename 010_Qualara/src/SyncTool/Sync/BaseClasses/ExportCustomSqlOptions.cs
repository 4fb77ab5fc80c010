/*
 * Holds the settings for one custom SQL export: how rows become text (culture, separator, quote,
 * encoding, code page, decimal, boolean and date formats, header row, XML element), where the
 * output file goes, FTP transfer details and email delivery details. Every property setter stores
 * its value and then calls RaisePropertyChanged with the property's own name, so listeners hear of
 * each set. Several properties swap in a default for null, some in the setter and one in the
 * getter, so a fresh instance and a copied one can report different values. Assign copies settings
 * from another instance through these same setters.
 */
using System;
using System.Runtime.Serialization;
using Qualara.SyncTool.Common;
using Newtonsoft.Json;

namespace Qualara.SyncTool.Sync.BaseClasses
{
    /// <summary>
    /// With DataContract, serializers that honour these attributes include only the
    /// DataMember-marked properties, so the private fields are read and written through the
    /// properties below.
    /// </summary>
    [DataContract]
    public class ExportCustomSqlOptions : BaseExportOptions
    {
        /// <summary>
        /// No default here, and the setter stores null as given.
        /// </summary>
        private string _format;
        /// <summary>
        /// Starts as "da-DK" and the setter puts "da-DK" back for null, so CultureName never
        /// returns null through the property.
        /// </summary>
        private string _cultureName = "da-DK";
        /// <summary>
        /// Starts as ";" and the setter restores ";" for null, so the separator is never null
        /// through the property.
        /// </summary>
        private string _fieldSeparator = ";";
        /// <summary>
        /// Starts as a single double-quote character, and the setter restores that same character
        /// when given null.
        /// </summary>
        private string _quoteCharacter = "\"";
        /// <summary>
        /// Starts as "utf", but the Encoding setter keeps null as given, so unlike the separator it
        /// can become null.
        /// </summary>
        private string _encoding = "utf";
        /// <summary>
        /// Starts null; "N2" is substituted only when the setter receives null, so a fresh instance
        /// reports null until something is assigned.
        /// </summary>
        private string _decimalFormat;
        /// <summary>
        /// Starts null; the setter turns a null assignment into "1", but nothing changes it before
        /// the first set.
        /// </summary>
        private string _booleanTrue;
        /// <summary>
        /// May hold null: the "0" default is applied when reading, in the BooleanFalse getter, not
        /// when storing.
        /// </summary>
        private string _booleanFalse;
        /// <summary>
        /// Starts null; the setter turns a null assignment into "ddMMyyyy".
        /// </summary>
        private string _dateFormat;
        /// <summary>
        /// Nullable, so null means no code page was given.
        /// </summary>
        private int? _textCodePage;
        /// <summary>
        /// True by default, so output has a header row unless a caller turns it off.
        /// </summary>
        private bool _firstRowIsHeader = true;
        private string _xmlOutputElement;
        private string _outputDirectoryName;
        private string _outputFileName;
        /// <summary>
        /// Holds the enum's zero value until set.
        /// </summary>
        private FtpType _ftpType;
        private string _ftpHost;
        /// <summary>
        /// Kept as text; nothing in this class parses or range-checks it.
        /// </summary>
        private string _port;
        private string _ftpUserName;
        private string _ftpPassword;
        private string _ftpPrivateKeyFile;
        private string _ftpPrivateKeyPassword;
        private string _remoteFilePath;
        private string _remoteFileMask;
        /// <summary>
        /// False by default.
        /// </summary>
        private bool _deleteSource;
        private string _smtpServer;
        private string _fromEmailAddress;
        private string _toEmailAddress;
        private string _bccEmailAddress;
        private string _subject;
        private string _body;
        private string _smtpUser;
        private string _smtpPassword;
        
        [DataMember]
        public FtpType FtpType
        {
            get { return _ftpType; }
            set
            {
                _ftpType = value;
                // No equality check comes first, so assigning the value it already has still
                // raises the notification.
                RaisePropertyChanged("FtpType");
            }
        }

        [DataMember]
        public string FieldSeparator
        {
            get => _fieldSeparator;
            set
            {
                // Example: FieldSeparator = null leaves ";" stored and reported, and still
                // notifies with "FieldSeparator".
                _fieldSeparator = value ?? ";";
                RaisePropertyChanged("FieldSeparator");
            }
        }

        [DataMember]
        public string QuoteCharacter
        {
            get => _quoteCharacter;
            set
            {
                _quoteCharacter = value ?? "\"";
                RaisePropertyChanged("QuoteCharacter");
            }
        }

        [DataMember]
        public string DecimalFormat
        {
            get => _decimalFormat;
            set
            {
                // Example: DecimalFormat = null stores "N2"; a non-null value, including an empty
                // string, is kept as is.
                _decimalFormat = value ?? "N2";
                RaisePropertyChanged("DecimalFormat");
            }
        }

        [DataMember]
        public string BooleanTrue
        {
            get => _booleanTrue;
            set
            {
                _booleanTrue = value ?? "1";
                RaisePropertyChanged("BooleanTrue");
            }
        }

        [DataMember]
        public string BooleanFalse
        {
            // Null stored by the setter is reported as "0", so readers never get null from
            // BooleanFalse.
            get => _booleanFalse ?? "0";
            set
            {
                _booleanFalse = value;
                RaisePropertyChanged("BooleanFalse");
            }
        }

        [DataMember]
        public string DateFormat
        {
            get => _dateFormat;
            set
            {
                // An empty string is kept; only null becomes "ddMMyyyy".
                _dateFormat = value ?? "ddMMyyyy";
                RaisePropertyChanged("DateFormat");
            }
        }

        [DataMember]
        public string Encoding
        {
            get => _encoding;
            set
            {
                // Null is stored unchanged, replacing the initial "utf".
                _encoding = value;
                RaisePropertyChanged("Encoding");
            }
        }

        [DataMember]
        public int? TextCodePage
        {
            get => _textCodePage;
            set
            {
                // Null is accepted and stored, meaning no code page.
                _textCodePage = value;
                RaisePropertyChanged("TextCodePage");
            }
        }

        [DataMember]
        public bool FirstRowIsHeader
        {
            get => _firstRowIsHeader;
            set
            {
                _firstRowIsHeader = value;
                RaisePropertyChanged("FirstRowIsHeader");
            }
        }

        [DataMember]
        public string XmlOutputElement
        {
            get => _xmlOutputElement;
            set
            {
                _xmlOutputElement = value;
                RaisePropertyChanged("XmlOutputElement");
            }
        }

        [DataMember]
        public string OutputDirectoryName
        {
            get => _outputDirectoryName;
            set
            {
                _outputDirectoryName = value;
                RaisePropertyChanged("OutputDirectoryName");
            }
        }

        [DataMember]
        public string OutputFileName
        {
            get => _outputFileName;
            set
            {
                _outputFileName = value;
                RaisePropertyChanged("OutputFileName");
            }
        }

        [DataMember]
        public string FtpHost
        {
            get => _ftpHost;
            set
            {
                _ftpHost = value;
                RaisePropertyChanged("FtpHost");
            }
        }

        [DataMember]
        public string Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged("Port");
            }
        }

        [DataMember]
        public string FtpUserName
        {
            get => _ftpUserName;
            set
            {
                _ftpUserName = value;
                RaisePropertyChanged("FtpUserName");
            }
        }

        [DataMember]
        public string FtpPassword
        {
            get => _ftpPassword;
            set
            {
                _ftpPassword = value;
                RaisePropertyChanged("FtpPassword");
            }
        }

        [DataMember]
        public string FtpPrivateKeyFile
        {
            get => _ftpPrivateKeyFile;
            set
            {
                _ftpPrivateKeyFile = value;
                RaisePropertyChanged("FtpPrivateKeyFile");
            }
        }

        [DataMember]
        public string FtpPrivateKeyPassword
        {
            get => _ftpPrivateKeyPassword;
            set
            {
                _ftpPrivateKeyPassword = value;
                RaisePropertyChanged("FtpPrivateKeyPassword");
            }
        }

        [DataMember]
        public string RemoteFilePath
        {
            get => _remoteFilePath;
            set
            {
                _remoteFilePath = value;
                RaisePropertyChanged("RemoteFilePath");
            }
        }

        [DataMember]
        public string RemoteFileMask
        {
            get => _remoteFileMask;
            set
            {
                _remoteFileMask = value;
                RaisePropertyChanged("RemoteFileMask");
            }
        }

        [DataMember]
        public bool DeleteSource
        {
            get => _deleteSource;
            set
            {
                _deleteSource = value;
                RaisePropertyChanged("DeleteSource");
            }
        }
        [DataMember]
        public string Format
        {
            get => _format;
            set
            {
                _format = value;
                RaisePropertyChanged("Format");
            }
        }

        [DataMember]
        public string CultureName
        {
            get => _cultureName;
            set
            {
                // Restores the same "da-DK" used by the field initializer when null is assigned.
                _cultureName = value ?? "da-DK";
                RaisePropertyChanged("CultureName");
            }
        }

        [DataMember]
        public string SmtpServer
        {
            get => _smtpServer;
            set
            {
                _smtpServer = value;
                RaisePropertyChanged("SmtpServer");
            }
        }

        [DataMember]
        public string FromEmailAddress
        {
            get => _fromEmailAddress;
            set
            {
                _fromEmailAddress = value;
                RaisePropertyChanged("FromEmailAddress");
            }
        }

        [DataMember]
        public string ToEmailAddress
        {
            // Both null and empty come back as String.Empty; the setter itself still stores null
            // when given null.
            get => String.IsNullOrEmpty(_toEmailAddress) ? String.Empty : _toEmailAddress;
            set
            {
                _toEmailAddress = value;
                RaisePropertyChanged("ToEmailAddress");
            }
        }

        [DataMember]
        public string BccEmailAddress
        {
            // Same null-to-empty rule as ToEmailAddress.
            get => String.IsNullOrEmpty(_bccEmailAddress) ? String.Empty : _bccEmailAddress;
            set
            {
                _bccEmailAddress = value;
                RaisePropertyChanged("BccEmailAddress");
            }
        }

        [DataMember]
        public string Subject
        {
            get => _subject;
            set
            {
                _subject = value;
                RaisePropertyChanged("Subject");
            }
        }

        [DataMember]
        public string Body
        {
            get => _body;
            set
            {
                _body = value;
                RaisePropertyChanged("Body");
            }
        }

        [DataMember]
        public string SmtpUser
        {
            get => _smtpUser;
            set
            {
                _smtpUser = value;
                RaisePropertyChanged("SmtpUser");
            }
        }

        [DataMember]
        public string SmtpPassword
        {
            get => _smtpPassword;
            set
            {
                _smtpPassword = value;
                RaisePropertyChanged("SmtpPassword");
            }
        }

        /// <summary>
        /// Assigns the corresponding values of the specified <see cref="ExportCustomSqlOptions"/> instance to the current instance's properties.
        /// </summary>
        /// <remarks>This method copies the values of several properties from the provided <paramref
        /// name="exportCustomSqlOptions"/> instance to the current instance. It is useful for replicating
        /// configuration settings or preparing for further modifications.</remarks>
        /// <param name="exportCustomSqlOptions">The <see cref="ExportCustomSqlOptions"/> instance from which to copy configuration values. Cannot be <see
        /// langword="null"/>.</param>
        public void Assign(ExportCustomSqlOptions exportCustomSqlOptions)
        {
            // A null argument fails here on the first member read. Each line runs the target's
            // setter, so every copied value raises its own notification and the null defaults
            // apply again.
            this.XmlOutputElement = exportCustomSqlOptions.XmlOutputElement;
            this.Format = exportCustomSqlOptions.Format;
            // CultureName cannot be null on the source, so this always copies a real culture name.
            this.CultureName = exportCustomSqlOptions.CultureName;
            this.FieldSeparator = exportCustomSqlOptions.FieldSeparator;
            this.QuoteCharacter = exportCustomSqlOptions.QuoteCharacter;
            this.Encoding = exportCustomSqlOptions.Encoding;
            // Example: if the source never set DecimalFormat, its getter gives null, this setter
            // turns that into "N2", and the copy reports "N2" while the source reports null.
            this.DecimalFormat = exportCustomSqlOptions.DecimalFormat;
            this.BooleanTrue = exportCustomSqlOptions.BooleanTrue;
            // The source getter turns a stored null into "0", so the copy stores "0" explicitly
            // rather than null.
            this.BooleanFalse = exportCustomSqlOptions.BooleanFalse;
            // Same as DecimalFormat: a source that never set DateFormat yields "ddMMyyyy" in the
            // copy.
            this.DateFormat = exportCustomSqlOptions.DateFormat;
            this.TextCodePage = exportCustomSqlOptions.TextCodePage;
            this.FirstRowIsHeader = exportCustomSqlOptions.FirstRowIsHeader;
            this.OutputDirectoryName = exportCustomSqlOptions.OutputDirectoryName;
            this.OutputFileName = exportCustomSqlOptions.OutputFileName;
            this.FtpHost = exportCustomSqlOptions.FtpHost;
            this.Port = exportCustomSqlOptions.Port;
            this.FtpUserName = exportCustomSqlOptions.FtpUserName;
            this.FtpPassword = exportCustomSqlOptions.FtpPassword;
            this.FtpPrivateKeyFile = exportCustomSqlOptions.FtpPrivateKeyFile;
            this.FtpPrivateKeyPassword = exportCustomSqlOptions.FtpPrivateKeyPassword;
            this.RemoteFilePath = exportCustomSqlOptions.RemoteFilePath;
            this.RemoteFileMask = exportCustomSqlOptions.RemoteFileMask;
            // LocalFilePath and LocalFileMask are not declared in this class; they come from
            // BaseExportOptions.
            this.LocalFilePath = exportCustomSqlOptions.LocalFilePath;
            this.LocalFileMask = exportCustomSqlOptions.LocalFileMask;
            this.DeleteSource = exportCustomSqlOptions.DeleteSource;
            this.FtpType = exportCustomSqlOptions.FtpType;
            this.FromEmailAddress = exportCustomSqlOptions.FromEmailAddress;
            // The source getter returns String.Empty for null, so the copy stores an empty string
            // where the source held null.
            this.ToEmailAddress = exportCustomSqlOptions.ToEmailAddress;
            // Same null-to-empty conversion as the line above.
            this.BccEmailAddress = exportCustomSqlOptions.BccEmailAddress;
            this.Subject = exportCustomSqlOptions.Subject;
            this.Body = exportCustomSqlOptions.Body;
            this.SmtpServer = exportCustomSqlOptions.SmtpServer;
            this.SmtpUser = exportCustomSqlOptions.SmtpUser;
            this.SmtpPassword = exportCustomSqlOptions.SmtpPassword;
        }
    }
}
