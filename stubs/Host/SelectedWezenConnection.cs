// Stand-in for the host program's selected connection: the host sets it when a product comes or
// goes.
namespace Nokia.CareSuite.Connectivity
{
    using System;

    /// <summary>
    /// The connection that the host has selected.
    /// </summary>
    public sealed class SelectedWezenConnection : IWezenConnection
    {
        private bool suppressEvents;

        /// <summary>
        /// Raised when the connection changes, unless events are suppressed.
        /// </summary>
        public event EventHandler<WezenConnectionStateChangedEventArgs> ConnectionStateChanged;

        /// <summary>
        /// Gets the connection id of the medium.
        /// </summary>
        public string ConnectionId { get; private set; }

        /// <summary>
        /// Gets a value indicating whether a product is connected.
        /// </summary>
        public bool ProductConnected { get; private set; }

        /// <summary>
        /// Sets the connection id and the product connection, and raises the change.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        /// <param name="productConnected">if set to <c>true</c> a product is connected.</param>
        public void SetConnection(string connectionId, bool productConnected)
        {
            this.ConnectionId = connectionId;
            this.ProductConnected = productConnected;
            var handler = this.ConnectionStateChanged;
            if (!this.suppressEvents && handler != null)
            {
                handler(this, new WezenConnectionStateChangedEventArgs(connectionId, productConnected));
            }
        }

        /// <summary>
        /// Suppresses the connection events.
        /// </summary>
        /// <param name="suppress">If true no events are raised.</param>
        public void SuppressEvents(bool suppress)
        {
            this.suppressEvents = suppress;
        }
    }
}
