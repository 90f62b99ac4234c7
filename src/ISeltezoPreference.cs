namespace ClientAutomationCommon.Core
{
    /// <summary>
    ///     Interface for Connector preference.
    /// </summary>
    public interface ISeltezoPreference
    {
        /// <summary>
        ///     Gets the temp folder.
        /// </summary>
        /// <value>
        ///     The temp folder.
        /// </value>
        string TempFolder { get; set; }

        /// <summary>
        ///     Gets the license key.
        /// </summary>
        /// <value>
        ///     The license key.
        /// </value>
        string LicenseKey { get; }

        /// <summary>
        ///     Gets the expiration period.
        /// </summary>
        /// <value>
        ///     The expiration period.
        /// </value>
        string ExpirationPeriod { get; }

        /// <summary>
        ///     Gets the start document.
        /// </summary>
        /// <value>
        ///     The start document.
        /// </value>
        string StartDoc { get; }

        /// <summary>
        ///     Gets the debug mode.
        /// </summary>
        /// <value>
        ///     The debug mode.
        /// </value>
        bool DebugMode { get; }
    }
}
