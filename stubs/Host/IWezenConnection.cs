// Stand-in for the host program's connection types: the selected connection that it hands to the
// plug-in, and the state change that it raises.
namespace Nokia.CareSuite.Connectivity
{
    using System;

    /// <summary>
    /// The host's product connection.
    /// </summary>
    public interface IWezenConnection
    {
        /// <summary>
        /// Raised when the connection id or the product connection changes.
        /// </summary>
        event EventHandler<WezenConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Gets the connection id of the medium.
        /// </summary>
        string ConnectionId { get; }

        /// <summary>
        /// Gets a value indicating whether a product is connected.
        /// </summary>
        bool ProductConnected { get; }

        /// <summary>
        /// Suppresses the connection events.
        /// </summary>
        /// <param name="suppress">If true no events are raised.</param>
        void SuppressEvents(bool suppress);
    }

    /// <summary>
    /// Describes a connection state change.
    /// </summary>
    public class WezenConnectionStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WezenConnectionStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="productConnected">if set to <c>true</c> a product is connected.</param>
        public WezenConnectionStateChangedEventArgs(string connectionId, bool productConnected)
        {
            this.ConnectionId = connectionId;
            this.ProductConnected = productConnected;
        }

        /// <summary>
        /// Gets the connection id.
        /// </summary>
        public string ConnectionId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a product is connected.
        /// </summary>
        public bool ProductConnected { get; private set; }
    }
}
