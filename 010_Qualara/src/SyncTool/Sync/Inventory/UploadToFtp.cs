/*
 * Uploads one local file to an FTP server with WebClient, using a username and password. The
 * target URL is built from the host, an optional folder and the file name, and Upload returns the
 * string form of the server's response.
 */
using System;
using System.Net;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Qualara.SyncTool.Sync.Extensions;
using NLog;

namespace Qualara.SyncTool.Sync.Inventory
{
    public class UploadToFtp
    {
        private readonly string _destinationFolder;
        private readonly string _fileName;
        private readonly string _ftpHostName;
        private readonly string _ftpPassword;
        private readonly string _ftpUserName;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A null or blank destinationFolder puts the file directly under the host path.
        /// </summary>
        public UploadToFtp(string ftpHostName, string ftpUserName, string ftpPassword, string fileName, string destinationFolder=null)
        {
            _ftpHostName = ftpHostName;
            _ftpUserName = ftpUserName;
            _ftpPassword = ftpPassword;
            _fileName = fileName;
            _destinationFolder = destinationFolder;
        }

        public string Upload()
        {
            using (var client = new WebClient())
            {
                client.Credentials = new NetworkCredential(_ftpUserName, _ftpPassword);

                //Url of the file being uploaded
                var uri = _ftpHostName + "/" + (!String.IsNullOrWhiteSpace(_destinationFolder) ? _destinationFolder + "/" : "") + _fileName;
                return client.UploadFile(uri, WebRequestMethods.Ftp.UploadFile, _fileName).ToString();
            }
        }
    }
}
