namespace VELVIVEX.LOG.Foundation
{
    /// <summary>
    /// The product a process belongs to (Generations.ProductType).
    /// </summary>
    public enum AppProductType
    {
        Other
    }

    /// <summary>
    /// The .NET generation a process runs on (Generations.NETVersion).
    /// </summary>
    public enum NETVersionType
    {
        NET3
    }

    /// <summary>
    /// The kind of a setting described by SettingAttribute.
    /// </summary>
    public enum SETTINGTYPES
    {
        Usability
    }

    /// <summary>
    /// The unit of a setting's value; SettingAttribute normalises range and default by it, and
    /// leaves String alone.
    /// </summary>
    public enum UNITS
    {
        String,
        Array,
        Boolean,
        Int,
        Long,
        Real
    }

    /// <summary>
    /// How a setting's location is read.
    /// </summary>
    public enum PATHTYPES
    {
        Relative
    }
}
