/*
 * Uploads local files to a folder on a SharePoint site through the client object model, signing in
 * with the user and password from the active step's SharePoint options. The files are chosen by a
 * local path and mask. Each file is read whole into memory, queued with overwrite and sent with
 * its own ExecuteQuery call. Masks that match nothing and every uploaded file are written to the
 * job result.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using Microsoft.SharePoint.Client;

namespace Qualara.SyncTool.Actions.SharePointExportAction;

public class SharePointExportAction : BaseAction
{
    public override string ActionName { get; } = "Upload to SharePoint";

    public SharePointExportAction(ModelController modelController) : base(modelController)
    {
        SupportSharePoint = true;
    }

    public override string GetLocalizedActionName()
    {
        return Properties.Resource.ActionSharePoint;
    }

    protected override void ProcessInternal(CancellationToken cancellationToken)
    {
        // The base processing runs before any SharePoint work starts.
        base.ProcessInternal(cancellationToken);
        var options = Model.Settings.ActiveStepSettings.SharePointOptions;
        if (options == null)
            throw new Exception("SharePointSettings not found");

        using var context = new ClientContext(options.Url);
        var web = context.Web;

        Model.Information = Properties.Resource.StatusSharePointConnecting;
        // The stored password goes through CredentialManager.ResolveIfCredRef, and an empty string
        // is used when that returns null.
        context.Credentials = new NetworkCredential(options.User, CredentialManager.ResolveIfCredRef(options.Password) ?? string.Empty);
        Model.Information = Properties.Resource.StatusConnectedDot;

        var list = context.Web.GetFolderByServerRelativeUrl(options.RemotePath ?? "") ?? context.Web.Folders.Add(options.RemotePath);

        var fileSet = LocalFileSet.Resolve(options.LocalFilePath, options.LocalFileMask);
        // A mask with no matching file does not stop the run; it is only noted in the job result.
        foreach (var mask in fileSet.UnmatchedEntries)
            Model.SelectedAction?.AddToJobResult($"No file matching '{mask}' in '{options.LocalFilePath}' — nothing to upload for it");

        foreach (var filePath in fileSet.Files)
        {
            var fileName = Path.GetFileName(filePath);
            var content = System.IO.File.ReadAllBytes(filePath);

            // Url holds just the file name, so the file lands in the target folder and replaces
            // any file of the same name.
            var createdFile = list.Files.Add(new FileCreationInformation { Content = content, Overwrite = true, Url = fileName });
            context.Load(web, w => w.Title);
            // One round trip sends the queued upload together with the request for the web title
            // used in the message below.
            context.ExecuteQuery();
            Model.SelectedAction?.AddToJobResult($"Local file {web.Title} {filePath} remote path {options.Url}/{options.RemotePath}/{createdFile.Name}");
        }
    }
}
