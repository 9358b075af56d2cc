// Stand-in for the host program's Fuse connectivity: it knows the media that are present and
// attaches DTL connections to them.
namespace Nokia.CareSuite.Connectivity
{
    using System;
    using Fuse;

    /// <summary>
    /// Creates DTL connections and attaches them to media.
    /// </summary>
    public sealed class FuseConnectivity
    {
        private readonly string[] presentConnectionIds;

        /// <summary>
        /// Initializes a new instance of the <see cref="FuseConnectivity"/> class.
        /// </summary>
        /// <param name="presentConnectionIds">The connection ids of the media that are present.</param>
        public FuseConnectivity(params string[] presentConnectionIds)
        {
            this.presentConnectionIds = presentConnectionIds;
        }

        /// <summary>
        /// Creates a new DTL connection.
        /// </summary>
        /// <returns>The DTL connection.</returns>
        public DtlConnection CreateDtlConnection()
        {
            return new DtlConnectionClass();
        }

        /// <summary>
        /// Attaches the DTL connection to a medium.
        /// </summary>
        /// <param name="connection">The DTL connection.</param>
        /// <param name="connectionId">The connection id of the medium.</param>
        /// <param name="isConnected">Set to whether the medium is present.</param>
        public void AttachDtlConnection(DtlConnection connection, string connectionId, ref bool isConnected)
        {
            isConnected = Array.IndexOf(this.presentConnectionIds, connectionId) >= 0;
            ((DtlConnectionClass)connection).Attach(connectionId, isConnected);
        }
    }
}
