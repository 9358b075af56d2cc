// Stand-in for the host program's data package selection: the package that is current and the
// event that tells of a new one.
namespace Nokia.CareSuite.DataPackages
{
    using System;

    /// <summary>
    /// The host's data package selection.
    /// </summary>
    public interface IDataPackage
    {
        /// <summary>
        /// Raised when another data package becomes current.
        /// </summary>
        event EventHandler<DataPackageEventArgs> CurrentDataPackageChanged;
    }

    /// <summary>
    /// Describes a data package event.
    /// </summary>
    public class DataPackageEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataPackageEventArgs"/> class.
        /// </summary>
        /// <param name="dataPackageInfo">The data package, or null for none.</param>
        public DataPackageEventArgs(DataPackageInfo dataPackageInfo)
        {
            this.DataPackageInfo = dataPackageInfo;
        }

        /// <summary>
        /// Gets the data package.
        /// </summary>
        public DataPackageInfo DataPackageInfo { get; private set; }
    }

    /// <summary>
    /// Describes a data package.
    /// </summary>
    public class DataPackageInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataPackageInfo"/> class.
        /// </summary>
        /// <param name="vplPath">The path of the package's VPL file.</param>
        public DataPackageInfo(string vplPath)
        {
            this.VplPath = vplPath;
        }

        /// <summary>
        /// Gets the path of the package's VPL file.
        /// </summary>
        public string VplPath { get; private set; }
    }

    /// <summary>
    /// The data package selection of the host.
    /// </summary>
    public sealed class DataPackage : IDataPackage
    {
        /// <summary>
        /// Raised when another data package becomes current.
        /// </summary>
        public event EventHandler<DataPackageEventArgs> CurrentDataPackageChanged;

        /// <summary>
        /// Makes the package with the given VPL path current and raises the change.
        /// </summary>
        /// <param name="vplPath">The path of the package's VPL file.</param>
        public void SetCurrentDataPackage(string vplPath)
        {
            var handler = this.CurrentDataPackageChanged;
            if (handler != null)
            {
                handler(this, new DataPackageEventArgs(new DataPackageInfo(vplPath)));
            }
        }
    }
}
