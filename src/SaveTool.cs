/*
 * Wraps the application's Save as a tool, so a caller holding only the tool list can save the
 * analysis; the example reaches it through the context's saveTool type name.
 */
using Spotfire.Dxp.Application;
using Spotfire.Dxp.Application.Extension;

namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// Hidden tool that saves the analysis.
    /// </summary>
    public class SaveTool : CustomTool<AnalysisApplication>
    {
        public SaveTool() : base("Save")
        {
        }

        protected override bool IsVisibleCore(AnalysisApplication context)
        {
            return false;
        }

        protected override void ExecuteCore(AnalysisApplication context)
        {
            context.Save();
        }
    }
}
