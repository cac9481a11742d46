// Stand-in for the program's Runtime component, which reports the system configuration that it
// reads from the graphics hardware. It holds the CLI contracts that ResourceManagement uses; the
// configuration is the one its starter hands to the constructor.
using System;
using System.Collections.Generic;
using VELVIVEX.CLI.Component.Runtime.Shared;
using VELVIVEX.CLI.Foundation;
using VELVIVEX.LOG.Foundation;

namespace VELVIVEX.CLI.Foundation
{
    /// <summary>
    /// A component of the program, which reports its properties.
    /// </summary>
    public interface IComponent
    {
        ComponentProperties Get();
    }

    [Serializable]
    public class ComponentProperties
    {
        public ConfigurationType ConfigurationType;
    }

    /// <summary>
    /// The system configuration: name to value, e.g. GraphicsProductType to Radeon.
    /// </summary>
    [Serializable]
    public class ConfigurationType
    {
        public Dictionary<string, string> ConfigurationTypeList;
    }
}

namespace VELVIVEX.CLI.Component.Runtime.Shared
{
    public interface IRTComponent : IComponent
    {
    }
}

namespace VELVIVEX.CLI.Component.Runtime
{
    /// <summary>
    /// The Runtime component, published as "Runtime" through Communications.
    /// </summary>
    public class RuntimeComponent : MBRO, IRTComponent
    {
        private readonly ComponentProperties properties = new ComponentProperties();

        public RuntimeComponent(IDictionary<string, string> configuration)
        {
            properties.ConfigurationType = new ConfigurationType();
            properties.ConfigurationType.ConfigurationTypeList = new Dictionary<string, string>(configuration);
        }

        public ComponentProperties Get()
        {
            return properties;
        }
    }
}
