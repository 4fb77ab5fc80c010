/*
 * Base classes for commands that carry a list of model updates and apply them to a TModel.
 * Validate runs the subclass's DoValidate first and then each update's own Validate. UpdateModel
 * hands the work to the Update extension, which sorts the updates by priority before applying
 * them. The create, update-by-id and update-by-system-name variants differ only in how they
 * produce or identify the target and what DoValidate checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualara.Core.ModelUpdates;
using Qualara.Core.Contract.Api.Attributes;
using Qualara.Core.Contract.Api.Response.Result;
using Qualara.Core.Contract.Batching;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Contract.Commands.ModelUpdates
{
    public abstract class ModelCommandBase<TService, TModel, TReturnResult> : Command<TService, TReturnResult>, IModelUpdateCommand<TModel>
    {
        protected abstract void DoValidate();

        /// <summary>
        /// Sealed, so subclasses put their checks in DoValidate and cannot bypass the per-update
        /// validation that follows it.
        /// </summary>
        public sealed override void Validate()
        {
            DoValidate();
            // ModelUpdates has a public setter and may have been set to null; in that case only
            // DoValidate runs.
            if (ModelUpdates is not null)
            {
                foreach (var modelUpdate in ModelUpdates)
                {
                    modelUpdate.Validate();
                }
            }
        }

        public void UpdateModel(TModel model)
        {
            this.Update(model);
        }

        public void AppendModelUpdate(IModelUpdate<TModel> modelUpdate)
        {
            // The null-forgiving operator suppresses only the warning. If ModelUpdates was set to
            // null, this call throws NullReferenceException.
            ModelUpdates!.Add(modelUpdate);
        }

        [PublicModelProperty(IsOptional = true, ApiClient = ApiClient.Ignore)]
        public IList<IModelUpdate<TModel>> ModelUpdates { get; set; } = new List<IModelUpdate<TModel>>();
    }

    public static class ModelCommandBaseExtensions
    {
        public static void Update<TModel>(this IModelUpdateCommand<TModel> command, TModel model)
        {
            // If ModelUpdates is null, the model is left untouched.
            if (command.ModelUpdates is not null)
            {
                var tuples = new List<(IModelUpdate<TModel> value, int priority)>();
                foreach (var item in command.ModelUpdates)
                {
                    if (item is IHavePriority havePriority)
                    {
                        tuples.Add((item, havePriority.Priority));
                    }
                    else
                    {
                        // Updates without IHavePriority get int.MaxValue, so they sort after every
                        // update with a lower explicit priority.
                        tuples.Add((item, int.MaxValue));
                    }
                }

                // Sorts ascending, so lower numbers apply first. For example, updates with
                // priorities 5, none and 1 apply in the order 1, 5, none. List.Sort is not stable,
                // so updates with equal priority may not keep their list order.
                tuples.Sort((lhs, rhs) => lhs.priority.CompareTo(rhs.priority));

                foreach (var tuple in tuples.Select(it => it.value))
                {
                    tuple.Update(model);
                }
            }
        }
    }

    /// <summary>
    /// Adds an abstract CreateModel, which subclasses implement to build a new TModel.
    /// </summary>
    public abstract class ModelCreateCommand<TService, TModel, TResult> : ModelCommandBase<TService, TModel, TResult>, IModelCreateCommand<TModel>
    {
        public abstract TModel CreateModel();
    }

    public abstract class ModelUpdateCommand<TService, TModel, TResult> :
        ModelCommandBase<TService, TModel, TResult>, IEntityReferenceCommand
    {
        public int EntityId { get; set; }

        protected override void DoValidate()
        {
            Verify.Ensure(this, it => it.EntityId).IsEntityId();
        }
    }

    public abstract class ModelUpdateBySystemNameCommand<TService, TModel, TResult> :
        ModelCommandBase<TService, TModel, TResult>
    {
        /// <summary>
        /// Required and init-only, so it must be supplied when the command is created. DoValidate
        /// checks it with IsSystemName.
        /// </summary>
        public required string SystemName { get; init; }

        protected override void DoValidate()
        {
            Verify.Ensure(this, it => it.SystemName).IsSystemName();
        }
    }
}
