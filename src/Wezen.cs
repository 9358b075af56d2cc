namespace Nokia.CareSuite.ProductAdaptation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Fuse;
    using Nokia.CareSuite.Connectivity;
    using Nokia.CareSuite.DataPackages;
    using Nokia.CareSuite.Diagnostics;
    using Nokia.CareSuite.ProductAdaptation.Properties;
    using Nokia.RD.PlugIn.Attributes;
    using Nokia.Wezen.Connectivity.FuseAdaptation;
    using Nokia.Wezen.VariantPackage.DataPackage20;
    using Connectivity = Nokia.Wezen.Connectivity;

    /// <summary>
    /// Wezen controls the product connection and selection plugins.
    /// </summary>
    [PlugInAttribute]
    public sealed class Wezen : IWezen, IDisposable
    {
        /// <summary>
        /// Guards the state swap and the DTL connection changes in the connection-change handler so
        /// that two change events cannot interleave.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly IWezenConnection selectedWezenConnection;
        private readonly IDataPackage dataPackage;
        private readonly IHelpers helpers;
        private FuseConnectivity fuseConnectivity;
        private DtlConnection connection;
        /// <summary>
        /// Set only after the DTL connection and its Wezen adapter have been built, so later
        /// connection changes reuse them instead of creating new ones.
        /// </summary>
        private bool dtlConnectionInitialized = false;
        private IWezenFuseConnection wezenFuseConnection;
        private IWezenVariantConfiguration wezenVariantConfiguration;
        /// <summary>
        /// Used only for the trace message when the connection moves to a different id.
        /// </summary>
        private string currentConnectionId;

        private bool disposed;

        /// <summary>
        /// Stays null until Initialize runs and again after Dispose; GetState throws while it is
        /// null.
        /// </summary>
        private WezenState state;

        /// <summary>
        /// Initializes a new instance of the <see cref="Wezen" /> class.
        /// </summary>
        /// <param name="wezenConnection">The wezen connection.</param>
        /// <param name="dataPackage">The data package.</param>
        public Wezen(IWezenConnection wezenConnection, IDataPackage dataPackage)
            : this(wezenConnection, dataPackage, new Helpers()) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Wezen" /> class.
        /// </summary>
        /// <param name="wezenConnection">The wezen connection.</param>
        /// <param name="dataPackage">The data package.</param>
        /// <param name="helpers">Static methods from 3rd party libraries.</param>
        internal Wezen(IWezenConnection wezenConnection, IDataPackage dataPackage, IHelpers helpers)
        {
            // The helpers argument is not checked here, so the public constructor is the only path
            // that always supplies one.
            if (wezenConnection == null)
            {
                throw new ArgumentNullException("wezenConnection");
            }

            if (dataPackage == null)
            {
                throw new ArgumentNullException("dataPackage");
            }

            this.selectedWezenConnection = wezenConnection;
            this.dataPackage = dataPackage;
            this.helpers = helpers;
        }

        /// <summary>
        /// Fires when dataPackage or selectedWezenConnection state changes.
        /// </summary>
        public event EventHandler<WezenStateChangedEventArgs> StateChanged;

        /// <summary>
        /// Gets the connection id. 
        /// Returns null if connection id is not set yet.
        /// </summary>
        /// <value>
        /// The connection id.
        /// </value>
        public string ConnectionId
        {
            get
            {
                // Throws InvalidOperationException before Initialize, so all three state
                // properties need Initialize to have been called first.
                return this.GetState().ConnectionId;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the product is connected.
        /// </summary>
        /// <value><c>true</c> if the product is connected; otherwise, <c>false</c>.</value>
        public bool IsProductConnected
        {
            get
            {
                return this.GetState().IsProductConnected;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// This property is true, if connection and sku are ok. 
        /// Otherwise false.
        /// </summary>
        /// <value><c>true</c> if this instance is ready; otherwise, <c>false</c>.</value>
        public bool IsReady
        {
            get
            {
                return this.GetState().IsReady;
            }
        }

        /// <summary>
        /// Gets the connection.
        /// </summary>
        /// <returns> The connection. </returns>
        [CLSCompliant(false)]
        public Connectivity.IWezenConnection GetConnection()
        {
           // Null until a product has connected once; it also stays null if the adapter does not
           // implement the connectivity interface.
           return wezenFuseConnection as Connectivity.IWezenConnection;
        }

        /// <summary>
        /// Gets the variant configuration.
        /// </summary>
        /// <returns>
        /// Variant Configuration.
        /// </returns>
        [CLSCompliant(false)]
        public IWezenVariantConfiguration GetVariantConfiguration()
        {
           // Null until a data package has been loaded while a product is connected, and null
           // again after Dispose.
           return this.wezenVariantConfiguration;
        }

        /// <summary>
        /// Sets the connectivity.
        /// </summary>
        /// <param name="connectivity"> The connectivity. </param>
        public void SetConnectivity(FuseConnectivity connectivity)
        {
            // Must be set before the first connection event with a connected product, because
            // ChangeDtlConnection calls this object without a null check.
            this.fuseConnectivity = connectivity;
        }

        /// <summary>
        /// Gets the state of the wezen instance.
        /// </summary>
        /// <returns> Wezen state. </returns>
        /// <exception cref="System.InvalidOperationException">
        /// When Initialize method has not been called.
        /// </exception>
        public WezenState GetState()
        {
            if (this.state == null)
            {
                throw new InvalidOperationException(Resources.InvalidOperationException_ErrorMessage_InstanceNotInitialized);
            }

            return this.state;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Method is better over events, because this plugin is broadcasted between several nodes.")]
        public void Initialize()
        {
            // The state has to exist before the handler below runs, because the handler reads the
            // old state through GetState.
            this.state = new WezenState(this.selectedWezenConnection.ConnectionId, this.selectedWezenConnection.ProductConnected, false);

            this.selectedWezenConnection.ConnectionStateChanged += this.SelectedWezenConnectionChanged;
            this.dataPackage.CurrentDataPackageChanged += this.CurrentDataPackageChanged;

            // Replays the current connection once, so a product that is already connected is
            // attached without waiting for the next change event.
            var e = new WezenConnectionStateChangedEventArgs(this.selectedWezenConnection.ConnectionId, this.selectedWezenConnection.ProductConnected);
            // A null sender marks this as the initial replay rather than a real event from the
            // connection.
            this.SelectedWezenConnectionChanged(null, e);
        }

        /// <summary>
        /// Supresses events.
        /// </summary>
        /// <param name="suppress">
        /// If true events are not fired. Otherwise events are working.
        /// </param>
        public void SuppressEvents(bool suppress)
        {
            this.selectedWezenConnection.SuppressEvents(suppress);
        }

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing,
        /// releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// Handles a change of the selected wezen connection.
        /// </summary>
        /// <param name="sender"> The sender. </param>
        /// <param name="e"> The <see cref="WezenConnectionStateChangedEventArgs"/> instance containing the event data. </param>
        private void SelectedWezenConnectionChanged(object sender, WezenConnectionStateChangedEventArgs e)
        {
            Tracer<Wezen>.WriteVerbose("Selected connection changed. ConnectionId: {0}, ProductConnected: {1}", e.ConnectionId, e.ProductConnected);

            WezenState oldState;
            WezenState newState;
            bool isReady;

            lock (this.syncRoot)
            {
                oldState = this.GetState();
                isReady = false;
                
                // Only a connected product with a non-empty id gets a DTL attachment; every other
                // case detaches any connection that already exists.
                if (e.ProductConnected && !String.IsNullOrEmpty(e.ConnectionId))
                {
                    // If ConnectToMedia throws, the exception leaves the lock before the state is
                    // replaced, so the old state stays and no event is raised.
                    this.ChangeDtlConnection(e.ConnectionId);

                    this.currentConnectionId = e.ConnectionId;

                    isReady = true;
                }
                else if (this.connection != null)
                {
                    this.connection.Detach();
                }

                // Ready is true only when the DTL connection was changed without an exception; the
                // connection id and connected flag are taken from the event as they are.
                newState = new WezenState(e.ConnectionId, e.ProductConnected, isReady);
                this.state = newState;
            }

            // Raised outside the lock so that subscribers can read the state or call back into
            // this instance without deadlocking.
            this.OnStateChanged(new WezenStateChangedEventArgs(oldState, newState));
        }

        /// <summary>
        /// Currents the data package changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Nokia.CareSuite.DataPackages.DataPackageEventArgs"/> instance containing the event data.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "CurrentDataPackageChanged should NEVER throw an exception.")]
        private void CurrentDataPackageChanged(object sender, DataPackageEventArgs e)
        {
            // An event with no package, an empty VPL path or no connected product is ignored, and
            // the previous configuration stays loaded.
            if (e.DataPackageInfo == null
                || String.IsNullOrEmpty(e.DataPackageInfo.VplPath)
                || this.selectedWezenConnection == null
                || !this.selectedWezenConnection.ProductConnected)
            {
                return;
            }

            Tracer<Wezen>.WriteInformation("Setting data package.");

            // Every exception is caught, so a package that fails to load is only traced and never
            // reaches the code that raised the event.
            try
            {
                if (this.wezenVariantConfiguration != null)
                {
                    // The old configuration is released before the new one is built; if building
                    // fails, the field is left null rather than pointing at a released object.
                    this.wezenVariantConfiguration.Release();
                    this.wezenVariantConfiguration = null;
                }

                this.wezenVariantConfiguration = this.helpers.CreateWezenVariantConfiguration(e.DataPackageInfo.VplPath);
                // The configuration is stored before Initialize, so a failed Initialize leaves a
                // configuration that was created but not initialized.
                this.wezenVariantConfiguration.Initialize();
            }
            catch (Exception ex)
            {
                Tracer<Wezen>.WriteWarning(ex, "Datapackage could not be set");
            }
        }

        /// <summary>
        /// Raises the <see cref="E:StateChanged" /> event.
        /// </summary>
        /// <param name="args"> The <see cref="WezenStateChangedEventArgs"/> instance containing the event data. </param>
        private void OnStateChanged(WezenStateChangedEventArgs args)
        {
            // Copying the handler first keeps a subscriber that unsubscribes at the same moment
            // from causing a null call.
            var handler = this.StateChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }

        /// <summary>
        /// Changes the DTL connection.
        /// </summary>
        /// <param name="connectionId">The connection id.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "releasedComObject should not be called if connection is null.")]
        private void ChangeDtlConnection(string connectionId)
        {
            bool isConnected = false;

            // After the first attach, the same DTL connection is detached and attached again to
            // the new id; only the first attach creates the connection and its adapter.
            if (this.dtlConnectionInitialized)
            {
                this.connection.Detach();
                this.fuseConnectivity.AttachDtlConnection(this.connection, connectionId, ref isConnected);
                Tracer<Wezen>.WriteVerbose("Connection changed. Old: {0}, New: {1}", this.currentConnectionId, connectionId);
            }
            else
            {
                this.connection = this.fuseConnectivity.CreateDtlConnection();
                this.fuseConnectivity.AttachDtlConnection(this.connection, connectionId, ref isConnected);
                this.wezenFuseConnection = helpers.CreateWezenFuseConnection(this.connection);
                // The loader must be set before Initialize on the adapter.
                this.wezenFuseConnection.SetFuseLoader(helpers.CreateFuseLoader());
                this.wezenFuseConnection.Initialize();
                Tracer<Wezen>.WriteVerbose("Connection initialized: {0}", connectionId);
                dtlConnectionInitialized = true;
            }

            try
            {
                // Runs on both paths, so every attach, new or reused, is followed by a media
                // connect.
                this.connection.ConnectToMedia();
            }
            catch (COMException ex)
            {
                Tracer<Wezen>.WriteWarning(ex, "Connect to media fails. Connection Id: {0}", connectionId);
                // Rethrown so the handler does not mark the instance as ready.
                throw;
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Release managed resources
                    this.dataPackage.CurrentDataPackageChanged -= this.CurrentDataPackageChanged;
                    this.selectedWezenConnection.ConnectionStateChanged -= this.SelectedWezenConnectionChanged;
                     
                    // The adapter is released before the connection it wraps is detached and
                    // released.
                    if (this.wezenFuseConnection != null)
                    {
                        this.wezenFuseConnection.Release();
                        this.wezenFuseConnection = null;
                    }

                    if (this.wezenVariantConfiguration != null)
                    {
                        this.wezenVariantConfiguration.Release();
                        this.wezenVariantConfiguration = null;
                    }
                    
                    if (this.connection != null)
                    {
                        this.connection.Detach();
                    }

                    // Releases the wrapper only for a real COM object; a null reference or a test
                    // fake is skipped.
                    this.ReleaseComObject(this.connection);
                    this.connection = null;
                    // Clearing the state makes GetState, and the state properties, throw again
                    // after disposal.
                    this.state = null;
                }
            }

            // Set even when disposing is false, so a second call to Dispose does nothing.
            disposed = true;
        }

        /// <summary>
        /// Releases the COM object if o is COM object.
        /// </summary>
        /// <param name="o">The object to be released.</param>
        private void ReleaseComObject(object o)
        {
            if (o != null && helpers.IsComObject(o))
            {
                helpers.ReleaseComObject(o);
            }
        }
    }
}
