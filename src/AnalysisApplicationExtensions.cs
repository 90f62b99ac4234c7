/*
 * Opens an empty analysis without loading real data. It finds the public AnalysisApplication.Open
 * overload that takes a DataSource and DocumentOpenSettings, and opens a tiny in-memory text
 * source through it. Afterwards it removes every data table that the open created.
 */
using Spotfire.Dxp.Application;
using Spotfire.Dxp.Data.Import;

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ClientAutomationCommon.Core
{
    public static class AnalysisApplicationExtensions
    {
        /// <summary>
        /// Opens a new empty analysis.
        /// </summary>
        public static void OpenNew(this AnalysisApplication app)
        {
            // The overload is looked up by exact parameter types, so another Open overload with a
            // different signature is never chosen by mistake.
            var methodInfo = typeof(AnalysisApplication).GetMethod(nameof(AnalysisApplication.Open),
                                                                   BindingFlags.Instance | BindingFlags.Public,
                                                                   null,
                                                                   new[] { typeof(Spotfire.Dxp.Data.DataSource), typeof(DocumentOpenSettings) },
                                                                   null);

            // Throwing here stops the method before the dummy source and settings are built for a
            // call that cannot happen.
            if (methodInfo == null)
            {
                throw new MissingMethodException("The expected open method is not available");
            }

            // The text holds one header line and one data row, which is enough for the text
            // importer to produce a table with one column.
            var dummy = new TextFileDataSource(new MemoryStream(Encoding.UTF8.GetBytes("dummyColumn\ndummyData")));

            var settings = new DocumentOpenSettings { AutoConfigure = true, AutoCreateFilters = true };

            // The delegate is bound to this app instance, so the call below runs Open on the
            // extended application.
            var open = (Func<Spotfire.Dxp.Data.DataSource, DocumentOpenSettings, bool>)methodInfo.CreateDelegate(typeof(Func<Spotfire.Dxp.Data.DataSource, DocumentOpenSettings, bool>), app);

            var opened = open(dummy, settings);

            // Tables are removed only when Open returned true and the document, data and table
            // collection all exist. On a failed open, the method just returns.
            if (opened && app.Document?.Data?.Tables != null)
            {
                // ToList takes a snapshot, so removing tables does not modify the live collection
                // while it is being enumerated.
                foreach (var table in app.Document.Data.Tables.ToList())
                {
                    app.Document.Data.Tables.Remove(table);
                }
            }
        }
    }
}
