using System.Globalization;

namespace VELVIVEX.ResourceManagement.Foundation.Private
{
    /// <summary>
    /// A culture whose texts come from another culture's texts file.
    /// </summary>
    public class ACECultureInfo : CultureInfo
    {
        private readonly string TextsCultureName_;

        public ACECultureInfo(string name, string textsCultureName)
            : base(name)
        {
            TextsCultureName_ = textsCultureName;
        }

        /// <summary>
        /// The culture whose texts file is loaded.
        /// </summary>
        public string TextsCultureName
        {
            get { return TextsCultureName_; }
        }
    }
}
