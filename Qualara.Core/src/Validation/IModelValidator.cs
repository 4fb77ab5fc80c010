/*
 * Validates a model; being contravariant, a validator for a base type serves derived models.
 */
namespace Qualara.Core.Validation
{
    public interface IModelValidator<in TModel>
    {
        void Validate(TModel model);
    }
}
