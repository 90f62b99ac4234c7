namespace ClientAutomationCommon.Core
{
    /// <summary>
    /// The custom menu's name, the names of the document properties that drive the automation,
    /// and the documentation's address (a placeholder: the real one is not known here).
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
