// Stand-in for the Fuse COM library, the device layer: plain classes, no COM and no device. A DTL
// connection connects to its medium only when it is attached to one that is present.
namespace Fuse
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A Data Transfer Layer connection.
    /// </summary>
    public interface DtlConnection
    {
        /// <summary>
        /// Connects to the medium that the connection is attached to.
        /// </summary>
        void ConnectToMedia();

        /// <summary>
        /// Ends the attachment to the medium.
        /// </summary>
        void Detach();
    }

    /// <summary>
    /// The Fuse loader.
    /// </summary>
    public interface FuseLoader
    {
    }

    /// <summary>
    /// Creates a Fuse loader.
    /// </summary>
    public class FuseLoaderClass : FuseLoader
    {
    }

    /// <summary>
    /// A DTL connection.
    /// </summary>
    public class DtlConnectionClass : DtlConnection
    {
        private bool mediumPresent;

        /// <summary>
        /// Gets the connection id of the medium it is attached to; null when it is not attached.
        /// </summary>
        public string ConnectionId { get; private set; }

        /// <summary>
        /// Connects to the medium that the connection is attached to.
        /// </summary>
        /// <exception cref="COMException">When no present medium is attached.</exception>
        public void ConnectToMedia()
        {
            if (!this.mediumPresent)
            {
                throw new COMException("No medium present on connection id: " + this.ConnectionId);
            }
        }

        /// <summary>
        /// Ends the attachment to the medium; does nothing when there is none.
        /// </summary>
        public void Detach()
        {
            this.ConnectionId = null;
            this.mediumPresent = false;
        }

        internal void Attach(string connectionId, bool present)
        {
            this.ConnectionId = connectionId;
            this.mediumPresent = present;
        }
    }
}
