namespace Nokia.CareSuite.ProductAdaptation
{
    using Nokia.Wezen.VariantPackage.DataPackage20;
    using Nokia.Wezen.Connectivity.FuseAdaptation;
    using Fuse;

    /// <summary>
    /// Interface for static methods from 3rd party libraries.
    /// </summary>
    internal interface IHelpers
    {
        /// <summary>
        /// Determines whether the specified object is a COM object.
        /// </summary>
        /// <param name="o">The object to test.</param>
        /// <returns>
        /// true if the specified object is a COM object; otherwise, false.
        /// </returns>
        bool IsComObject(object o);

        /// <summary>
        /// Decrements the COM reference count of the specified Runtime Callable Wrapper (RCW).
        /// </summary>
        /// <param name="o">The RCW to be released.</param>
        /// <returns>The new reference count.</returns>
        int ReleaseComObject(object o);

        /// <summary>
        /// Creates the wezen variant configuration.
        /// </summary>
        /// <param name="vplPath">The VPL path.</param>
        /// <returns>Variant Configuration.</returns>
        IWezenVariantConfiguration CreateWezenVariantConfiguration(string vplPath);

        /// <summary>
        /// Creates the wezen fuse connection.
        /// </summary>
        /// <param name="connection">The Data Transfer Layer of Fuse.</param>
        /// <returns>Wezen Fuse Adapter.</returns>
        IWezenFuseConnection CreateWezenFuseConnection(DtlConnection connection);

        /// <summary>
        /// Creates the fuse loader.
        /// </summary>
        /// <returns>Fuse Loader.</returns>
        FuseLoader CreateFuseLoader();
    }
}
