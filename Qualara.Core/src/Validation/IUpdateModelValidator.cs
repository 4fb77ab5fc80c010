namespace Qualara.Core.Validation
{
    /// <summary>
    /// Validates a model after an update command has been applied to it.
    /// </summary>
    public interface IUpdateModelValidator<in TModel> : IModelValidator<TModel>
    {
    }
}
