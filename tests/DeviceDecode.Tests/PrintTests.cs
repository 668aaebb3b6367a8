/*
 * Builds slips from an order created and paid on the server and prints each through a JQPrint page
 * handler to the CUPS printer named "PDF". The PDF is then read back with pdftotext, so the tests
 * assert on the printed words. Print snapshots the output folder, waits for a new file to appear
 * and stop growing, then converts it. lastPdf keeps that path for Images, which counts embedded
 * images with pdfimages. Lines rebuilds the slip's line tree from the flat attached list, and
 * PPDriver.LastPrinter and LastCommand show whether a handler sent a command to the printer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading;
using Com.Alipay;
using DeviceDecode.Model;
using DeviceDecode.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace DeviceDecode.Tests
{
    /// <summary>
    /// Each slip printed through a PrintDocumentChild on the CUPS PDF printer, read back with
    /// pdftotext, from an order of the stand-in server.
    /// </summary>
    public class PrintTests
    {
        /// <summary>
        /// Falls back to /root when HOME is unset.
        /// </summary>
        private static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

        public PrintTests()
        {
            TestEnv.ResetServer();
        }

        /// <summary>
        /// A paid order: 水煮鱼(大份) × 2 and a 商务套餐 (the server adds its rice), paid in cash with 200.
        /// </summary>
        private static JObject PaidOrder()
        {
            JArray lines = JArray.Parse("[{ID:103,count:2,gift:0,attrs:[{ID:1}]},{ID:401,count:1,gift:0}]");
            JObject created = JObject.Parse(JQResponse.NewFromJSON(JQRequest.SendToString(80, new JObject { { "deskNO", "A01" }, { "totalNum", 3 }, { "remark", "靠窗" }, { "attached", lines } }.ToString())).data);
            // Pays with payType 1 and payMoney 200, so the slip shows change of 19 on a total of
            // 181.
            JQRequest.SendToString(83, new JObject { { "orderNO", created["orderNO"] }, { "payType", 1 }, { "payMoney", 200 } }.ToString());
            return JObject.Parse(JQResponse.NewFromJSON(JQRequest.SendToString(86, new JObject { { "orderNO", created["orderNO"] } }.ToString())).data);
        }

        // The slip lines of an order: main lines with their sub lines as children.
        private static List<JQPrintCp> Lines(JObject order)
        {
            List<JQPrintCp> cps = new List<JQPrintCp>();
            foreach (JObject l in order["attached"])
            {
                JQPrintCp cp = l.ToObject<JQPrintCp>();
                // Cleared so that sub lines come only from the isSub rows that follow each main
                // line.
                cp.subItems = null;
                if ((int)l["isSub"] == 0)
                    cps.Add(cp);
                else
                    (cps.Last().subItems = cps.Last().subItems ?? new List<JQPrintCp>()).Add(cp);
            }
            return cps;
        }

        private static PrintDocumentChild Slip(JObject order)
        {
            PrintDocumentChild doc = new PrintDocumentChild();
            doc.orderInfo = order.ToObject<JQOrderInfo>();
            // This name is also used as the printer name in Print.
            doc.print = new JQPrinter { name = "PDF", cps = Lines(order) };
            return doc;
        }

        private static string lastPdf;

        internal static string Print(PrintDocumentChild doc, PrintPageEventHandler handler, string layout = "-layout")
        {
            Directory.CreateDirectory(PdfDir);
            // Files already present are ignored, so only this job's PDF is picked up.
            HashSet<string> before = new HashSet<string>(Directory.GetFiles(PdfDir));
            doc.PrinterSettings.PrinterName = doc.print.name;
            doc.PrintPage += handler;
            doc.Print();
            // Polls up to 200 times at 100 ms, about 20 seconds, before giving up.
            for (int i = 0; i < 200; i++)
            {
                string pdf = Directory.GetFiles(PdfDir).FirstOrDefault(f => !before.Contains(f));
                if (pdf != null)
                {
                    // cups-pdf writes the file while the job runs: read it once its size holds.
                    for (long size = -1; size != new FileInfo(pdf).Length; Thread.Sleep(300))
                        size = new FileInfo(pdf).Length;
                    // Kept for Images, which reads the last printed PDF.
                    lastPdf = pdf;
                    // "-layout" keeps columns on their rows, "-bbox" gives the word coordinates
                    // that LastRowBottom needs, and "-" writes to standard output.
                    return Run("pdftotext", layout + " -enc UTF-8 \"" + pdf + "\" -");
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("no PDF from the printer");
        }

        private static string Run(string program, string arguments)
        {
            Process p = Process.Start(new ProcessStartInfo(program, arguments)
                { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = System.Text.Encoding.UTF8 });
            // Reading all output before WaitForExit avoids a stall when the pipe buffer fills.
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        private static int Images()
        {
            // Counts the rows of the pdfimages listing that contain " image ".
            return Run("pdfimages", "-list \"" + lastPdf + "\"").Split('\n').Count(l => l.Contains(" image "));
        }

        private static void Has(string text, params string[] parts)
        {
            foreach (string part in parts)
                Assert.True(text.Contains(part), "missing \"" + part + "\" in:\n" + text);
        }

        [Fact]
        public void CheckoutBillsListDishesPaymentsAndOpenTheDrawer()
        {
            JObject order = PaidOrder();
            PrintDocumentChild doc = Slip(order);
            doc.information = "结账单";
            doc.print.isPay = 1;
            // Cleared first so the assertion below shows that this print set it.
            PPDriver.LastPrinter = null;
            string text = Print(doc, JQPrint.GetPrintStrCheckout);
            // 找零 19 = 已付 200 − 合计 181.
            Has(text, "结账单", "桌台: 大厅1", "单号: " + order["orderNO"], "人数: 3", "水煮鱼(大份)", "116.00", "商务套餐", "米饭",
                "合计: ￥181", "已付金额: ￥200", "找零: ￥19", "支付方式: 现金", "支付号: P" + order["orderNO"], "备注: 靠窗", "谢谢惠顾");
            Assert.Equal("PDF", PPDriver.LastPrinter);
            // The exact bytes of the command this handler sent to the PDF printer.
            Assert.Equal(new[] { 27, 112, 0, 128, 128 }, PPDriver.LastCommand);

            PPDriver.LastPrinter = null;
            Has(Print(Slip(order), JQPrint.GetPrintStrCheckoutNoDrawer), "支付方式: 现金", "合计: ￥181");
            // drawAgainPrint marks the ordinal with " c", and GetPrintAutoPay marks it with " y".
            Has(Print(Slip(order), JQPrint.drawAgainPrint), "序号: " + order["ordinal"] + " c", "支付方式: 现金");
            Has(Print(Slip(order), JQPrint.GetPrintAutoPay), "序号: " + order["ordinal"] + " y", "水煮鱼");
            // None of the other three handlers sends a printer command, so LastPrinter stays null.
            Assert.Null(PPDriver.LastPrinter);
        }

        [Fact]
        public void DishAndRefundSlips()
        {
            JObject order = PaidOrder();
            PrintDocumentChild one = Slip(order);
            // GetPrintStr prints the single line held in cp2, with cps cleared.
            one.print.cp2 = one.print.cps[0];
            one.print.cps = null;
            Has(Print(one, JQPrint.GetPrintStr), "桌台: 大厅1", "水煮鱼(大份)", "单价: ￥58", "订单备注: 靠窗");

            PrintDocumentChild refund2 = Slip(order);
            refund2.print.cp2 = refund2.print.cps[0];
            // Count 0 with flag -1 prints the line as returned and marks it 全退.
            refund2.print.cp2.count = 0;
            refund2.print.cp2.flag = -1;
            Has(Print(refund2, JQPrint.GetPrintStrRefundOne), "退菜", "水煮鱼(大份)(退)", "全退");

            PrintDocumentChild refund = Slip(order);
            refund.print.cpsRefund = refund.print.cps;
            // cpsRefund is the same list as cps. The set's count of 0 marks both the set and its
            // 米饭 sub line as returned.
            refund.print.cpsRefund[1].count = 0;
            Has(Print(refund, JQPrint.GetPrintStrRefund), "退菜", "商务套餐(退)", "↳米饭(退)");

            PrintDocumentChild back = Slip(order);
            // printStrRefund prints refundMoney as the refund amount.
            back.orderInfo.refundMoney = 181;
            Has(Print(back, JQPrint.printStrRefund), "退单", "退款金额: ￥181", "支付方式: 现金");

            PrintDocumentChild moved = Slip(order);
            // changeDeskPrint prints the move from oldDeskName to the order's desk.
            moved.oldDeskName = "大厅2";
            Has(Print(moved, JQPrint.changeDeskPrint), "转台", "桌台从 大厅2 转台到 大厅1");
        }

        [Fact]
        public void ReturnedLinesFeesAndDiscountsAreMarked()
        {
            JObject order = PaidOrder();
            PrintDocumentChild doc = Slip(order);
            // Both lines are returned, but only the first gets flag -1.
            doc.print.cps[0].count = 0;
            doc.print.cps[0].flag = -1;
            doc.print.cps[1].count = 0;
            doc.orderInfo.serviceMoney = 10;
            doc.orderInfo.roomMoney = 20;
            doc.orderInfo.discountInfo = new List<JQDiscountInfo> {
                new JQDiscountInfo { name = "会员卡", cardNO = "8888", type = 4, money = 5 }, new JQDiscountInfo { name = "满减", type = 1, money = 3 } };
            string text = Print(doc, JQPrint.GetPrintStrCheckoutNoDrawer);
            // The item fee prints as 151.00, alongside the service and room fees and both
            // discounts.
            Has(text, "水煮鱼(大份)(退)", "全退", "商务套餐(退)", "品项费：", "151.00", "服务费：", "包房/包桌费：", "优惠信息", "会员卡(8888)", "满减");
            string[] rows = text.Split('\n');
            // The member-card discount, type 4, is listed without its 5.00 amount, while 满减 shows
            // 3.00.
            Assert.DoesNotContain(rows, r => r.Contains("会员卡(8888)") && r.Contains("5.00元"));
            Assert.Contains(rows, r => r.Contains("满减") && r.Contains("3.00元"));
        }

        [Fact]
        public void QRCodeOnlyWhenAskedAndBoldLayoutForSizeThree()
        {
            JObject order = PaidOrder();
            // Without isPay or fontSize 3 this slip prints no image, even with payURL and
            // needQRCode set.
            PrintDocumentChild plain = Slip(order);
            plain.orderInfo.payURL = "https://pay.example/p?o=1";
            plain.orderInfo.needQRCode = 1;
            Func<string> printQR = () =>
            {
                PrintDocumentChild qr = Slip(order);
                qr.orderInfo.payURL = "https://pay.example/p?o=1";
                qr.orderInfo.needQRCode = 1;
                qr.print.isPay = 1;
                // With isPay 1 and fontSize 3, the slip prints the QR code and uses the bold
                // layout.
                qr.print.fontSize = 3;
                return Print(qr, JQPrint.drawAgainPrint, "-bbox");
            };
            string normal = Print(plain, JQPrint.drawAgainPrint, "-bbox");
            Assert.Equal(0, Images());
            string bold = printQR();
            // Now and then Mono's libgdiplus hands the printer the bitmap fully transparent (seen in
            // the PostScript that CUPS spooled). A second print tells that from a code never drawn.
            if (Images() == 0)
                bold = printQR();
            Assert.Equal(1, Images());
            // The bold layout's larger rows make the same slip longer.
            Assert.True(LastRowBottom(bold) > LastRowBottom(normal) * 1.1, bold);
        }

        private static double LastRowBottom(string bbox)
        {
            // Takes the yMax of every word in pdftotext's bbox output, parsed with the invariant
            // culture for its '.' decimals, and returns the largest, which is the bottom of the
            // lowest row.
            return bbox.Split('\n').Where(l => l.Contains("<word")).Select(l => double.Parse(l.Split(new[] { "yMax=\"" }, StringSplitOptions.None)[1].Split('"')[0],
                System.Globalization.CultureInfo.InvariantCulture)).Max();
        }
    }
}
