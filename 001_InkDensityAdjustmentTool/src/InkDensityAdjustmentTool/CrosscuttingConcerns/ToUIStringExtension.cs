using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;

namespace InkDensityAdjustmentTool.CrosscuttingConcerns
{
    /// <summary>
    /// Extend class for string reference for to string functioons
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ToUIStringExtension
    {
        /// <summary>
        /// To convert UI string with the UI format culture.
        /// </summary>
        /// <param name="obj">input object.</param>
        /// <returns>ToString with the UI format culture.</returns>
        public static string ToUIString(this object obj)
        {
            // The current thread's culture is swapped and restored in finally, so a
            // culture-sensitive ToString uses the UI format culture only for this call. A null obj
            // throws NullReferenceException.
            CultureInfo bkupCulture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = App.Current.UIFormatCulture;
                return obj.ToString();
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = bkupCulture;
            }

        }

        /// <summary>
        /// To convert UI string with the UI format culture.
        /// </summary>
        /// <typeparam name="T">The type need to be formattable.</typeparam>
        /// <param name="obj">input object.</param>
        /// <param name="format">format string.</param>
        /// <returns>ToString with the UI format culture.</returns>
        public static string ToUIString<T>(this T obj, string format)
            where T : IFormattable
        {
            // The thread culture is left alone here because the culture is passed as the format
            // provider.
            return obj.ToString(format, App.Current.UIFormatCulture);
        }
    }
}
