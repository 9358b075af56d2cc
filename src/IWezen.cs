namespace Nokia.CareSuite.ProductAdaptation
{
    using System;
    using Connectivity = Nokia.Wezen.Connectivity;
    using Nokia.Wezen.VariantPackage.DataPackage20;

    /// <summary>
    /// Plug in interface for Wezen.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Event args inherit from EventArgs like they should.")]
    [System.CLSCompliant(false)]
    public interface IWezen
    {
        /// <summary>
        /// Fires when state changes.
        /// </summary>
        event EventHandler<WezenStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Gets the connection id. 
        /// Returns null if connection id is not set yet.
        /// </summary>
        /// <value>
        /// The connection id.
        /// </value>
        string ConnectionId { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is product connected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is product connected; otherwise, <c>false</c>.
        /// </value>
        bool IsProductConnected { get; }

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// This property is true, if connection and sku are ok. 
        /// Otherwise false.
        /// </summary>
        /// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
        bool IsReady { get; }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <returns>Connection.</returns>
        [System.CLSCompliant(false)]
        Connectivity.IWezenConnection GetConnection();

        /// <summary>
        /// Gets the variant configuration.
        /// </summary>
        /// <returns>
        /// Variant Configuration.
        /// </returns>
        [System.CLSCompliant(false)]
        IWezenVariantConfiguration GetVariantConfiguration();

        /// <summary>
        /// Gets the state of the wezen instance.
        /// </summary>
        /// <returns> Wezen state. </returns>
        WezenState GetState();

        /// <summary>
        /// Supresses events.
        /// </summary>
        /// <param name="suppress">
        /// If true events are not fired. Otherwise events are working.
        /// </param>
        void SuppressEvents(bool suppress);
    }
}
