/*
 * Holds the designer-built picture boxes whose Tags PictureDictionary parses.
 */
using System.Windows.Forms;

namespace VELVIVEX.ResourceManagement.Foundation.Implementation
{
    public partial class StringHolder : UserControl
    {
        public StringHolder()
        {
            InitializeComponent();
        }
    }
}
