namespace Qualara.Core.Validation
{
    /// <summary>
    /// The default validator: accepts every model.
    /// </summary>
    public class EmptyModelValidator<TModel> : ICreateModelValidator<TModel>, IUpdateModelValidator<TModel>
    {
        public void Validate(TModel model)
        {
        }
    }
}
