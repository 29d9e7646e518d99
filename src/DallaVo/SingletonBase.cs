namespace DallaVo
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Reflection;

    /// <summary>
    /// Base class for creating Singleton instances.
    /// </summary>
    /// <typeparam name="T">The type of the instance.</typeparam>
    public abstract class SingletonBase<T> where T : class
    {
        /// <summary>
        /// Static inner class to provide lazy initialization,
        /// Static constructor needed for lazy init.
        /// </summary>
        private class SingletonFactory
        {
            /// <summary>Stores an instance of the singleton object.</summary>
            internal static readonly T Instance;

            [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
            static SingletonFactory()
            {
                // The nested class's static constructor runs on first access to Instance, so
                // creation is deferred until then.
                Instance = GetInstance();
            }

            private SingletonFactory()
            {
            }

            [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember")]
            private static T GetInstance()
            {
                // first, let's obtain the non-public constructor from the type parameter's type
                var type = typeof(T);

                // c'tor must be non-public and have no parameters
                T instance;
                try
                {
                    // Non-public binding means a type with only a public constructor fails here
                    // and is reported as a TypeLoadException.
                    instance = (T)type.InvokeMember(
                        type.Name,
                        BindingFlags.CreateInstance | BindingFlags.Instance | BindingFlags.NonPublic,
                        null,
                        null,
                        null,
                        CultureInfo.InvariantCulture);
                }
                catch (MissingMethodException mme)
                {
                    throw new TypeLoadException(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "The type '{0}' must have a private constructor to be used in the Singleton pattern.",
                            type.FullName),
                        mme);
                }

                return instance;
            }
        }

        /// <summary>Retrieve a singleton instance of the class.</summary>
        [SuppressMessage("Microsoft.Design", "CA1000:DoNotDeclareStaticMembersOnGenericTypes")]
        public static T Instance
        {
            get { return SingletonFactory.Instance; }
        }
    }
}
