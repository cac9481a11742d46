namespace VELVIVEX.LOG.Foundation
{
	/// <summary>
	/// Process-wide settings kept in static fields; they hold their defaults until something
	/// assigns them, and nothing here validates the assigned value.
	/// </summary>
	public abstract class Generations
	{
        private static AppProductType ProductType_ = AppProductType.Other;  //default 
        private static NETVersionType NETVersion_ = NETVersionType.NET3;   //default

        /// <summary>
        ///	Version of this Generation - strictly read only property (can't have {set} built-in feature) 
        /// </summary> 
        public static int Version { get { return 3; } } //returns 3 meaning 3rd Generation

        public static AppProductType ProductType	
        { 
            get { return Generations.ProductType_; }	
            set { Generations.ProductType_ = value; }
        }

        public static NETVersionType NETVersion
        {
            get { return Generations.NETVersion_; }
            set { Generations.NETVersion_ = value; }
        }

	}

}
