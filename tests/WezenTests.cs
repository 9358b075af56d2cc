/*
 * Runs the plug-in the way the host does. Each test builds a new Wezen that is wired to a host
 * selected connection, to a data package selection and to connectivity with USB1 and USB2 present,
 * and it records every StateChanged argument. The tests act only through the host stubs, by
 * setting the connection or the current package, and they inspect the plug-in through GetState,
 * GetConnection and GetVariantConfiguration. They unwrap the adapter down to the stub DTL
 * connection to see its attachment. xUnit makes a new instance for each test and calls Dispose
 * after it.
 */
namespace ProductAdaptation.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using Fuse;
    using Nokia.CareSuite.Connectivity;
    using Nokia.CareSuite.DataPackages;
    using Nokia.CareSuite.ProductAdaptation;
    using Nokia.Wezen.Connectivity.FuseAdaptation;
    using Nokia.Wezen.VariantPackage.DataPackage20;
    using Xunit;

    /// <summary>
    /// The jobs of the plug-in, each run as the host runs it: its selected connection, its data
    /// package and the Fuse connectivity with the media USB1 and USB2 present.
    /// </summary>
    public sealed class WezenTests : IDisposable
    {
        /// <summary>
        /// The message that every state read must carry outside the span from Initialize to
        /// Dispose.
        /// </summary>
        private const string NotInitialized = "This object has not been initialized yet.";

        private readonly SelectedWezenConnection connection = new SelectedWezenConnection();
        private readonly DataPackage dataPackage = new DataPackage();
        /// <summary>
        /// Tests count these to tell whether a change was raised at all.
        /// </summary>
        private readonly List<WezenStateChangedEventArgs> changes = new List<WezenStateChangedEventArgs>();
        /// <summary>
        /// A temporary folder for each test that holds the VPL files; Dispose deletes it.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;
        private readonly Wezen wezen;

        public WezenTests()
        {
            this.wezen = new Wezen(this.connection, this.dataPackage);
            // Any id other than USB1 or USB2 attaches to a medium that is not present.
            this.wezen.SetConnectivity(new FuseConnectivity("USB1", "USB2"));
            this.wezen.StateChanged += (sender, e) => this.changes.Add(e);
        }

        public void Dispose()
        {
            // Tests that already disposed the plug-in depend on another Dispose being harmless.
            this.wezen.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void StartReplaysTheConnectedProduct()
        {
            // The product is connected before start, so Initialize raises one change: from
            // connected and not ready to connected and ready.
            this.connection.SetConnection("USB1", true);

            this.wezen.Initialize();

            var change = Assert.Single(this.changes);
            Assert.Equal(("USB1", true, false), State(change.OldState));
            Assert.Equal(("USB1", true, true), State(change.NewState));
            var adapter = Assert.IsType<WezenFuseConnection>(this.wezen.GetConnection());
            Assert.True(adapter.IsInitialized);
            Assert.Equal("USB1", Dtl(adapter).ConnectionId);
        }

        [Fact]
        public void FollowsTheConnection()
        {
            this.StartOn("USB1");
            var adapter = this.wezen.GetConnection();

            // Changing the medium keeps the same adapter and reattaches its DTL connection to
            // USB2.
            this.connection.SetConnection("USB2", true);

            Assert.Same(adapter, this.wezen.GetConnection());
            Assert.Equal("USB2", Dtl(adapter).ConnectionId);
            Assert.Equal(("USB2", true, true), State(this.wezen.GetState()));

            // A disconnect detaches the DTL connection and leaves the last state with no id, not
            // connected and not ready.
            this.connection.SetConnection(null, false);

            Assert.Null(Dtl(adapter).ConnectionId);
            Assert.Equal((null, false, false), State(this.changes[^1].NewState));
        }

        [Fact]
        public void LoadsTheDataPackage()
        {
            this.StartOn("USB1");
            this.dataPackage.SetCurrentDataPackage(this.Vpl("a.vpl"));
            var first = (WezenVariantConfiguration)this.wezen.GetVariantConfiguration();

            this.dataPackage.SetCurrentDataPackage(this.Vpl("b.vpl"));

            var second = (WezenVariantConfiguration)this.wezen.GetVariantConfiguration();
            // A new package builds a new configuration and releases the old one.
            Assert.NotSame(first, second);
            Assert.False(first.IsInitialized);
            Assert.True(second.IsInitialized);
        }

        [Fact]
        public void StateIsReadOnlyBetweenInitializeAndDispose()
        {
            Action[] reads =
            {
                () => this.wezen.GetState(),
                () => _ = this.wezen.ConnectionId,
                () => _ = this.wezen.IsProductConnected,
                () => _ = this.wezen.IsReady,
            };
            foreach (var read in reads)
            {
                // Before Initialize, every read throws with the fixed message.
                Assert.Equal(NotInitialized, Assert.Throws<InvalidOperationException>(read).Message);
            }

            this.StartOn("USB2");
            Assert.Equal("USB2", this.wezen.ConnectionId);
            Assert.True(this.wezen.IsProductConnected);
            Assert.True(this.wezen.IsReady);

            this.wezen.Dispose();
            // After Dispose, the reads throw again, as before Initialize.
            foreach (var read in reads)
            {
                Assert.Equal(NotInitialized, Assert.Throws<InvalidOperationException>(read).Message);
            }
        }

        [Fact]
        public void HandsOutTheConnectionOnceAProductConnected()
        {
            // With no product connected, Initialize hands out no adapter until a product connects.
            this.wezen.Initialize();
            Assert.Null(this.wezen.GetConnection());

            this.connection.SetConnection("USB1", true);

            Assert.IsType<WezenFuseConnection>(this.wezen.GetConnection());
        }

        [Fact]
        public void SuppressedEventsRaiseNoStateChange()
        {
            this.StartOn("USB1");

            this.wezen.SuppressEvents(true);
            this.connection.SetConnection("USB2", true);
            Assert.Single(this.changes);

            this.wezen.SuppressEvents(false);
            this.connection.SetConnection("USB2", true);
            Assert.Equal(2, this.changes.Count);
        }

        [Fact]
        public void DisposeReleasesAllAndUnsubscribes()
        {
            this.StartOn("USB1");
            this.dataPackage.SetCurrentDataPackage(this.Vpl("a.vpl"));
            var adapter = (WezenFuseConnection)this.wezen.GetConnection();
            var configuration = (WezenVariantConfiguration)this.wezen.GetVariantConfiguration();

            this.wezen.Dispose();
            // The second Dispose must not throw.
            this.wezen.Dispose();

            Assert.False(adapter.IsInitialized);
            Assert.False(configuration.IsInitialized);
            Assert.Null(Dtl(adapter).ConnectionId);
            Assert.Null(this.wezen.GetConnection());
            Assert.Null(this.wezen.GetVariantConfiguration());
            // After Dispose, host events load no configuration and raise no change.
            this.connection.SetConnection("USB2", true);
            this.dataPackage.SetCurrentDataPackage(this.Vpl("b.vpl"));
            Assert.Null(this.wezen.GetVariantConfiguration());
            Assert.Single(this.changes);
        }

        [Fact]
        public void ProductOnAnEmptyIdIsNotReadyAndAttachesNothing()
        {
            this.wezen.Initialize();

            // An empty id with a product connected is kept in the state, but it is not ready and
            // gets no adapter.
            this.connection.SetConnection(string.Empty, true);

            Assert.Equal((string.Empty, true, false), State(this.wezen.GetState()));
            Assert.Null(this.wezen.GetConnection());
        }

        [Fact]
        public void MediumNotPresentThrowsToTheRaiserAndKeepsTheState()
        {
            this.StartOn("USB1");
            var before = this.wezen.GetState();

            // USB9 is not present, so the COMException reaches the caller of SetConnection; the
            // plug-in keeps the same state object and records no change.
            Assert.Throws<COMException>(() => this.connection.SetConnection("USB9", true));

            Assert.Same(before, this.wezen.GetState());
            Assert.Single(this.changes);
        }

        [Fact]
        public void DataPackagesThatCannotLoadAreIgnoredOrTraced()
        {
            this.StartOn("USB1");
            this.dataPackage.SetCurrentDataPackage(this.Vpl("a.vpl"));
            var loaded = this.wezen.GetVariantConfiguration();

            // An empty path leaves the loaded configuration in place.
            this.dataPackage.SetCurrentDataPackage(string.Empty);
            Assert.Same(loaded, this.wezen.GetVariantConfiguration());

            // With no product connected, the next package is ignored.
            this.connection.SetConnection(null, false);
            this.dataPackage.SetCurrentDataPackage(this.Vpl("b.vpl"));
            Assert.Same(loaded, this.wezen.GetVariantConfiguration());

            this.connection.SetConnection("USB1", true);
            // Tracer writes to standard error, so it is captured here and restored in finally,
            // even if the call throws.
            var error = Console.Error;
            var traces = new StringWriter();
            Console.SetError(traces);
            try
            {
                // XmlDocument.Load fails on the missing file; the plug-in must trace a warning
                // instead of throwing.
                this.dataPackage.SetCurrentDataPackage(Path.Combine(this.folder, "missing.vpl"));
            }
            finally
            {
                Console.SetError(error);
            }

            // Tracer writes the level, then the type name Wezen, then the message and the
            // exception text.
            Assert.Contains("Warning Wezen: Datapackage could not be set", traces.ToString());
        }

        /// <summary>
        /// Flattens a state so that a single Assert.Equal compares all three values.
        /// </summary>
        private static (string, bool, bool) State(WezenState state)
        {
            return (state.ConnectionId, state.IsProductConnected, state.IsReady);
        }

        /// <summary>
        /// The casts fail unless the adapter wraps the stub DTL connection.
        /// </summary>
        private static DtlConnectionClass Dtl(object adapter)
        {
            return (DtlConnectionClass)((WezenFuseConnection)adapter).Connection;
        }

        /// <summary>
        /// Sets the connection before Initialize so that the start replays it.
        /// </summary>
        private void StartOn(string connectionId)
        {
            this.connection.SetConnection(connectionId, true);
            this.wezen.Initialize();
        }

        private string Vpl(string name)
        {
            string path = Path.Combine(this.folder, name);
            // Minimal well-formed XML so that loading succeeds; the name makes each file's content
            // differ.
            File.WriteAllText(path, "<vpl><product name=\"" + name + "\" /></vpl>");
            return path;
        }
    }
}
