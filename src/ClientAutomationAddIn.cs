using Spotfire.Dxp.Application.Extension;

namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// The add-in that the host loads: it registers the automation's tools.
    /// </summary>
    public class ClientAutomationAddIn : AddIn
    {
        protected override void RegisterTools(ToolRegistrar registrar)
        {
            DocumentationTool.RegisterTool(registrar);
            registrar.Register(new InitializeRequiredPropertiesTool());
            registrar.Register(new PythonTool());
            registrar.Register(new SaveTool());
        }
    }
}
