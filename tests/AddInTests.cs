/*
 * Exercises the add-in against the stub host. Each test gets a fresh tool list and an application
 * opened new and initialized through the prompting path, so the required properties and context
 * already exist. Tests then read and write document properties by name, run tools directly, and
 * check the results in the properties or in the saved file.
 */
using ClientAutomationCommon.Core;

using Spotfire.Dxp.Application;
using Spotfire.Dxp.Application.Extension;
using Spotfire.Dxp.Data;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;

using Xunit;

using static ClientAutomationCommon.Core.ApplicationContext;

namespace Tests
{
    /// <summary>
    /// Opening a new analysis and each tool, then the rules that they rest on.
    /// </summary>
    public class AddInTests
    {
        private readonly List<CustomTool<AnalysisApplication>> tools = new ClientAutomationAddIn().Load().Tools;

        /// <summary>
        /// Static, so every test instance shares one temporary file; only the save test reads it
        /// back.
        /// </summary>
        private static readonly string file = Path.GetTempFileName();

        private readonly AnalysisApplication app = new AnalysisApplication(file);

        public AddInTests()
        {
            app.OpenNew();
            // Uses ExecuteAndPrompt rather than Execute, so the prompting path is the one that
            // sets up the properties every test relies on.
            Tool<InitializeRequiredPropertiesTool>().ExecuteAndPrompt(app);
        }

        private CustomTool<AnalysisApplication> Tool<T>()
        {
            return tools.Single(t => t is T);
        }

        private DataProperty Property(string name)
        {
            app.Document.Data.Properties.TryGetProperty(DataPropertyClass.Document, name, out DataProperty property);
            return property;
        }

        [Fact]
        public void LoadRegistersTheFourTools()
        {
            Assert.Equal(new[] { typeof(DocumentationTool), typeof(InitializeRequiredPropertiesTool), typeof(PythonTool), typeof(SaveTool) }, tools.Select(t => t.GetType()));
        }

        [Fact]
        public void OpenNewLeavesADocumentWithoutTables()
        {
            Assert.Empty(app.Document.Data.Tables);
        }

        [Fact]
        public void DocumentationIsVisibleAndLicenceGated()
        {
            Assert.True(Tool<DocumentationTool>().IsVisible(app));
            Assert.Throws<InvalidOperationException>(() => Tool<DocumentationTool>().Execute(app));
        }

        [Fact]
        public void InitializeThroughPromptingCreatesAndDescribesTheProperties()
        {
            Assert.Equal(new[] { "", "", "{}", "" }, new[] { ScriptPropertyName, ParameterPropertyName, ReturnPropertyName, LastErrorPropertyName }.Select(n => Property(n).Value));
            var context = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>((string)Property(ApplicationContextPropertyName).Value);
            // Assert.Equal compares sequences in order, so this depends on the order in which the
            // context's JSON lists its values.
            Assert.Equal(new[] { typeof(PythonTool).FullName, typeof(SaveTool).FullName, ScriptPropertyName, ParameterPropertyName, LastErrorPropertyName, ReturnPropertyName, MenuName }, context.Values);
        }

        [Fact]
        public void PythonToolRunsTheScriptWithItsParameters()
        {
            // IronPython returns TryGetProperty's out argument as the second item of a tuple,
            // hence [1]. With a=2 and b=3 from the parameters, the return property becomes "5".
            Property(ScriptPropertyName).Value = "from Spotfire.Dxp.Data import DataPropertyClass as C\n"
                + $"Document.Data.Properties.TryGetProperty(C.Document, '{ReturnPropertyName}')[1].Value = str(a + b)";
            Property(ParameterPropertyName).Value = "{\"a\": 2, \"b\": 3}";

            Tool<PythonTool>().Execute(app);

            Assert.Equal("5", Property(ReturnPropertyName).Value);
        }

        [Fact]
        public void SaveToolWritesTheDocumentProperties()
        {
            Tool<SaveTool>().Execute(app);

            Assert.Contains(ReturnPropertyName + "={}", File.ReadAllLines(file));
        }

        [Fact]
        public void RegisteringDocumentationAgainKeepsTheFirst()
        {
            // Load has already registered a DocumentationTool, and the registrar throws on a
            // repeated type. This second registration must therefore add nothing and raise
            // nothing.
            var registrar = new ClientAutomationAddIn().Load();
            DocumentationTool.RegisterTool(registrar);
            Assert.Single(registrar.Tools.OfType<DocumentationTool>());
        }

        [Fact]
        public void InitializeKeepsValuesButRewritesTheContext()
        {
            Property(ScriptPropertyName).Value = "x";
            Property(ApplicationContextPropertyName).Value = "";

            Tool<InitializeRequiredPropertiesTool>().Execute(app);
            // The second run uses an application that was never opened, so it has no document; the
            // test passes only if that run does not throw.
            Tool<InitializeRequiredPropertiesTool>().Execute(new AnalysisApplication());

            Assert.Equal("x", Property(ScriptPropertyName).Value);
            Assert.NotEqual("", Property(ApplicationContextPropertyName).Value);
        }

        [Fact]
        public void PythonToolKeepsAFailureUntilARunSucceeds()
        {
            // A Python exception's message is stored as is, and the next script, an empty one,
            // succeeds and clears it.
            Property(ScriptPropertyName).Value = "raise ValueError('bad')";
            Tool<PythonTool>().Execute(app);
            Assert.Equal("bad", Property(LastErrorPropertyName).Value);

            Property(ScriptPropertyName).Value = "";
            Tool<PythonTool>().Execute(app);
            Assert.Equal("", Property(LastErrorPropertyName).Value);
        }
    }
}
