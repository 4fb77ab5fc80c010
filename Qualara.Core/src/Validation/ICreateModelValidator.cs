namespace Qualara.Core.Validation
{
    /// <summary>
    /// Validates a model after a create command has been applied to it.
    /// </summary>
    public interface ICreateModelValidator<in TModel> : IModelValidator<TModel>
    {
    }
}
