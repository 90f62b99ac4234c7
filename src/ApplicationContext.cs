/*
 * Names the menu and the document properties that the tools share. The context property holds a
 * JSON object of strings that repeats these names and the execute and save tool type names, so
 * callers can find them there.
 */
namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// Menu and property names; the documentation's address is a placeholder.
    /// </summary>
    public static class ApplicationContext
    {
        public const string MenuName = "Seltezo";
        public const string ScriptPropertyName = "SeltezoScript";
        public const string ParameterPropertyName = "SeltezoScriptParameters";
        public const string ReturnPropertyName = "SeltezoReturn";
        public const string LastErrorPropertyName = "SeltezoLastError";
        public const string ApplicationContextPropertyName = "SeltezoApplicationContext";
        public const string DocumentationUrl = "https://seltezo.example/documentation";
    }
}
