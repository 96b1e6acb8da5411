// Stands in for the strange IoC library (outside code, no registry serves it); written from the game's calls.
using System;

namespace strange.extensions.injector.api {
    public interface IInjectionBinder {
        IInjectionBinding Bind<T>();
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type type, object name);
        IInjector injector { get; }
    }

    /// <summary>Injects an object made outside the binder, such as a view that has not woken.</summary>
    public interface IInjector {
        object Inject(object target);
    }

    /// <summary>What a Bind call returns; the calls chain in any order.</summary>
    public interface IInjectionBinding {
        IInjectionBinding To<T>();
        IInjectionBinding ToName(object name);
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToSingleton();
    }
}
