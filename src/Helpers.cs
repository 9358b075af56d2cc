namespace Nokia.CareSuite.ProductAdaptation
{
    using System.Runtime.InteropServices;
    using Nokia.Wezen.VariantPackage.DataPackage20;
    using Nokia.Wezen.Connectivity.FuseAdaptation;
    using Fuse;

    /// <summary>
    /// Helpers class decorates static methods from 3rd party libraries.
    /// Therefore it can be mocked in tests.
    /// </summary>
    internal sealed class Helpers : IHelpers
    {
        /// <summary>
        /// Determines whether the specified object is a COM object.
        /// </summary>
        /// <param name="o">The object to test.</param>
        /// <returns>
        /// true if the specified object is a COM object; otherwise, false.
        /// </returns>
        public bool IsComObject(object o)
        {
            // Forwards to Marshal.IsComObject so tests can substitute a fake that reports any
            // object as a COM object or not.
            return Marshal.IsComObject(o);
        }

        /// <summary>
        /// Decrements the COM reference count of the specified Runtime Callable Wrapper (RCW).
        /// </summary>
        /// <param name="o">The RCW to be released.</param>
        /// <returns>The new reference count.</returns>
        public int ReleaseComObject(object o)
        {
            // Each call lowers the wrapper's reference count by one; once it reaches zero the
            // wrapper can no longer be used from managed code.
            return Marshal.ReleaseComObject(o);
        }

        /// <summary>
        /// Creates the wezen variant configuration.
        /// </summary>
        /// <param name="vplPath">The VPL path.</param>
        /// <returns>Variant Configuration.</returns>
        public IWezenVariantConfiguration CreateWezenVariantConfiguration(string vplPath)
        {
            // The VPL path is handed over unchanged, so any path checks happen in the library, not
            // here.
            return WezenVariantConfiguration.CreateInstance(vplPath);
        }

        /// <summary>
        /// Creates the wezen fuse connection.
        /// </summary>
        /// <param name="connection">The Data Transfer Layer of Fuse.</param>
        /// <returns>
        /// Wezen Fuse Adapter.
        /// </returns>
        public IWezenFuseConnection CreateWezenFuseConnection(DtlConnection connection)
        {
            // The returned adapter wraps the given DTL connection, which must already exist when
            // this is called.
            return WezenFuseConnection.CreateInstance(connection);
        }

        /// <summary>
        /// Creates the fuse loader.
        /// </summary>
        /// <returns>Fuse Loader.</returns>
        public FuseLoader CreateFuseLoader()
        {
            // Each call creates a new COM loader instance; nothing is cached or shared between
            // calls.
            return new FuseLoaderClass();
        }
    }
}
