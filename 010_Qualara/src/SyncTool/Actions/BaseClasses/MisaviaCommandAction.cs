/*
 * Runs a named command as a job step. The constructor makes sure the global Command parameter
 * exists. At run time, the parameter's value is taken as a type name and the matching
 * ISupportCommandAction implementation is found among the loaded assemblies. That type is created
 * with the model controller and run, and its job result is added to the selected action.
 */
using Qualara.Core.Contract.Exceptions;
using Qualara.Core.Contract.Tokens;
using Qualara.SyncTool.Common;
using Qualara.SyncTool.Properties;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BaseClasses
{
    public class MisaviaCommandAction : BaseAction
    {
        public const string CommandParameter = "Command";

        public MisaviaCommandAction(ModelController modelController) : base(modelController)
        {
            SupportExecute = true;
            // Adds the Command parameter only when it is missing, so building the action again
            // does not duplicate it.
            if (Model.Settings.GetParametersReadOnlySnapshotList().All(par => par.ParameterName != CommandParameter))
            {
                Model.Settings.AddParameter(new GlobalParameterInfo()
                {
                    ParameterName = CommandParameter,
                    ParameterType = ParameterType.String
                });
            }
        }

        public override string ActionName => "Misavia Command";

        public override string GetLocalizedActionName()
        {
            return Resource.ActionSaperaCommand;
        }

        protected override void ProcessInternal(CancellationToken cancellationToken)
        {
            var command = _modelController.GetParameterValue(CommandParameter, false);

            base.ProcessInternal(cancellationToken);

            var type = typeof(ISupportCommandAction);
            // Matches on the simple type name, with ordinal, case-sensitive equality, across every
            // loadable type in every loaded assembly; SingleOrDefault throws
            // InvalidOperationException if two assignable types share that name.
            var real = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetLoadableTypes())
                                .Where(p => type.IsAssignableFrom(p))
                                .SingleOrDefault(p => p.Name == command);
            if (real == null)
            {
                throw new Exception("Cannot find command " + command);
            }

            // The chosen type needs a public constructor that takes the model controller, or
            // CreateInstance throws.
            var action = Activator.CreateInstance(real, _modelController) as ISupportCommandAction;
            action?.Run();

            var selectedAction = Model.SelectedAction;
            selectedAction?.AddToJobResult(action?.JobResult ?? "Command type " + real + " not found");
        }
    }
}
