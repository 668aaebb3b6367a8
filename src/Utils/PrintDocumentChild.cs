/*
 * Carries the data for a print job. The PrintDocument subclass holds the printer settings, the
 * order, a title and the previous desk name, so PrintPage handlers can read them from the sender.
 * JQPrinter and JQPrintCp describe the dish lines to print, and side dishes nest as child lines.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using DeviceDecode.Model;

namespace DeviceDecode.Utils
{
    /// <summary>
    /// 打印文档: JQPrint 的各个 PrintPage 处理函数从这里读取打印机设置和订单
    /// </summary>
    class PrintDocumentChild : PrintDocument
    {
        public JQPrinter print { get; set; }
        public JQOrderInfo orderInfo { get; set; }
        // 标题
        public string information { get; set; }
        // 转台前的桌台名
        public string oldDeskName { get; set; }
    }

    class JQPrinter
    {
        // 打印机名称
        public string name { get; set; }
        // 3 为粗体排版
        public int fontSize { get; set; }
        // 1: 结账, 打开钱箱
        public int isPay { get; set; }
        // 菜品列表
        public List<JQPrintCp> cps { get; set; }
        // 单个菜品
        public JQPrintCp cp2 { get; set; }
        // 退菜列表
        public List<JQPrintCp> cpsRefund { get; set; }
    }

    /// <summary>
    /// 打印的一行菜品; flag -1 表示全部退掉
    /// </summary>
    class JQPrintCp
    {
        public string name { get; set; }
        public double count { get; set; }
        public double price { get; set; }
        public double memberPrice { get; set; }
        public double gift { get; set; }
        public string remark { get; set; }
        public int flag { get; set; }
        public List<JQProductAttrItem> attrs { get; set; }
        // 配菜
        public List<JQPrintCp> subItems { get; set; }
        /// <summary>
        /// This is a read-only alias of subItems, so both names give the same list; when subItems
        /// is null, this is null too.
        /// </summary>
        public List<JQPrintCp> cpChild { get { return subItems; } }
    }
}
