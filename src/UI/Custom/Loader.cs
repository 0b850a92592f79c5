/*
 * User control that shows the designer-built label and image, with no logic of its own.
 */
using System.Windows.Forms;

namespace ZenleNo.UI.Custom
{
    public partial class Loader : UserControl
    {
        public Loader()
        {
            InitializeComponent();
        }
    }
}
