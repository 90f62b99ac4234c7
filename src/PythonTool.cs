/*
 * Runs the document's script property through the script manager, passing the parameters
 * property's JSON object as named variables. The last-error property records the outcome: empty
 * after a run that returns, the exception's message after one that throws. For example, {"a": 2,
 * "b": 3} makes a and b visible to the script.
 */
using Spotfire.Dxp.Application;
using Spotfire.Dxp.Application.Extension;
using Spotfire.Dxp.Data;

using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// Hidden tool that runs the script property with the parameters property's JSON as arguments,
    /// keeping a failure's message in the last-error property.
    /// </summary>
    public class PythonTool : CustomTool<AnalysisApplication>
    {
        public PythonTool() : base("Execute Script")
        {
        }

        protected override bool IsVisibleCore(AnalysisApplication context)
        {
            return false;
        }

        protected override void ExecuteCore(AnalysisApplication context)
        {
            var properties = context.Document.Data.Properties;
            properties.TryGetProperty(DataPropertyClass.Document, ApplicationContext.ScriptPropertyName, out DataProperty script);
            properties.TryGetProperty(DataPropertyClass.Document, ApplicationContext.ParameterPropertyName, out DataProperty parameters);
            // A missing script or parameters property only fails inside the try and is recorded,
            // but lastError itself must exist or the catch has nowhere to write.
            properties.TryGetProperty(DataPropertyClass.Document, ApplicationContext.LastErrorPropertyName, out DataProperty lastError);

            try
            {
                // A JSON null yields no arguments rather than an error; malformed JSON throws here
                // and is caught like a script failure.
                var arguments = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>((string)parameters.Value) ?? new Dictionary<string, object>();
                context.Document.ScriptManager.ExecuteScript((string)script.Value, arguments);
                lastError.Value = "";
            }
            catch (Exception e)
            {
                lastError.Value = e.Message;
            }
        }
    }
}
