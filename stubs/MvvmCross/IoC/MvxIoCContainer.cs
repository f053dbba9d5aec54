// Stand-in for MvvmCross.IoC (MvvmCross package, not served here): IMvxIoCProvider and a small
// container. RegisterType builds a new instance at each Resolve (its constructor's parameters
// resolved from the container); RegisterSingleton hands back one instance.
using System.Reflection;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom;
        void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class;
        void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class;
        void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class;
        bool CanResolve<T>() where T : class;
        T Resolve<T>() where T : class;
        bool TryResolve<T>(out T resolved) where T : class;
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }
    }

    public class MvxIoCContainer : IMvxIoCProvider
    {
        private readonly object _lock = new();
        private readonly Dictionary<Type, Func<object>> _resolvers = new();

        public void RegisterType<TFrom, TTo>() where TFrom : class where TTo : class, TFrom
        {
            Register(typeof(TFrom), () => Construct(typeof(TTo)));
        }

        public void RegisterType<TInterface>(Func<TInterface> constructor) where TInterface : class
        {
            Register(typeof(TInterface), () => constructor());
        }

        public void RegisterSingleton<TInterface>(TInterface theObject) where TInterface : class
        {
            Register(typeof(TInterface), () => theObject);
        }

        public void RegisterSingleton<TInterface>(Func<TInterface> theConstructor) where TInterface : class
        {
            var instance = new Lazy<TInterface>(theConstructor);
            Register(typeof(TInterface), () => instance.Value);
        }

        public bool CanResolve<T>() where T : class
        {
            lock (_lock)
                return _resolvers.ContainsKey(typeof(T));
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve<T>() ? Resolve<T>() : null;
            return resolved != null;
        }

        private void Register(Type type, Func<object> resolver)
        {
            lock (_lock)
                _resolvers[type] = resolver;
        }

        private object Resolve(Type type)
        {
            Func<object> resolver;
            lock (_lock)
                _resolvers.TryGetValue(type, out resolver);

            if (resolver == null)
                throw new MvxIoCResolveException($"Failed to resolve type {type.FullName}: nothing is registered for it.");
            return resolver();
        }

        /// <summary>Builds the type with its public constructor that has the most parameters.</summary>
        private object Construct(Type type)
        {
            var constructor = type.GetConstructors(BindingFlags.Public | BindingFlags.Instance)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault()
                ?? throw new MvxIoCResolveException($"Failed to construct {type.FullName}: it has no public constructor.");

            // A constructor cycle (A needs B, B needs A) recurses here until the stack overflows.
            // MvvmCross's container by default detects such a cycle and throws a resolve
            // exception.
            var arguments = constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments);
        }
    }
}
