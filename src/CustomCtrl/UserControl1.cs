/*
 * An empty designer user control with no behaviour of its own.
 */
using System.Windows.Forms;

namespace DeviceDecode.CustomCtrl
{
    public partial class UserControl1 : UserControl
    {
        public UserControl1()
        {
            InitializeComponent();
        }
    }
}
