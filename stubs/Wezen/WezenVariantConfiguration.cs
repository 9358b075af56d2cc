// Small working replacement for the Wezen library's variant configuration: it loads the VPL file
// of a data package as XML.
namespace Nokia.Wezen.VariantPackage.DataPackage20
{
    using System.Xml;

    /// <summary>
    /// The variant configuration of a data package.
    /// </summary>
    public interface IWezenVariantConfiguration
    {
        /// <summary>
        /// Loads the configuration.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Releases the configuration.
        /// </summary>
        void Release();
    }

    /// <summary>
    /// The variant configuration of the VPL file of a data package.
    /// </summary>
    public sealed class WezenVariantConfiguration : IWezenVariantConfiguration
    {
        private readonly string vplPath;
        private XmlDocument document;

        private WezenVariantConfiguration(string vplPath)
        {
            this.vplPath = vplPath;
        }

        /// <summary>
        /// Gets a value indicating whether the VPL file is loaded and not released.
        /// </summary>
        public bool IsInitialized
        {
            get { return this.document != null; }
        }

        /// <summary>
        /// Creates the variant configuration of a VPL file.
        /// </summary>
        /// <param name="vplPath">The path of the VPL file.</param>
        /// <returns>The variant configuration.</returns>
        public static IWezenVariantConfiguration CreateInstance(string vplPath)
        {
            return new WezenVariantConfiguration(vplPath);
        }

        /// <summary>
        /// Loads the VPL file as XML.
        /// </summary>
        /// <exception cref="System.IO.IOException">When the file can't be read.</exception>
        /// <exception cref="XmlException">When the file is not well-formed XML.</exception>
        public void Initialize()
        {
            var loaded = new XmlDocument();
            loaded.Load(this.vplPath);
            this.document = loaded;
        }

        /// <summary>
        /// Releases the loaded VPL file.
        /// </summary>
        public void Release()
        {
            this.document = null;
        }
    }
}
