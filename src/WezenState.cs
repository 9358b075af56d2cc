namespace Nokia.CareSuite.ProductAdaptation
{
    using System;

    /// <summary>
    /// Represents state of a Wezen instance.
    /// </summary>
    public sealed class WezenState
    {
        /// <summary>
        /// All fields are read-only, so a state is a snapshot and every change builds a new
        /// instance.
        /// </summary>
        private readonly string connectionId;
        private readonly bool isProductConnected;
        /// <summary>
        /// Ready implies that a product is connected and that a DTL connection was attached with
        /// the given id.
        /// </summary>
        private readonly bool isReady;

        /// <summary>
        /// Initializes a new instance of the <see cref="WezenState"/> class.
        /// </summary>
        /// <param name="connectionId">A connection id.</param>
        /// <param name="isProductConnected">if set to <c>true</c> product is connected.</param>
        /// <param name="isReady">if set to <c>true</c> product is ready to be used.</param>
        public WezenState(string connectionId, bool isProductConnected, bool isReady)
        {
            // No checks are made here: the id may be null or empty, for example when no product is
            // connected.
            this.connectionId = connectionId;
            this.isProductConnected = isProductConnected;
            this.isReady = isReady;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is ready; otherwise, <c>false</c>.
        /// </value>
        public bool IsReady
        {
            get { return this.isReady; }
        }

        /// <summary>
        /// Gets the connection id.
        /// </summary>
        /// <value>
        /// The connection id.
        /// </value>
        public string ConnectionId
        {
            get { return this.connectionId; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is product connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is product connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsProductConnected
        {
            get { return this.isProductConnected; }
        }
    }

    /// <summary>
    /// Describes a wezen state change event.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Event args inherit from EventArgs like they should.")]
    public class WezenStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The old state is the snapshot taken under the lock just before the change, so
        /// subscribers can compare the two states to see what changed.
        /// </summary>
        private readonly WezenState oldState;

        /// <summary>
        /// The new state is the same instance that GetState returns right after the change, until
        /// the next change replaces it.
        /// </summary>
        private readonly WezenState newState;

        /// <summary>
        /// Initializes a new instance of the <see cref="Nokia.CareSuite.ProductAdaptation.WezenStateChangedEventArgs"/> class.
        /// </summary>
        /// <param name="oldState"> The old state. </param>
        /// <param name="newState"> The new state. </param>
        public WezenStateChangedEventArgs(WezenState oldState, WezenState newState)
        {
            this.oldState = oldState;
            this.newState = newState;
        }

        /// <summary>
        /// Gets the new state.
        /// </summary>
        /// <value> The new state. </value>
        public WezenState NewState
        {
            get { return this.newState; }
        }

        /// <summary>
        /// Gets the old state.
        /// </summary>
        /// <value> The old state. </value>
        public WezenState OldState
        {
            get { return this.oldState; }
        }
    }
}
