// Stand-in for the cash drawer driver (Com.Alipay.PPDriver), a Windows DLL that can't be had here.
// It opens no drawer: it only records the last drawer command and the printer it was sent to.
namespace Com.Alipay
{
    public class PPDriver
    {
        public static int[] LastCommand;
        public static string LastPrinter;

        public static int OpenDriverCash2(int a, int b, int c, int d, int e, string printerName)
        {
            LastCommand = new int[] { a, b, c, d, e };
            LastPrinter = printerName;
            return 0;
        }
    }
}
