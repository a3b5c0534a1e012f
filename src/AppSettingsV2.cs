/*
 * Defines the version 2 settings schema, which reuses the V1 Web section and adds a Serilog
 * section. Its nested WriteTo, configureLogger, Filter and Args objects serialize to a sub-logger
 * configuration with its own filters and sinks. The constructors create the WriteTo lists, so
 * callers can add entries at once, while Filter has to be assigned.
 */
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Personal
{
    public class AppSettingsV2 : AppSettingsBase
    {
        /// <summary>
        /// The version is set on construction, so a freshly built V2 object always saves as "2".
        /// </summary>
        public AppSettingsV2()
        {
            Version = "2";
        }

        public AppSettingsWebV1 Web { get; set; }

        /// <summary>
        /// The section that LogProviderUtils.InitLogging reads.
        /// </summary>
        public AppSettingsSerilogV2 Serilog { get; set; }
    }

    public class AppSettingsSerilogV2
    {
        public AppSettingsSerilogV2()
        {
            // Starting WriteTo as an empty list lets callers Add entries right after construction.
            WriteTo = new List<AppSettingsSerilogWriteToV2>();
        }

        public IList<AppSettingsSerilogWriteToV2> WriteTo { get; set; }
    }

    public class AppSettingsSerilogWriteToV2
    {
        public string Name { get; set; }

        public AppSettingsSerilogArgsV2 Args { get; set; }
    }

    public class AppSettingsSerilogArgsConfigureLoggerV2
    {
        public AppSettingsSerilogArgsConfigureLoggerV2()
        {
            WriteTo = new List<AppSettingsSerilogConfigureLoggerWriteToV2>();
        }

        /// <summary>
        /// Not created by the constructor, so it stays null and is left out of the file unless
        /// assigned.
        /// </summary>
        public IList<AppSettingsSerilogFilterV2> Filter { get; set; }

        public IList<AppSettingsSerilogConfigureLoggerWriteToV2> WriteTo { get; set; }
    }

    public class AppSettingsSerilogArgsV2
    {
        /// <summary>
        /// Only this property and Expression carry explicit camel-case JSON names; the other
        /// properties are written under their C# names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("configureLogger")]
        public AppSettingsSerilogArgsConfigureLoggerV2 ConfigureLogger { get; set; }
    }

    public class AppSettingsSerilogConfigureLoggerWriteToV2
    {
        public string Name { get; set; }

        /// <summary>
        /// A loose dictionary lets each sink take its own arguments; keys are written as given,
        /// such as path.
        /// </summary>
        public IDictionary<string, object> Args { get; set; }
    }

    public class AppSettingsSerilogExpressionV2
    {
        public AppSettingsSerilogExpressionV2(string name, string operation, string value)
        {
            Name = name;
            Operation = operation;
            Value = value;
        }

        public string Name { get; set; }

        public string Operation { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Example: ("Level", "==", "Error") yields Level = 'Error'. Any other operation uses call
        /// form, so ("SourceContext", "StartsWith", "X") yields StartsWith(SourceContext, 'X').
        /// </summary>
        public override string ToString()
        {
            if (Operation == "==")
                return Name + " = '" + Value + "'";
            return Operation + "(" + Name + ", '" + Value + "')";
        }
    }

    public class AppSettingsSerilogFilterArgsV2
    {
        [Newtonsoft.Json.JsonProperty("expression")]
        public string Expression { get; set; }
    }

    public class AppSettingsSerilogFilterV2
    {
        public string Name { get; set; }

        public AppSettingsSerilogFilterArgsV2 Args { get; set; }
    }
}
