/*
 * Runs one script against a new analysis from the command line. The initialize tool first creates
 * the document properties and a JSON context property. The context then supplies the property
 * names and the type names of the execute and save tools. The script file and optional parameters
 * are written into those properties, the execute tool runs, its return and last error are printed,
 * and the save tool writes the analysis.
 */
using ClientAutomationCommon.Core;

using log4net.Config;

using Spotfire.Dxp.Application;
using Spotfire.Dxp.Data;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

/// <summary>
/// Does the host's part. Arguments: ANALYSIS_FILE SCRIPT_FILE [PARAMETERS_JSON].
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        BasicConfigurator.Configure();
        var app = new AnalysisApplication(args[0]);
        app.OpenNew();
        var tools = new ClientAutomationAddIn().Load().Tools;
        foreach (var tool in tools)
        {
            Console.WriteLine($"{tool.MenuText}: visible {tool.IsVisible(app)}, enabled {tool.IsEnabled(app)}");
        }

        // This must come before the context lookup below, because the prompting initialization is
        // what creates the context property that lookup reads.
        tools.OfType<InitializeRequiredPropertiesTool>().Single().ExecuteAndPrompt(app);
        var properties = app.Document.Data.Properties;
        properties.TryGetProperty(DataPropertyClass.Document, ApplicationContext.ApplicationContextPropertyName, out DataProperty property);
        var context = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>((string)property.Value);
        // Each key must be present in the context, since the dictionary indexer throws on an
        // unknown key; the returned property is then used without a null check.
        DataProperty Property(string key)
        {
            properties.TryGetProperty(DataPropertyClass.Document, context[key], out property);
            return property;
        }

        Property("scriptPropertyName").Value = File.ReadAllText(args[1]);
        // Without a third argument the parameters are an empty JSON object, so the script runs
        // with no extra variables.
        Property("scriptParametersPropertyName").Value = args.Length > 2 ? args[2] : "{}";
        tools.Single(t => t.GetType().FullName == context["executeTool"]).Execute(app);
        Console.WriteLine($"Return: {Property("returnPropertyName").Value}\nLast error: {Property("lastErrorPropertyName").Value}");
        tools.Single(t => t.GetType().FullName == context["saveTool"]).Execute(app);
    }
}
