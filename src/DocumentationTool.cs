/*
 * Adds a licensed menu command that passes the documentation URL from ApplicationContext to
 * Process.Start. Registration logs a warning if it fails instead of letting the exception escape.
 */
using log4net;

using Spotfire.Dxp.Application;
using Spotfire.Dxp.Application.Extension;
using static Spotfire.Dxp.Application.Extension.AddIn;

using System;
using System.Diagnostics;

using static ClientAutomationCommon.Core.License;

namespace ClientAutomationCommon.Core
{
    public class DocumentationTool : CustomTool<AnalysisApplication>
    {
        public static readonly ILog Logger = LogManager.GetLogger(typeof(DocumentationTool));

        /// <summary>
        /// Every exception from Register is caught and logged as a warning. A failed or repeated
        /// registration therefore never aborts the caller.
        /// </summary>
        public static void RegisterTool(ToolRegistrar registrar)
        {
            try
            {
                registrar.Register(new DocumentationTool());
            }
            catch (Exception e)
            {
                Logger.Warn("Tool may already be present", e);
            }
        }

        /// <summary>
        /// Appears under a custom "Seltezo" &gt; "Help" menu and is gated by the documentation
        /// license function.
        /// </summary>
        public DocumentationTool() : base("Documentation", Functions.seltezoConnectorDocumentationLicense, MenuCategory.CreateCustom("Seltezo", "Help")) { }

        /// <summary>
        /// The command is always enabled. Access is controlled by the license function passed to
        /// the base constructor.
        /// </summary>
        protected override bool IsEnabledCore(AnalysisApplication context)
        {
            return true;
        }

        /// <summary>
        /// The command is always visible in its menu category, whatever the context.
        /// </summary>
        protected override bool IsVisibleCore(AnalysisApplication context)
        {
            return true;
        }

        protected override void ExecuteCore(AnalysisApplication context)
        {
            // The context is not used here, because the same URL opens for any analysis.
            Process.Start(ApplicationContext.DocumentationUrl);
        }
    }
}
