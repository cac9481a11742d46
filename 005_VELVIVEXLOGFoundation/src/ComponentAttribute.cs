namespace VELVIVEX.LOG.Foundation
{
    using System;

    /// <summary>
    /// A component attribute used in projects for runtime extension.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = true)]
    public class ComponentAttribute : Attribute
    {
        /// <summary>
        /// AllowMultiple is false, so an assembly carries at most one component description. Values
        /// are fixed at construction.
        /// </summary>
        private bool Hotkeyable_;

        private string HotkeyLocation_;

        private int NumberOfCCC_;

        private string Location_;

        private string Name_;

        private bool AutoStart_;

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentAttribute"/> class.
        /// </summary>
        public ComponentAttribute(bool hotkeyable, string hotkeyLocation, int numberofCCC, string location, string name, bool atuoStart)
        {
            // Check arguments.
            if (hotkeyLocation == null) { LogMessages.ReportNullArgumentAndThrowException("hotkeyLocation"); }
            // hotkeyLocation must be non-null even when hotkeyable is false.
            if (location == null) { LogMessages.ReportNullArgumentAndThrowException("location"); }
            if (name == null) { LogMessages.ReportNullArgumentAndThrowException("name"); }

            Hotkeyable_ = hotkeyable;
            HotkeyLocation_ = hotkeyLocation;
            // Stored as given, with no range check, so zero or negative counts pass through.
            NumberOfCCC_ = numberofCCC;
            Location_ = location;
            Name_ = name;
            // The constructor parameter atuoStart feeds AutoStart; callers using named arguments
            // must use that spelling.
            AutoStart_ = atuoStart;
        }

        #region Property
        /// <summary>
        /// Gets a value indicating whether the project can be enabled via the hot key.
        /// </summary>
        public bool Hotkeyable { get { return Hotkeyable_; } }

        /// <summary>
        /// Gets a value indicating the hot key location. Delimiter: "$" - modifier, "+" - key.
        /// e.g. "Alt $ Shift + 2".
        /// </summary>
        public string HotkeyLocation { get { return HotkeyLocation_; } }

        /// <summary>
        /// Gets a value indicating the number of concurrency control and collaboration project extends.
        /// </summary>
        public int NumberOfCCC { get { return NumberOfCCC_; } }

        /// <summary>
        /// Gets a value indicating the relative path of the project storage. e.g. "FKS/ADF.dll"
        /// </summary>
        public string Location { get { return Location_; } }

        /// <summary>
        /// Gets a value indicating name of the project, must corresponds to the projecg's Assmbly name attribute.
        /// </summary>
        public string Name { get { return Name_; } }

        /// <summary>
        /// Gets a value indicating whether the component use default method to launch.
        /// </summary>
        public bool AutoStart { get { return AutoStart_; } }

        #endregion Property
    }
}
