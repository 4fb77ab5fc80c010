namespace Qualara.Core.Contract.App;

public interface IQualaraAppContainer
{
    T Resolve<T>();

    object Resolve(Type type);
}

public interface IQualaraAppContainerRegistry
{
    void Register<TFrom, TTo>() where TTo : TFrom;

    void Register(Type typeFrom, Type typeTo);

    void RegisterInstance<T>(T item) where T : class;

    /// <summary>
    /// Adds one more implementation of TFrom instead of replacing the earlier one.
    /// </summary>
    void RegisterMultiple<TFrom, TTo>() where TTo : TFrom;

    void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

    IQualaraAppContainer Build();
}

/// <summary>
/// Registers a module's components; the module loader creates and calls every implementation.
/// </summary>
public interface IModuleRegistrar
{
    void RegisterComponents(IQualaraAppContainerRegistry registry);
}
