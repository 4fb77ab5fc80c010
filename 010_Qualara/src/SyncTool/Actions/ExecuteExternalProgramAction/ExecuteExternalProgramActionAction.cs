/*
 * Starts an external program named by step parameters and adds everything it writes to standard
 * output to the job result. GetParameters extends the base list with three parameter names.
 * ProcessInternal reads their values from the selected step settings and passes each through the
 * model controller's parameter replacement. It then starts the program without a shell or window
 * and blocks until the program exits.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Qualara.SyncTool.Actions.BaseClasses;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.ExecuteExternalProgramAction
{
    public class ExecuteExternalProgramActionAction : BaseAction
    {
        public override string ActionName { get; } = "Execute External Program";

        /// <summary>
        /// These constants are both the names declared in GetParameters and the keys
        /// ProcessInternal looks values up by, so changing one changes both sides.
        /// </summary>
        public const string FileName = "FileName";
        public const string StartInDirectory = "StartInDirectory";
        public const string Arguments = "Arguments";

        public ExecuteExternalProgramActionAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
        }

        public override string GetLocalizedActionName()
        {
            return Resource.ActionExecuteExternalProgram;
        }

        public override List<ParameterInfo> GetParameters()
        {
            List<ParameterInfo> list = base.GetParameters();
            list.Add(new ParameterInfo() { ParameterName = FileName });
            list.Add(new ParameterInfo() { ParameterName = Arguments });
            list.Add(new ParameterInfo() { ParameterName = StartInDirectory });
            return list;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            base.ProcessInternal(cancellationToken);

            StepSettings stepSettings = Model.Settings.GetSelectedStepSettings();
            string fileName = _modelController.ReplaceParameterValues(stepSettings.GetParameterValue(FileName));
            string startInDirectory = _modelController.ReplaceParameterValues(stepSettings.GetParameterValue(StartInDirectory));
            string arguments = _modelController.ReplaceParameterValues(stepSettings.GetParameterValue(Arguments));
            
            // Start the child process.
            using Process process = new Process();
            
            // Redirect the output stream of the child process.
            string programOutput;
            process.StartInfo.FileName = fileName;
            process.StartInfo.Arguments = arguments;
            process.StartInfo.WorkingDirectory = startInDirectory;
            // Redirecting standard output requires UseShellExecute to be false; with it false,
            // FileName must name an executable rather than a document to open.
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.CreateNoWindow = true;
            process.Start();
            // Do not wait for the child process to exit before
            // reading to the end of its redirected stream.
            // Read the output stream first and then wait.
            programOutput = process.StandardOutput.ReadToEnd();
            // Waits without a time limit; the cancellation token is not consulted after the base
            // call.
            process.WaitForExit();

            // Only standard output reaches the job result; standard error is not redirected.
            AddToJobResult(programOutput);
        }
    }
}
