// Stand-in for the host program's tracer: writes each trace as one line to standard error.
namespace Nokia.CareSuite.Diagnostics
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Writes traces of the type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type that traces.</typeparam>
    public static class Tracer<T>
    {
        /// <summary>
        /// Writes a verbose trace.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The message arguments.</param>
        public static void WriteVerbose(string format, params object[] args)
        {
            Write("Verbose", string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes an information trace.
        /// </summary>
        /// <param name="format">The message format.</param>
        /// <param name="args">The message arguments.</param>
        public static void WriteInformation(string format, params object[] args)
        {
            Write("Information", string.Format(CultureInfo.InvariantCulture, format, args));
        }

        /// <summary>
        /// Writes a warning trace with the exception that caused it.
        /// </summary>
        /// <param name="exception">The exception.</param>
        /// <param name="format">The message format.</param>
        /// <param name="args">The message arguments.</param>
        public static void WriteWarning(Exception exception, string format, params object[] args)
        {
            Write("Warning", string.Format(CultureInfo.InvariantCulture, format, args) + ": " + exception.Message);
        }

        private static void Write(string level, string message)
        {
            Console.Error.WriteLine("{0} {1}: {2}", level, typeof(T).Name, message);
        }
    }
}
