// Stand-in for the host program's API, which is not on these machines: what the add-in and example call.
using IronPython.Hosting;

using Spotfire.Dxp.Application.Scripting;
using Spotfire.Dxp.Data;
using Spotfire.Dxp.Framework.License;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Spotfire.Dxp.Application
{
    /// <summary>
    /// Saves the document's properties, a name=value line each, to the file it was created with.
    /// </summary>
    public class AnalysisApplication
    {
        private readonly string file;

        public AnalysisApplication(string file = null) => this.file = file;

        public Document Document { get; private set; }

        /// <summary>
        /// Ignores the data source and settings and always adds one empty table, unlike Spotfire,
        /// which loads the data source's data into the new document.
        /// </summary>
        public bool Open(DataSource dataSource, DocumentOpenSettings settings)
        {
            Document = new Document();
            Document.Data.Tables.Add(new DataTable());
            return true;
        }

        /// <summary>
        /// Unlike Spotfire, which saves the whole analysis file, this stub writes nothing but the
        /// properties, and it throws when no file was given at construction.
        /// </summary>
        public void Save()
        {
            File.WriteAllLines(file, Document.Data.Properties.All.Values.Select(p => p.Name + "=" + p.Value));
        }
    }

    public class Document
    {
        public DataManager Data { get; } = new DataManager();

        public ScriptManager ScriptManager => new ScriptManager { document = this };
    }

    public class DocumentOpenSettings
    {
        public bool AutoConfigure { get; set; }

        public bool AutoCreateFilters { get; set; }
    }
}

namespace Spotfire.Dxp.Application.Extension
{
    /// <summary>
    /// A tool gated by a licensed function is never enabled: the stand-in grants no licence.
    /// </summary>
    public abstract class CustomTool<TContext>
    {
        private readonly LicensedFunction licensedFunction;

        protected CustomTool(string menuText, LicensedFunction licensedFunction = null, MenuCategory category = null)
        {
            MenuText = menuText;
            this.licensedFunction = licensedFunction;
        }

        public string MenuText { get; }

        public bool IsVisible(TContext context) => IsVisibleCore(context);

        public bool IsEnabled(TContext context) => licensedFunction == null && IsEnabledCore(context);

        public void Execute(TContext context) => Run(context, ExecuteCore);

        public void ExecuteAndPrompt(TContext context) => Run(context, c => ExecuteAndPromptCore(c).ToList());

        protected virtual bool IsVisibleCore(TContext context) => true;

        protected virtual bool IsEnabledCore(TContext context) => true;

        protected virtual bool GetSupportsPromptingCore() => false;

        protected virtual IEnumerable<object> ExecuteAndPromptCore(TContext context) => new object[0];

        protected abstract void ExecuteCore(TContext context);

        private void Run(TContext context, Action<TContext> action)
        {
            if (!IsEnabled(context))
            {
                throw new InvalidOperationException(MenuText + " is not enabled");
            }

            action(context);
        }
    }

    public class MenuCategory
    {
        public static MenuCategory CreateCustom(params string[] path) => new MenuCategory();
    }

    public abstract class AddIn
    {
        public ToolRegistrar Load()
        {
            var registrar = new ToolRegistrar();
            RegisterTools(registrar);
            return registrar;
        }

        protected abstract void RegisterTools(ToolRegistrar registrar);

        public class ToolRegistrar
        {
            public List<CustomTool<AnalysisApplication>> Tools { get; } = new List<CustomTool<AnalysisApplication>>();

            public void Register(CustomTool<AnalysisApplication> tool)
            {
                if (Tools.Any(t => t.GetType() == tool.GetType()))
                {
                    throw new InvalidOperationException(tool.GetType() + " is already registered");
                }

                Tools.Add(tool);
            }
        }
    }
}

namespace Spotfire.Dxp.Application.Scripting
{
    public class ScriptManager
    {
        internal Document document;

        /// <summary>
        /// Runs the script with Document and the arguments as variables.
        /// </summary>
        public void ExecuteScript(string script, IDictionary<string, object> arguments)
        {
            var engine = Python.CreateEngine();
            engine.Runtime.LoadAssembly(typeof(Document).Assembly);
            engine.Execute(script, engine.CreateScope(new Dictionary<string, object>(arguments) { ["Document"] = document }));
        }
    }
}

namespace Spotfire.Dxp.Framework.License
{
    public class LicensedFunction
    {
    }
}

namespace Spotfire.Dxp.Data
{
    public abstract class DataSource
    {
    }

    public class DataManager
    {
        public List<DataTable> Tables { get; } = new List<DataTable>();

        public DataPropertyRegistry Properties { get; } = new DataPropertyRegistry();
    }

    public class DataTable
    {
    }

    public class DataPropertyRegistry
    {
        internal readonly Dictionary<(DataPropertyClass, string), DataProperty> All = new Dictionary<(DataPropertyClass, string), DataProperty>();

        public bool TryGetProperty(DataPropertyClass propertyClass, string name, out DataProperty property) => All.TryGetValue((propertyClass, name), out property);

        public void AddProperty(DataPropertyClass propertyClass, DataProperty property) => All.Add((propertyClass, property.Name), property);
    }

    public class DataProperty
    {
        public string Name { get; private set; }

        public object Value { get; set; }

        /// <summary>
        /// The data type and attributes are ignored here, unlike Spotfire, where they set the new
        /// property's type and whether it persists or shows.
        /// </summary>
        public static DataProperty CreateCustomPrototype(string name, DataType dataType, DataPropertyAttributes attributes) => new DataProperty { Name = name };
    }

    public enum DataPropertyClass
    {
        Document
    }

    public enum DataType
    {
        String
    }

    [Flags]
    public enum DataPropertyAttributes
    {
        IsPersistent = 1,
        IsVisible = 2
    }
}

namespace Spotfire.Dxp.Data.Import
{
    public class TextFileDataSource : DataSource
    {
        public TextFileDataSource(Stream stream)
        {
        }
    }
}
