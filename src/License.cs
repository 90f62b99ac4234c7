using Spotfire.Dxp.Framework.License;

namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// The licensed functions that gate the add-in's tools.
    /// </summary>
    public static class License
    {
        public static class Functions
        {
            public static readonly LicensedFunction seltezoConnectorDocumentationLicense = new LicensedFunction();
        }
    }
}
