/*
 * An assembly-level attribute, allowed many times per assembly, describes one configuration
 * setting: title, name, kind, unit, range, default, storage location, writability and path type.
 * The full constructor checks its string arguments for null through LogMessages, then rewrites
 * range and default according to the unit so the pair stays in one shape: a "$$"-separated option
 * list for Array, a fixed False/True list for Boolean, and "min$$max$$step" or "min$$max" for
 * numeric units, with the default clamped and, for Int and Long, cut down to the step. The
 * four-argument constructor builds a fixed three-option Array setting and falls back to its first
 * option when the default is not found. All values are set once in a constructor and exposed
 * read-only.
 */
namespace VELVIVEX.LOG.Foundation
{
    using System;

    /// <summary>
    /// A setting attribute used in configuration modules.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true, Inherited = true)]
    public class SettingAttribute : Attribute
    {
        private string Title_;

        private string Name_;
        
        private SETTINGTYPES Type_;
        
        private UNITS Unit_;

        /// <summary>
        /// After the full constructor runs this is an option list joined by "$$", "min$$max$$step"
        /// for Int and Long, or "min$$max" for Real; other units keep the caller's text.
        /// </summary>
        private string Range_;

        private string Label_;

        /// <summary>
        /// Held as text for every unit, in the form the unit's rewrite in the constructor produced.
        /// </summary>
        private string Default_;

        private string Location_;

        private string Description_;

        private bool Writeable_;

        private PATHTYPES PathType_;

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingAttribute"/> class.
        /// </summary>
        public SettingAttribute(string title, string name, SETTINGTYPES type, UNITS unit, string range, string label, string defaultValue, string location, string description, bool writeable, PATHTYPES pathType)
        {
            // Check arguments.
            if (title == null) { LogMessages.ReportNullArgumentAndThrowException("title"); }
            if (name == null) { LogMessages.ReportNullArgumentAndThrowException("name"); }
            // The switch below calls Contains and Split on range and defaultValue, so both must be
            // non-null before it runs.
            if (range == null) { LogMessages.ReportNullArgumentAndThrowException("range"); }
            if (label == null) { LogMessages.ReportNullArgumentAndThrowException("label"); }
            if (defaultValue == null) { LogMessages.ReportNullArgumentAndThrowException("defaultValue"); }
            if (location == null) { LogMessages.ReportNullArgumentAndThrowException("location"); }
            if (description == null) { LogMessages.ReportNullArgumentAndThrowException("description"); }
            
            // Apply restrictions.
            switch (unit)
            {
                case UNITS.Array:
                    // Without a "$$" separator there is no option list, so range and default are
                    // both blanked; even a one-option string such as "Only" is treated this way.
                    if (!range.Contains("$$"))
                    {
                        range = defaultValue = string.Empty;
                    }
                    else if (!range.Contains(defaultValue))
                    {
                        // Contains is a substring test, so a default that is any part of the list
                        // text is kept as is; otherwise the first option is taken, e.g. range
                        // "Low$$High" with default "Mid" gives "Low".
                        defaultValue = range.Substring(0, range.IndexOf("$$"));
                    }
                    break;

                case UNITS.Boolean:
                    bool regulated = false;
                    // bool.TryParse ignores case and writes false on failure, so "yes" becomes
                    // false; the default is then rewritten as "True" or "False".
                    bool.TryParse(defaultValue, out regulated);
                    defaultValue = regulated.ToString();
                    // The range is fixed to the two strings ToString can produce, whatever the
                    // caller passed.
                    range = bool.FalseString + "$$" + bool.TrueString;
                    break;
                    
                case UNITS.Int:
                    // RemoveEmptyEntries means "10$$" yields one entry, so only the minimum is
                    // read and maximum and step keep their starting values.
                    string[] values = range.Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                    int minimum = int.MinValue;
                    int maximum = int.MaxValue;
                    int step = 1;
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Position decides meaning: entry 0 is the minimum, 1 the maximum, 2 the
                        // step, and further entries are ignored. TryParse writes 0 when an entry
                        // cannot be parsed, so a bad minimum becomes 0, not int.MinValue.
                        switch (i)
                        {
                            case 0:
                                int.TryParse(values[i], out minimum);
                                break;
                            case 1:
                                int.TryParse(values[i], out maximum);
                                break;
                            case 2:
                                int.TryParse(values[i], out step);
                                break;
                        }
                    }

                    // The range is rebuilt in full, e.g. "10$$" becomes "10$$2147483647$$1", so it
                    // always splits into three parts.
                    range = minimum.ToString() + "$$" + maximum.ToString() + "$$" + step.ToString();

                    // Range check
                    int temp = int.MinValue;
                    // TryParse overwrites temp even on failure, so an unparsable default becomes 0
                    // before clamping and the int.MinValue start value never survives.
                    int.TryParse(defaultValue, out temp);
                    // Clamp into [minimum, maximum]: with range "0$$100$$5", a default of "147"
                    // becomes 100, while "47" stays 47 here.
                    if (minimum > temp)
                    {
                        temp = minimum;
                    }
                    else if (maximum < temp)
                    {
                        temp = maximum;
                    }

                    // Step check: the remainder is taken off, so 13 with step 10 gives 10. A zero step
                    // sets no step.
                    if (step != 0)
                    {
                        // C# % keeps the sign of the dividend, so values move toward zero: with
                        // range "0$$100$$5", 47 becomes 45, and -13 with step 10 becomes -10.
                        temp -= temp % step;
                    }

                    defaultValue = temp.ToString();
                    break;

                case UNITS.Long:
                    // Same parsing, clamping and step rules as Int with long bounds; e.g. range
                    // "$$" alone gives no entries and becomes long.MinValue$$long.MaxValue$$1.
                    string[] values2 = range.Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                    long minimum2 = long.MinValue;
                    long maximum2 = long.MaxValue;
                    long step2 = 1;
                    for (int i = 0; i < values2.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                long.TryParse(values2[i], out minimum2);
                                break;
                            case 1:
                                long.TryParse(values2[i], out maximum2);
                                break;
                            case 2:
                                long.TryParse(values2[i], out step2);
                                break;
                        }
                    }

                    range = minimum2.ToString() + "$$" + maximum2.ToString() + "$$" + step2.ToString();

                    // Range check
                    long temp2 = long.MinValue;
                    long.TryParse(defaultValue, out temp2);
                    if (minimum2 > temp2)
                    {
                        temp2 = minimum2;
                    }
                    else if (maximum2 < temp2)
                    {
                        temp2 = maximum2;
                    }

                    // Step check.
                    if (step2 != 0)
                    {
                        temp2 -= temp2 % step2;
                    }

                    defaultValue = temp2.ToString();
                    break;
                    
                case UNITS.Real:
                    // Real reads only a minimum and maximum; any third entry is ignored and no
                    // step is applied to the default.
                    string[] values3 = range.Split(new string[] { "$$" }, StringSplitOptions.RemoveEmptyEntries);
                    double minimum3 = double.MinValue;
                    double maximum3 = double.MaxValue;
                    for (int i = 0; i < values3.Length; i++)
                    {
                        switch (i)
                        {
                            case 0:
                                double.TryParse(values3[i], out minimum3);
                                break;
                            case 1:
                                double.TryParse(values3[i], out maximum3);
                                break;
                        }
                    }

                    // ToString and TryParse both use the current culture, so the decimal separator
                    // in the stored range and default follows the machine's settings.
                    range = minimum3.ToString() + "$$" + maximum3.ToString();
                    
                    // Range check
                    double temp3 = double.MinValue;
                    double.TryParse(defaultValue, out temp3);
                    if (minimum3 > temp3)
                    {
                        temp3 = minimum3;
                    }
                    else if (maximum3 < temp3)
                    {
                        temp3 = maximum3;
                    }

                    defaultValue = temp3.ToString();
                    break;
            }
            
            // Member.
            Title_ = title;
            Name_ = name;
            Type_ = type;
            Unit_ = unit;
            Range_ = range;
            Label_ = label;
            Default_ = defaultValue;
            Location_ = location;
            Description_ = description;
            Writeable_ = writeable;
            PathType_ = pathType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingAttribute"/> class.
        /// </summary>
        public SettingAttribute(string title, string defaultValue, string location, string description)
        {
            // Check arguments.
            if (title == null) { LogMessages.ReportNullArgumentAndThrowException("title"); }
            if (defaultValue == null) { LogMessages.ReportNullArgumentAndThrowException("defaultValue"); }
            if (location == null) { LogMessages.ReportNullArgumentAndThrowException("location"); }
            if (description == null) { LogMessages.ReportNullArgumentAndThrowException("description"); }
            
            // Member.
            Title_ = title;

            // This constructor fixes every field except title, default, location and description,
            // describing a writable three-option Array setting named Accessible.
            Name_ = "Accessible";
            Type_ = SETTINGTYPES.Usability;
            Unit_ = UNITS.Array;
            Range_ = "EveryOne$$AllExceptPRIRETIA$$NoBody";
            Label_ = "Usability";
            Default_ = defaultValue;
            Location_ = location;
            Description_ = description;
            Writeable_ = true;
            PathType_ = PATHTYPES.Relative;

            // Same substring fallback as the Array case, but the fallback is always "EveryOne",
            // the first option; the test is case-sensitive, so a default of "Nobody" does not
            // match "NoBody" and is replaced.
            if (!Range_.Contains(defaultValue))
            {
                Default_ = "EveryOne";
            }
        }

        #region Property
        /// <summary>
        /// Gets the setting's title, mainly used to save a setting value into the configuration file.
        /// </summary>
        public string Title { get { return Title_; } }

        /// <summary>
        /// Gets the setting attribute's name.
        /// </summary>
        public string Name {  get { return Name_; } }

        /// <summary>
        /// Gets the setting attribute's type.
        /// </summary>
        public SETTINGTYPES Type { get { return Type_; } }

        /// <summary>
        /// Gets the setting attribute's unit.
        /// </summary>
        public UNITS Unit { get { return Unit_; } }

        /// <summary>
        /// Gets the setting attribute's range.
        /// </summary>
        public string Range { get { return Range_; } }

        /// <summary>
        /// Gets the setting attribute's label.
        /// </summary>
        public string Label { get { return Label_; } }

        /// <summary>
        /// Gets the setting attribute--default value.
        /// </summary>
        public string Default { get { return Default_; } }

        /// <summary>
        /// Gets the directory the setting value are saved to the configurable Key.
        /// </summary>
        public string Location { get { return Location_; } }

        /// <summary>
        /// Gets the setting attribute's description.
        /// </summary>
        public string Description { get { return Description_; } }

        /// <summary>
        /// Gets a value indicating whether the setting is writable, mainly used to avoid modify a setting.
        /// </summary>
        public bool Writeable { get { return Writeable_; } }

        /// <summary>
        /// Gets the path type of the component.
        /// </summary>
        public PATHTYPES PathType { get { return PathType_; } }
        #endregion Property
    }
}
