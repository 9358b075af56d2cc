// Small working replacement for the Wezen library's connectivity: the adapter that wraps a Fuse
// DTL connection and hands it out as the library's connection.
namespace Nokia.Wezen.Connectivity
{
    /// <summary>
    /// A connection of the Wezen library.
    /// </summary>
    public interface IWezenConnection
    {
    }
}

namespace Nokia.Wezen.Connectivity.FuseAdaptation
{
    using System;
    using Fuse;

    /// <summary>
    /// The Wezen adapter of a Fuse DTL connection.
    /// </summary>
    public interface IWezenFuseConnection
    {
        /// <summary>
        /// Sets the Fuse loader; needed before <see cref="Initialize"/>.
        /// </summary>
        /// <param name="loader">The Fuse loader.</param>
        void SetFuseLoader(FuseLoader loader);

        /// <summary>
        /// Initializes the adapter.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases the adapter.
        /// </summary>
        void Release();
    }

    /// <summary>
    /// Wraps a Fuse DTL connection as a Wezen connection.
    /// </summary>
    public sealed class WezenFuseConnection : IWezenFuseConnection, IWezenConnection
    {
        private FuseLoader loader;

        private WezenFuseConnection(DtlConnection connection)
        {
            this.Connection = connection;
        }

        /// <summary>
        /// Gets the DTL connection that this adapter wraps.
        /// </summary>
        public DtlConnection Connection { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the adapter is initialized and not released.
        /// </summary>
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Creates an adapter of the DTL connection.
        /// </summary>
        /// <param name="connection">The DTL connection.</param>
        /// <returns>The adapter.</returns>
        public static IWezenFuseConnection CreateInstance(DtlConnection connection)
        {
            return new WezenFuseConnection(connection);
        }

        /// <summary>
        /// Sets the Fuse loader; needed before <see cref="Initialize"/>.
        /// </summary>
        /// <param name="loader">The Fuse loader.</param>
        public void SetFuseLoader(FuseLoader loader)
        {
            this.loader = loader;
        }

        /// <summary>
        /// Initializes the adapter.
        /// </summary>
        /// <exception cref="InvalidOperationException">When no Fuse loader was set.</exception>
        public void Initialize()
        {
            if (this.loader == null)
            {
                throw new InvalidOperationException("No Fuse loader was set.");
            }

            this.IsInitialized = true;
        }

        /// <summary>
        /// Releases the adapter.
        /// </summary>
        public void Release()
        {
            this.loader = null;
            this.IsInitialized = false;
        }
    }
}
