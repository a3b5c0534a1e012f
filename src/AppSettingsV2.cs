using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Personal
{
    public class AppSettingsSerilogArgsConfigureLoggerV2
    {
        public AppSettingsSerilogArgsConfigureLoggerV2()
        {
            // Filter is not created here and stays null unless set or read from the file.
            WriteTo = new List<AppSettingsSerilogConfigureLoggerWriteToV2>();
        }

        public IList<AppSettingsSerilogFilterV2> Filter { get; set; }

        public IList<AppSettingsSerilogConfigureLoggerWriteToV2> WriteTo { get; set; }
    }

    public class AppSettingsSerilogArgsV2
    {
        /// <summary>
        /// Explicit name keeps the lower-case JSON key on save and load.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("configureLogger")]
        public AppSettingsSerilogArgsConfigureLoggerV2 ConfigureLogger { get; set; }
    }

    public class AppSettingsSerilogConfigureLoggerWriteToV2
    {
        public string Name { get; set; }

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
        /// Equality renders as an infix comparison, any other operation as a function call; for
        /// example name "A", operation "==", value "x" gives A = 'x', while operation "F" gives
        /// F(A, 'x'). The value is quoted without escaping.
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
        /// <summary>
        /// Explicit name keeps the lower-case JSON key on save and load.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("expression")]
        public string Expression { get; set; }
    }

    public class AppSettingsSerilogFilterV2
    {
        public string Name { get; set; }

        public AppSettingsSerilogFilterArgsV2 Args { get; set; }
    }
}
