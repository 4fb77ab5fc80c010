using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime;
using System.Threading.Tasks;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;
using Avalonia.Interactivity;
using Avalonia.Input;
using Avalonia.Platform.Storage;
using Qualara.Core.Contract;
using Qualara.SyncTool.Sync.BaseClasses;
using ParameterInfo = Qualara.SyncTool.Sync.BaseClasses.ParameterInfo;
using Microsoft.Data.SqlClient;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace Qualara.SyncTool.UI.Avalonia;

public partial class MainWindow
{
    /// <summary>
    /// Confirms close when there is unsaved state. Returns true to allow closing.
    /// </summary>
    async Task<bool> ConfirmClosingUnsavedChangesAsync()
    {
        // Only steps with a non-blank ActionName count as unsaved, so a list of empty steps closes
        // without asking.
        var hasStepChanges = Model.Settings?.StepSettings != null &&
            System.Linq.Enumerable.Any(Model.Settings.StepSettings, s => !string.IsNullOrWhiteSpace(s.ActionName));
        var hasHistory = AiPanel?.HasConversation == true;
        if (!hasStepChanges && !hasHistory)
            return true;

        var options = new List<(string id, string label)>();
        if (hasHistory)
            options.Add(("both", Localizer.Instance["CloseSaveSsdAndAi"]));
        // With no conversation there is no combined option, so the label drops the "only" wording.
        options.Add(("ssd",     Localizer.Instance[hasHistory ? "CloseSaveSsdOnly" : "CloseSaveSsd"]));
        options.Add(("discard", Localizer.Instance["CloseDiscard"]));

        var choice = await Qualara.SyncTool.UI.Avalonia.Dialogs.ShowChoiceAsync(
            this,
            Localizer.Instance["CloseSavePrompt"],
            Localizer.Instance["CloseSaveTitle"],
            options);

        if (choice == null)
            return false;                    // user cancelled → stay open
        if (choice == "discard")
            return true;                     // discard, proceed

        // Both save choices write the step settings first; an empty path means that save was
        // aborted, and then the conversation is not saved either and the window stays open.
        var settingsPath = await SaveSsdAsync();
        if (string.IsNullOrEmpty(settingsPath))
            return false;                    // save aborted → stay open

        if (choice == "both" && AiPanel != null)
            await AiPanel.SaveHistoryBesideAsync(settingsPath);

        return true;
    }

    /// <summary>
    /// Lets the user pick a file for a step parameter. The chosen path becomes the
    /// parameter value, and every step whose path contains the parameter's
    /// placeholder gets the file as its file name. Returns false when nothing was picked.
    /// </summary>
    async Task<bool> PickParameterFileAsync(ParameterInfo parameter)
    {
        var files = await StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = parameter.ParameterName,
            AllowMultiple = false
        });
        // The picker may return a file without a local path; that counts as nothing picked.
        var localPath = files.Count > 0 ? files[0].TryGetLocalPath() : null;
        if (string.IsNullOrEmpty(localPath))
            return false;

        parameter.ParameterValue = localPath;
        // The active step is appended so it also gets the file when it is not in StepSettings;
        // null entries are skipped rather than failing the loop.
        foreach (var step in Model.Settings.StepSettings.Append(Model.Settings.ActiveStepSettings))
        {
            if (step == null)
                continue;
            // Only paths holding the exact "<name>" placeholder match, so a parameter named "Id"
            // does not touch a path that only contains "<IdList>".
            if (step.FullPath?.Contains("<" + parameter.ParameterName + ">") == true)
                step.FileName = System.IO.Path.GetFullPath(localPath);
        }

        return true;
    }
}
