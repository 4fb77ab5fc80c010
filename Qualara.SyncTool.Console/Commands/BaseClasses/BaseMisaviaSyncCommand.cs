/*
 * Registers the tenant, credential and platform options as a ManyConsole command and writes each
 * parsed value straight into the session info of one shared Model. Subclasses call this
 * constructor and then add their own options. In Run they read Model or ModelController, which by
 * then carry what the user typed. CheckRequiredArguments adds a token-or-user rule on top of
 * ManyConsole's required-option check.
 */
using System;
using Qualara.Core.Contract.App;
using Qualara.Security.Web.ServiceClients;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Sync.BaseClasses;
using ManyConsole;
using NLog;

namespace Qualara.SyncTool.Console.Commands.BaseClasses;

/// <summary>
/// Base for commands that talk to Misavia: registers the tenant, credential and platform options
/// shared by all of them.
/// </summary>
public abstract class BaseMisaviaSyncCommand : ConsoleCommand
{
    /// <summary>
    /// Model and ModelController both come from the one _modelAndControls instance, so the option
    /// callbacks and subclass code share the same session info.
    /// </summary>
    protected Model Model => _modelAndControls.Model;
    protected ModelController ModelController => _modelAndControls.ModelController;
    protected ModelAndControllers _modelAndControls = new();

    public Logger Logger = LogManager.GetCurrentClassLogger();

    public static string HelpColumnTextPrefix = Environment.NewLine + "                                      Supported columns: ";
    public static string HelpColumnTextPrefixBlank = Environment.NewLine + "                                                         ";

    protected BaseMisaviaSyncCommand(string command, string oneLineDescription)
    {
        IsCommand(command, oneLineDescription);

        HasRequiredOption("misaviaTenantDomain=", "Misavia tenant domain",
            x => Model.ActiveSessionInfo.Tenant = x);
        HasOption("misaviaUser=", "Misavia User. Use misaviaUser AND misaviaPassword OR misaviaToken",
            x => Model.ActiveSessionInfo.User = x);
        HasOption("misaviaPassword=", "Misavia Password",
            x => Model.ActiveSessionInfo.Password = x);
        HasOption("misaviaToken=", "Misavia Token",
            x => Model.ActiveSessionInfo.Token = x);
        HasRequiredOption("targetPlatform=", "Platform (prod02, prod03, prod02shadow, prod03shadow",
            x => Model.ActiveSessionInfo.TargetPlatform = x);
    }

    /// <summary>
    /// The base check for required options runs first. A non-empty token is then enough. Without
    /// one, a user must be given, otherwise ConsoleHelpAsException is thrown. For example,
    /// -misaviaToken=abc passes alone, while giving neither token nor user fails.
    /// </summary>
    public override void CheckRequiredArguments()
    {
        base.CheckRequiredArguments();
        if (!string.IsNullOrEmpty(Model.ActiveSessionInfo.Token))
        {
            return;
        }

        if (string.IsNullOrEmpty(Model.ActiveSessionInfo.User))
        {
            throw new ConsoleHelpAsException("You must supply either a token or a user/password");
        }
    }
}
