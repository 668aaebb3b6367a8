using System.Windows.Forms;

namespace DeviceDecode
{
    /// <summary>
    /// A Panel that also carries one order's payment number, ID, order number, paid amount and pay
    /// state.
    /// </summary>
    class PanelChild : Panel
    {
        public string payNO { get; set; }
        public int ID { get; set; }
        public string orderNO { get; set; }
        public double paidMoney { get; set; }
        public int payStatus { get; set; }
    }
}
