/*
 * Makes sure the current document carries the string properties whose names come from
 * ApplicationContext, creating any that are missing. It then writes a JSON map of tool type names
 * and property names into one context property, which it overwrites on every run. Existing script,
 * parameter, return and error values are left untouched.
 */
using Spotfire.Dxp.Application;
using Spotfire.Dxp.Application.Extension;
using Spotfire.Dxp.Data;

using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace ClientAutomationCommon.Core
{
    public class InitializeRequiredPropertiesTool : CustomTool<AnalysisApplication>
    {
        private const string MenuName = "Initialize Required Properties";

        public InitializeRequiredPropertiesTool() : base(MenuName)
        {
        }

        /// <summary>
        /// The tool is hidden from menus, but it can still be executed directly.
        /// </summary>
        protected override bool IsVisibleCore(AnalysisApplication context)
        {
            return false;
        }

        protected override bool IsEnabledCore(AnalysisApplication context)
        {
            return true;
        }

        protected override bool GetSupportsPromptingCore()
        {
            return true;
        }

        /// <summary>
        /// ExecuteCore runs first, so the properties are also created on the prompting path before
        /// the base implementation supplies its result.
        /// </summary>
        protected override IEnumerable<object> ExecuteAndPromptCore(AnalysisApplication context)
        {
            ExecuteCore(context);
            return base.ExecuteAndPromptCore(context);
        }

        protected override void ExecuteCore(AnalysisApplication context)
        {
            // Without an open document there is nothing to initialize, so the tool does nothing.
            if (context.Document != null)
            {
                CreateMissingProperty(context, ApplicationContext.ScriptPropertyName);
                CreateMissingProperty(context, ApplicationContext.ParameterPropertyName);
                // The return property starts as "{}", an empty JSON object, while the others start
                // as empty strings.
                CreateMissingProperty(context, ApplicationContext.ReturnPropertyName, "{}");
                CreateMissingProperty(context, ApplicationContext.LastErrorPropertyName);

                var applicationContext = new Dictionary<string, string>
                {
                    { "executeTool", typeof(PythonTool).FullName },
                    { "saveTool", typeof(SaveTool).FullName },
                    { "scriptPropertyName", ApplicationContext.ScriptPropertyName },
                    { "scriptParametersPropertyName", ApplicationContext.ParameterPropertyName },
                    { "lastErrorPropertyName", ApplicationContext.LastErrorPropertyName },
                    { "returnPropertyName", ApplicationContext.ReturnPropertyName },
                    { "applicationName", ApplicationContext.MenuName }
                };

                // forceReplace is true here, so an older context value is replaced by the current
                // type and property names.
                CreateMissingProperty(context, ApplicationContext.ApplicationContextPropertyName, new JavaScriptSerializer().Serialize(applicationContext), true);
            }
        }

        /// <summary>
        /// This method relies on the caller having checked Document for null. An existing property
        /// keeps its value unless forceReplace is set. A new one is created as a persistent,
        /// visible String property holding defaultValue. For example, a script property already set
        /// to "x" stays "x".
        /// </summary>
        protected virtual void CreateMissingProperty(AnalysisApplication analysisApplication, string propertyName, string defaultValue = "", bool forceReplace = false)
        {
            var properties = analysisApplication.Document.Data.Properties;

            if (properties.TryGetProperty(DataPropertyClass.Document, propertyName, out DataProperty requiredProperty))
            {
                if (forceReplace)
                {
                    requiredProperty.Value = defaultValue;
                }

                return;
            }

            requiredProperty = DataProperty.CreateCustomPrototype(propertyName, DataType.String, DataPropertyAttributes.IsPersistent | DataPropertyAttributes.IsVisible);
            requiredProperty.Value = defaultValue;
            properties.AddProperty(DataPropertyClass.Document, requiredProperty);
        }
    }
}
