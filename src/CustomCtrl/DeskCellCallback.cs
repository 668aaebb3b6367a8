/*
 * Declares the callback a desk cell uses to ask its owner to show that desk's details.
 */
using System.Speech.Synthesis;
using System.Windows.Forms;
using DeviceDecode.Model;
using DeviceDecode.Utils;
using Newtonsoft.Json;

namespace DeviceDecode.CustomCtrl
{
    public interface DeskCellCallback
    {
        void showDeskDetail(DeskCell item);
    }
}
