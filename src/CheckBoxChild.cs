/*
 * A CheckBox that also carries an orderNo string.
 */
using System.Windows.Forms;

namespace DeviceDecode
{
    class CheckBoxChild : CheckBox
    {
        public string orderNo { get; set; }
    }
}
