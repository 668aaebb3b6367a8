/*
 * Renders the order tickets that the printing code sends to a printer: desk transfer, single-item
 * slips, checkout bills, reprints, item refunds, pre-bills and order refunds. Each public method
 * is a PrintPage handler that casts the sender to PrintDocumentChild and builds a JQPrintLayout
 * from its print data and the page event arguments. It then stacks sections top to bottom by
 * threading an integer top offset through the private builders, each of which returns the updated
 * offset. Only after every item is added does it call Draw(e), followed by
 * JQPrintLayoutFactory.Clear. The store footer reads the static JQSettingInfo.userInfo, and one
 * checkout handler also opens a cash drawer through PPDriver.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Com.Alipay;
using DeviceDecode.Model;


namespace DeviceDecode.Utils
{
    /// <summary>
    /// Holds only static PrintPage handlers and the private section builders they share, so it
    /// keeps no state between pages; everything a ticket needs comes from the PrintDocumentChild
    /// passed as sender or from JQSettingInfo.
    /// </summary>
    class JQPrint
    {
        /// <summary>
        /// Prints a desk-transfer ticket: a banner line, a line naming oldDeskName and the order's
        /// current deskName, the order header and an optional payment QR code. It lists no items
        /// and no money.
        /// </summary>
        public static void changeDeskPrint(object sender, PrintPageEventArgs e)
        {
            // top is the running vertical offset on the page. Every AddNormalLine, AddTitleLine,
            // AddSeperator and AddBitmap call returns the height it used, which is added here so
            // the next item lands below it.
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            // The layout is built from the print settings plus this page's event arguments. Every
            // later Add call only queues content; nothing reaches the page until layout.Draw(e)
            // runs.
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);
            ////标题   
            top += layout.AddNormalLine(0, top, "--------------------转台---------------------");
            top += layout.AddNormalLine(0, top, "桌台从 "+ printDocumentChild.oldDeskName + " 转台到 "+ printDocumentChild.orderInfo.deskName);
            // OrderInfo returns the absolute offset rather than a height, so its result replaces
            // top instead of being added to it.
            top = OrderInfo(top, layout, printDocumentChild, false,"");
            // The QR code is the last item placed, so the offset it returns is not needed and is
            // dropped.
            QRCodeInfo(top, layout, printDocumentChild);
            // HasMorePages on e is never set, so the PrintDocument ends after this single page.
            // Draw must follow all Add calls, and Clear is only reached after Draw has used the
            // layout.
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Prints a slip for the single item held in print.cp2: title, order header, the item row,
        /// unit and member price, and the order remark. cp2 is dereferenced without a null check,
        /// so it must be set before this handler runs.
        /// </summary>
        public static void GetPrintStr(object sender, PrintPageEventArgs e)
        {
            //按菜打印
            int top = 0;
            // PrintDocument passes itself as the PrintPage sender, so this cast only succeeds when
            // the handler is attached to a PrintDocumentChild. On a plain PrintDocument it throws
            // InvalidCastException.
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //栏位顺序:#,name,count,price
            //标题           
            top += Information(top, layout, printDocumentChild);
            //桌台
            top = OrderInfo(top, layout, printDocumentChild, false,"p");

            //按菜打印单个菜 
            top = CpOneInfo(top, layout, printDocumentChild);

            // This separator closes the item block that CpOneInfo just drew, before the price row.
            top += layout.AddSeperator(0, top);
            //单价 
            int topMax = layout.AddNormalLine(0, top, "单价: ￥" + printDocumentChild.print.cp2.price);
            // The two prices share one row, in columns 0 and 1 at the same top. Only the column-0
            // height kept in topMax advances top, so hiding the member price leaves the row height
            // unchanged.
            if (!printDocumentChild.orderInfo.hideVipPrice)
            {
                //会员价
                layout.AddNormalLine(1, top, "会员价: ￥" + printDocumentChild.print.cp2.memberPrice);
            }
            // The offset advances once for the whole two-column row. Adding both heights would
            // leave a blank gap below the row.
            top += topMax;

            // A remark that is null, empty or whitespace only prints nothing. Trim is only reached
            // after the null check.
            if (printDocumentChild.orderInfo.remark != null && printDocumentChild.orderInfo.remark.Trim().Length > 0)
            {
                //备注
                String strRemark = layout.LineFeed("订单备注: " + printDocumentChild.orderInfo.remark, 1, 22, "\r\n");
                // The remark is wrapped with LineFeed at limit 22 using CRLF breaks, and the whole
                // wrapped block is queued as one line whose reported height covers every wrapped
                // row.
                top += layout.AddNormalLine(0, top, strRemark);
            }
            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Prints the full checkout bill. It shows items or stay dates, paid, change and discount
        /// totals, each payment with its details, the discount list, the store footer and an
        /// optional QR code. Unlike the other checkout handlers, it prints the money block even
        /// when there are no payments.
        /// </summary>
        public static void GetPrintStrCheckout(object sender, PrintPageEventArgs e)
        {
            //结账单
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //栏位顺序:#,name,count,price
            //标题           
            top += Information(top, layout, printDocumentChild);
            //桌台
            top = OrderInfo(top, layout, printDocumentChild, false,"o");

            // An order with at least one entry in print.cps is printed as an item list with
            // totals. Otherwise it is treated as a room order and only the stay start and end
            // times are printed.
            if (printDocumentChild.print.cps != null && printDocumentChild.print.cps.Count > 0)
            {
                top = CpListInfo(top, layout, printDocumentChild);
            }
            else
            {
                top = RoomInfo(top, layout, printDocumentChild);
            }


            // Runs every time this handler renders a page, before Draw. Any repeated rendering of
            // the same document calls OpenDriverCash2 again. The printer name from print.name
            // selects the device.
            if (printDocumentChild.print.isPay == 1)
            {
                PPDriver.OpenDriverCash2(27, 112, 0, 128, 128, printDocumentChild.print.name);
            }


            // The money block begins here. Below, cashMoney takes priority over paidMoney: with
            // cashMoney 0 and paidMoney 58 the line shows 58, and with cashMoney 100 it shows 100
            // whatever paidMoney holds.
            top += layout.AddSeperator(0, top);
            //已付金额 
            if (printDocumentChild.orderInfo.cashMoney == 0)
            {
                top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.paidMoney);
            }
            else
            {
                top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.cashMoney);
            }


            //找零    
            int topMax = layout.AddNormalLine(0, top, "找零: ￥" + printDocumentChild.orderInfo.balanceMoney);
            //优惠
            layout.AddNormalLine(1, top, "优惠: ￥" + printDocumentChild.orderInfo.yh);
            // Change (balanceMoney) and yh share one row, as with the prices elsewhere, so only
            // the column-0 height is added.
            top += topMax;
            //单品总优惠

            if (printDocumentChild.orderInfo.deductMoney > 0)
            {
                // The per-item discount total line only appears when deductMoney is positive; zero
                // or negative values print nothing.
                top += layout.AddNormalLine(0, top, "单品总优惠: ￥" + printDocumentChild.orderInfo.deductMoney);
            }
            //最终价格（结账金额）
            top += layout.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);

            // Each payment is preceded by its own separator and prints name, payMoney and payNO.
            // DiscountInfo is only reached when at least one payment exists, so an order without
            // payments shows no discount list.
            if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
            {
                for (int i = 0; i < printDocumentChild.orderInfo.payments.Count; i++)
                {
                    top += layout.AddSeperator(0, top);
                    JQPayment jqPayment = printDocumentChild.orderInfo.payments[i];
                    top += layout.AddNormalLine(0, top, "支付方式: " + jqPayment.name);
                    top += layout.AddNormalLine(0, top, "支付金额: ￥" + jqPayment.payMoney);
                    top += layout.AddNormalLine(0, top, "支付号: " + jqPayment.payNO);
                    // For payType 10 two extra lines follow with memberNO and memberBalance; every
                    // other payType prints just the three common lines.
                    if (jqPayment.payType == 10)
                    {
                        top += layout.AddNormalLine(0, top, "会员卡号: " + jqPayment.memberNO);
                        top += layout.AddNormalLine(0, top, "余额: ￥" + jqPayment.memberBalance);
                    }
                }
                //优惠
                top = DiscountInfo(top, layout, printDocumentChild);
            }

            //店铺
            top = StoreInfo(top, layout,true);
            // The QR block sits below the store footer and is the final item before drawing.
            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Same checkout bill as GetPrintStrCheckout, except that the whole paid/total block is printed
        /// only when payments exist, and the cash drawer is never opened.
        /// </summary>
        public static void GetPrintStrCheckoutNoDrawer(object sender, PrintPageEventArgs e)
        {
            //结账单
            int top = 0;
            // Same cast contract as the other handlers: the sender must be a PrintDocumentChild
            // carrying both print and orderInfo.
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //栏位顺序:#,name,count,price
            //标题           
            top += Information(top, layout, printDocumentChild);
            //桌台
            top = OrderInfo(top, layout, printDocumentChild, false,"nn");

            // Same choice as in the full checkout: the item list when cps has entries, otherwise
            // the room's stay times.
            if (printDocumentChild.print.cps != null && printDocumentChild.print.cps.Count > 0)
            {
                top = CpListInfo(top, layout, printDocumentChild);
            }
            else
            {
                top = RoomInfo(top, layout, printDocumentChild);
            }

            // Everything from the separator to the discount list depends on payments being
            // non-empty. An unpaid order goes straight from the items to the store footer.
            if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
            {
                top += layout.AddSeperator(0, top);
                //已付金额 
                if (printDocumentChild.orderInfo.cashMoney == 0)
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.paidMoney);
                }
                else
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.cashMoney);
                }


                //找零    
                int topMax = layout.AddNormalLine(0, top, "找零: ￥" + printDocumentChild.orderInfo.balanceMoney);
                //优惠
                layout.AddNormalLine(1, top, "优惠: ￥" + printDocumentChild.orderInfo.yh);
                top += topMax;
                //单品总优惠

                if (printDocumentChild.orderInfo.deductMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, "单品总优惠: ￥" + printDocumentChild.orderInfo.deductMoney);
                }
                //最终价格（结账金额）
                top += layout.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);

                // Inside the outer payments check this condition is already satisfied, so the
                // per-payment lines and DiscountInfo always follow the totals within this block.
                if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
                {
                    for (int i = 0; i < printDocumentChild.orderInfo.payments.Count; i++)
                    {
                        top += layout.AddSeperator(0, top);
                        JQPayment jqPayment = printDocumentChild.orderInfo.payments[i];
                        top += layout.AddNormalLine(0, top, "支付方式: " + jqPayment.name);
                        top += layout.AddNormalLine(0, top, "支付金额: ￥" + jqPayment.payMoney);
                        top += layout.AddNormalLine(0, top, "支付号: " + jqPayment.payNO);
                        if (jqPayment.payType == 10)
                        {
                            top += layout.AddNormalLine(0, top, "会员卡号: " + jqPayment.memberNO);
                            top += layout.AddNormalLine(0, top, "余额: ￥" + jqPayment.memberBalance);
                        }
                    }
                    //优惠
                    top = DiscountInfo(top, layout, printDocumentChild);
                }
            }

            //店铺
            top = StoreInfo(top, layout,true);
            
            // The QR code is appended after the footer only when QRCodeInfo's conditions hold;
            // otherwise the footer is the last thing drawn.
            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }


        /// <summary>
        /// Reprints an order with the same sections as the no-drawer checkout, minus the
        /// Information title. The header starts at offset 0 with its own tag.
        /// </summary>
        public static void drawAgainPrint(object sender, PrintPageEventArgs e)
        {
            //插播打印
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);
            int top = 0;

            // No title precedes the header here, so OrderInfo starts at offset 0 and its return
            // sets top directly.
            top = OrderInfo(top, layout, printDocumentChild, false,"c");
            if (printDocumentChild.print.cps != null && printDocumentChild.print.cps.Count > 0)
            {
                top = CpListInfo(top, layout, printDocumentChild);
            }
            else
            {
                top = RoomInfo(top, layout, printDocumentChild);
            }


            // As in the no-drawer checkout, the paid, change and payments section appears only
            // when at least one payment exists.
            if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
            {
                top += layout.AddSeperator(0, top);
                //已付金额 
                if (printDocumentChild.orderInfo.cashMoney == 0)
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.paidMoney);
                }
                else
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.cashMoney);
                }


                //找零    
                int topMax = layout.AddNormalLine(0, top, "找零: ￥" + printDocumentChild.orderInfo.balanceMoney);
                //优惠
                layout.AddNormalLine(1, top, "优惠: ￥" + printDocumentChild.orderInfo.yh);
                top += topMax;
                //单品总优惠

                if (printDocumentChild.orderInfo.deductMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, "单品总优惠: ￥" + printDocumentChild.orderInfo.deductMoney);
                }
                //最终价格（结账金额）
                top += layout.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);

                if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
                {
                    for (int i = 0; i < printDocumentChild.orderInfo.payments.Count; i++)
                    {
                        top += layout.AddSeperator(0, top);
                        JQPayment jqPayment = printDocumentChild.orderInfo.payments[i];
                        top += layout.AddNormalLine(0, top, "支付方式: " + jqPayment.name);
                        top += layout.AddNormalLine(0, top, "支付金额: ￥" + jqPayment.payMoney);
                        top += layout.AddNormalLine(0, top, "支付号: " + jqPayment.payNO);
                        if (jqPayment.payType == 10)
                        {
                            top += layout.AddNormalLine(0, top, "会员卡号: " + jqPayment.memberNO);
                            top += layout.AddNormalLine(0, top, "余额: ￥" + jqPayment.memberBalance);
                        }
                    }
                    //优惠
                    top = DiscountInfo(top, layout, printDocumentChild);
                }
            }
            //店铺
            top = StoreInfo(top, layout, true);
            // The footer and QR code end the ticket, then Draw and Clear follow in the same order
            // as every other handler.
            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Prints the items in print.cpsRefund under a banner with the short header. The loop reads
        /// cpsRefund.Count without a null check, so the list must exist, though it may be empty.
        /// </summary>
        public static void GetPrintStrRefund(object sender, PrintPageEventArgs e)
        {
            //退菜打印
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //栏位顺序:#,cpname,count,p
            //标题            
            top += layout.AddNormalLine(0, top, "-------------------退菜-----------------------");
            //气泡信息（桌台）
            top = OrderInfoSimple(top, layout, printDocumentChild, false,"z");
            // A separator sits between the short header and the three-column table (name, count,
            // unit price) in columns 0, 2 and 3.
            top += layout.AddSeperator(0, top);

            // The header row reuses the same three variables that later carry each item's values.
            // Its height, taken from the column-0 cell, moves top below the header.
            string cpName = "名称";
            string cpCont = "数量";
            string cpPrice = "单价";
            int topFlag = layout.AddNormalLine(0, top, cpName);
            layout.AddNormalLine(2, top, cpCont);
            layout.AddNormalLine(3, top, cpPrice);
            top += topFlag;

            // Each item gets one table row, followed by one row per child when subItems is set.
            for (int k = 0; k < printDocumentChild.print.cpsRefund.Count; k++)
            {
                cpName = printDocumentChild.print.cpsRefund[k].name;
                cpCont = printDocumentChild.print.cpsRefund[k].count.ToString();
                cpPrice = printDocumentChild.print.cpsRefund[k].price.ToString();
                // Attribute texts are joined with commas and wrapped in parentheses. For attrs "A"
                // and "B" the loop builds "A,B,", the trailing comma is removed and the result is
                // "(A,B)". An empty attrs list still produces "()".
                if (printDocumentChild.print.cpsRefund[k].attrs != null)
                {
                    //重组菜品名称及其属性名称
                    String cpAttrs = "";
                    for (int i = 0; i < printDocumentChild.print.cpsRefund[k].attrs.Count; i++)
                    {
                        cpAttrs = cpAttrs + printDocumentChild.print.cpsRefund[k].attrs[i].text + ",";
                    }
                    if (cpAttrs.Length > 0)
                    {
                        cpAttrs = cpAttrs.Remove(cpAttrs.Length - 1);
                    }
                    cpAttrs = "(" + cpAttrs + ")";
                    // When the name plus the attribute text exceeds 15 characters, only the
                    // attribute part is wrapped at 18 with CRLF breaks before being joined to the
                    // name.
                    if ((cpAttrs.Length + cpName.Length) > 15)
                    {
                        cpAttrs = layout.LineFeed(cpAttrs, 0, 18, "\r\n");
                    }
                    cpName = cpName + cpAttrs;
                }

                // A count of zero or less marks a refunded item: "(退)" is appended and the price
                // cell is cleared. With flag -1 the count cell is also replaced by "全退".
                if (printDocumentChild.print.cpsRefund[k].count <= 0)
                {

                    if (printDocumentChild.print.cpsRefund[k].flag == -1)
                    {
                        cpName += "(退)";
                        cpCont = "全退";
                        cpPrice = "";
                    }
                    else
                    {
                        cpName += "(退)";
                        cpPrice = "";
                    }
                }

                // The name is rewrapped at 12 when it has no CRLF and is longer than 12, or when
                // its first CRLF comes after position 12. A 10-character name whose attributes
                // start on a new line at index 10 is therefore left alone.
                int linebreakNum = 12;//菜品名称超过这个长度开始换行
                if (cpName.IndexOf("\r\n") > linebreakNum && cpName.Length > linebreakNum ||
                    cpName.IndexOf("\r\n") < 0 && cpName.Length > linebreakNum)
                {
                    // Continuation lines from this wrap begin with two spaces after the break,
                    // which indents them under the first line of the name.
                    cpName = layout.LineFeed(cpName, 1, linebreakNum, "\r\n  ");
                }
                // A non-empty item remark is prefixed with "(注)", wrapped at 18 and appended to
                // the name cell, so it prints inside the same row and adds to its height.
                if (printDocumentChild.print.cpsRefund[k].remark != null && printDocumentChild.print.cpsRefund[k].remark != "")
                {
                    String StrRemark = layout.LineFeed("(注)" + printDocumentChild.print.cpsRefund[k].remark, 0, 18, "\r\n");
                    cpName += StrRemark;
                }
                // Refunded rows are queued with AddDeleteLine instead of AddNormalLine in all
                // three columns. Only the name cell's height moves top, so a tall count or price
                // cell is not allowed for.
                if (printDocumentChild.print.cpsRefund[k].count <= 0)
                {
                    topFlag = layout.AddDeleteLine(0, top, cpName);
                    layout.AddDeleteLine(2, top, cpCont);
                    layout.AddDeleteLine(3, top, cpPrice);
                }
                else
                {
                    topFlag = layout.AddNormalLine(0, top, cpName);
                    layout.AddNormalLine(2, top, cpCont);
                    layout.AddNormalLine(3, top, cpPrice);
                }
                top += topFlag;

                // Child rows use cpChild, start with an indent and arrow prefix, and take their
                // price only when it is positive.
                if (printDocumentChild.print.cpsRefund[k].subItems != null)
                {
                    for (int i = 0; i < printDocumentChild.print.cpsRefund[k].cpChild.Count; i++)
                    {
                        cpName = "  ↳" + printDocumentChild.print.cpsRefund[k].cpChild[i].name;
                        cpPrice = "";
                        cpCont = printDocumentChild.print.cpsRefund[k].cpChild[i].count.ToString();
                        if (printDocumentChild.print.cpsRefund[k].cpChild[i].price > 0)
                        {
                            cpPrice = printDocumentChild.print.cpsRefund[k].cpChild[i].price.ToString();
                        }


                        // Unlike parent rows, every child row here gets the "(退)" marker and a
                        // cleared price, whatever the count. With flag -1 the count also becomes
                        // "全退".
                        if (printDocumentChild.print.cpsRefund[k].flag == -1)
                        {
                            cpName += "(退)";
                            cpCont = "全退";
                            cpPrice = "";
                        }
                        else
                        {
                            cpName += "(退)";
                            cpPrice = "";
                        }


                        // Whether a child row uses AddDeleteLine depends on the parent's count,
                        // not the child's, so children of a refunded parent share its style.
                        if (printDocumentChild.print.cpsRefund[k].count <= 0)
                        {
                            topFlag = layout.AddDeleteLine(0, top, cpName);
                            layout.AddDeleteLine(2, top, cpCont);
                            layout.AddDeleteLine(3, top, cpPrice);
                        }
                        else
                        {
                            topFlag = layout.AddNormalLine(0, top, cpName);
                            layout.AddNormalLine(2, top, cpCont);
                            layout.AddNormalLine(3, top, cpPrice);
                        }
                        top += topFlag;

                    }

                }

            }


            // Nothing but the QR code follows the table, so this ticket carries no totals,
            // payments or store footer.
            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Single-item version of the refund slip: banner, short header and then the same cp2 row,
        /// price row and order remark as GetPrintStr.
        /// </summary>
        public static void GetPrintStrRefundOne(object sender, PrintPageEventArgs e)
        {
            //退菜打印
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //栏位顺序:#,cpname,count,p
            //标题            
            top += layout.AddNormalLine(0, top, "-------------------退菜----------------------");
            //气泡信息（桌台）
            top = OrderInfoSimple(top, layout, printDocumentChild, false,"m");

            //按菜打印单个菜 
            top = CpOneInfo(top, layout, printDocumentChild);

            // The separator below the item row mirrors GetPrintStr. The member price sits in
            // column 1 on the same row and is omitted when hideVipPrice is set.
            top += layout.AddSeperator(0, top);
            //单价 
            int topMax = layout.AddNormalLine(0, top, "单价: ￥" + printDocumentChild.print.cp2.price);
            if (!printDocumentChild.orderInfo.hideVipPrice)
            {
                //会员价
                layout.AddNormalLine(1, top, "会员价: ￥" + printDocumentChild.print.cp2.memberPrice);
            }
            // The shared price row advances top once, by the unit-price cell's height.
            top += topMax;


            if (printDocumentChild.orderInfo.remark != null && printDocumentChild.orderInfo.remark.Trim().Length > 0)
            {
                //备注
                String strRemark = layout.LineFeed("订单备注: " + printDocumentChild.orderInfo.remark, 1, 22, "\r\n");
                top += layout.AddNormalLine(0, top, strRemark);
            }

            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Prints a pre-bill with the full header, a three-column item table, a fee breakdown, the
        /// total with member price, the remark, payments when present, the store footer and a QR
        /// code. cps is read without a null check, so it must be non-null.
        /// </summary>
        public static void GetPrintAutoPay(object sender, PrintPageEventArgs e)
        {
            //预打印
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);

            //气泡信息（桌台）
            top = OrderInfo(top, layout, printDocumentChild, false,"y");
            top += layout.AddSeperator(0, top);

            string cpName = "名称";
            string cpCont = "数量";
            string cpPrice = "单价";
            int topFlag = layout.AddNormalLine(0, top, cpName);
            layout.AddNormalLine(2, top, cpCont);
            layout.AddNormalLine(3, top, cpPrice);
            top += topFlag;

            // Same name, attribute and refund formatting as the refund slip, except item remarks
            // are never appended to the name here.
            for (int k = 0; k < printDocumentChild.print.cps.Count; k++)
            {
                cpName = printDocumentChild.print.cps[k].name;
                cpCont = printDocumentChild.print.cps[k].count.ToString();
                cpPrice = printDocumentChild.print.cps[k].price.ToString();
                if (printDocumentChild.print.cps[k].attrs != null)
                {
                    //重组菜品名称及其属性名称
                    String cpAttrs = "";
                    for (int i = 0; i < printDocumentChild.print.cps[k].attrs.Count; i++)
                    {
                        cpAttrs = cpAttrs + printDocumentChild.print.cps[k].attrs[i].text + ",";
                    }
                    if (cpAttrs.Length > 0)
                    {
                        cpAttrs = cpAttrs.Remove(cpAttrs.Length - 1);
                    }
                    cpAttrs = "(" + cpAttrs + ")";
                    if ((cpAttrs.Length + cpName.Length) > 15)
                    {
                        cpAttrs = layout.LineFeed(cpAttrs, 0, 18, "\r\n");
                    }
                    cpName = cpName + cpAttrs;
                }

                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    if (printDocumentChild.print.cps[k].flag == -1)
                    {
                        cpName += "(退)";
                        cpCont = "全退";
                        cpPrice = "";
                    }
                    else
                    {
                        cpName += "(退)";
                        cpPrice = "";
                    }
                }
                int linebreakNum = 12;//菜品名称超过这个长度开始换行
                if (cpName.IndexOf("\r\n") > linebreakNum && cpName.Length > linebreakNum ||
                    cpName.IndexOf("\r\n") < 0 && cpName.Length > linebreakNum)
                {
                    cpName = layout.LineFeed(cpName, 1, linebreakNum, "\r\n  ");
                }


                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    topFlag = layout.AddDeleteLine(0, top, cpName);
                    layout.AddDeleteLine(2, top, cpCont);
                    layout.AddDeleteLine(3, top, cpPrice);

                }
                else
                {
                    topFlag = layout.AddNormalLine(0, top, cpName);
                    layout.AddNormalLine(2, top, cpCont);
                    layout.AddNormalLine(3, top, cpPrice);
                }
                top += topFlag;

                // A child's count cell stays blank unless its count is positive, and its price
                // cell stays blank unless its price is positive. The refund markers then follow
                // the parent's count and flag.
                if (printDocumentChild.print.cps[k].subItems != null)
                {
                    for (int i = 0; i < printDocumentChild.print.cps[k].cpChild.Count; i++)
                    {
                        cpName = "  ↳" + printDocumentChild.print.cps[k].cpChild[i].name;
                        cpPrice = "";
                        cpCont = "";
                        if (printDocumentChild.print.cps[k].cpChild[i].count > 0)
                        {
                            cpCont = printDocumentChild.print.cps[k].cpChild[i].count.ToString();
                        }
                        if (printDocumentChild.print.cps[k].cpChild[i].price > 0)
                        {
                            cpPrice = printDocumentChild.print.cps[k].cpChild[i].price.ToString();
                        }

                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            if (printDocumentChild.print.cps[k].flag == -1)
                            {
                                cpName += "(退)";
                                cpCont = "全退";
                                cpPrice = "";
                            }
                            else
                            {
                                cpName += "(退)";
                                cpPrice = "";
                            }
                        }


                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            topFlag = layout.AddDeleteLine(0, top, cpName);
                            layout.AddDeleteLine(2, top, cpCont);
                            layout.AddDeleteLine(3, top, cpPrice);
                        }
                        else
                        {
                            topFlag = layout.AddNormalLine(0, top, cpName);
                            layout.AddNormalLine(2, top, cpCont);
                            layout.AddNormalLine(3, top, cpPrice);
                        }
                        top += topFlag;
                    }

                }
            }

            // Closes the item table before the optional fee breakdown.
            top += layout.AddSeperator(0, top);


            // The breakdown appears only when service or room money is positive. The item fee is
            // derived by subtraction: primeMoney 200 with serviceMoney 20 and roomMoney 30 prints
            // 150.00, using N2 formatting.
            if (printDocumentChild.orderInfo.serviceMoney > 0 || printDocumentChild.orderInfo.roomMoney > 0)
            {
                top += layout.AddNormalLine(0, top, String.Format("品项费：        {0:N2} ",
                    (printDocumentChild.orderInfo.primeMoney - printDocumentChild.orderInfo.serviceMoney - printDocumentChild.orderInfo.roomMoney)));
                if (printDocumentChild.orderInfo.serviceMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, String.Format("服务费：    {0:N2} ",
                        printDocumentChild.orderInfo.serviceMoney));
                }
                if (printDocumentChild.orderInfo.roomMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, String.Format("包房/包桌费：   {0:N2} ",
                        printDocumentChild.orderInfo.roomMoney));
                }
                top += layout.AddSeperator(0, top);
            }
            //最终价格（结账金额）
            topFlag = layout.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);
            // The total and the member price share one row in columns 0 and 1, and topFlag holds
            // only the total's height for the advance.
            if (!printDocumentChild.orderInfo.hideVipPrice)
            {
                //会员价
                layout.AddNormalLine(1, top, "会员价: ￥" + printDocumentChild.orderInfo.memberMoney);
            }
            top += topFlag;
            //备注
            if (printDocumentChild.orderInfo.remark != null && printDocumentChild.orderInfo.remark.Trim().Length > 0)
            {
                //备注
                String strRemark = layout.LineFeed("备注: " + printDocumentChild.orderInfo.remark, 1, 22, "\r\n");
                top += layout.AddNormalLine(0, top, strRemark);
            }


            // When payments exist the paid, change, discount and per-payment lines follow, ending
            // with the discount list, exactly as in the checkout handlers.
            if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
            {
                top += layout.AddSeperator(0, top);
                //已付金额 
                if (printDocumentChild.orderInfo.cashMoney == 0)
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.paidMoney);
                }
                else
                {
                    top += layout.AddNormalLine(0, top, "已付金额: ￥" + printDocumentChild.orderInfo.cashMoney);
                }

                //找零    
                int topMax = layout.AddNormalLine(0, top, "找零: ￥" + printDocumentChild.orderInfo.balanceMoney);
                //优惠
                layout.AddNormalLine(1, top, "优惠: ￥" + printDocumentChild.orderInfo.yh);
                top += topMax;
                //单品总优惠

                if (printDocumentChild.orderInfo.deductMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, "单品总优惠: ￥" + printDocumentChild.orderInfo.deductMoney);
                }
                //最终价格（结账金额）
                top += layout.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);

                if (printDocumentChild.orderInfo.payments != null && printDocumentChild.orderInfo.payments.Count > 0)
                {
                    for (int i = 0; i < printDocumentChild.orderInfo.payments.Count; i++)
                    {
                        top += layout.AddSeperator(0, top);
                        JQPayment jqPayment = printDocumentChild.orderInfo.payments[i];
                        top += layout.AddNormalLine(0, top, "支付方式: " + jqPayment.name);
                        top += layout.AddNormalLine(0, top, "支付金额: ￥" + jqPayment.payMoney);
                        top += layout.AddNormalLine(0, top, "支付号: " + jqPayment.payNO);
                        if (jqPayment.payType == 10)
                        {
                            top += layout.AddNormalLine(0, top, "会员卡号: " + jqPayment.memberNO);
                            top += layout.AddNormalLine(0, top, "余额: ￥" + jqPayment.memberBalance);
                        }
                    }
                    //优惠
                    top = DiscountInfo(top, layout, printDocumentChild);
                }
            }



            //店铺
            top = StoreInfo(top, layout, true);

            QRCodeInfo(top, layout, printDocumentChild);
            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Prints an order refund: banner, short header, item table, member price, remark and, for
        /// a paid order, the refund and payment details. cps is read without a null check. Rows
        /// here advance top in a staggered way, explained at the loop.
        /// </summary>
        public static void printStrRefund(object sender, PrintPageEventArgs e)
        {
            //退单打印
            int top = 0;
            PrintDocumentChild printDocumentChild = (PrintDocumentChild)sender;
            JQPrintLayout layout = JQPrintLayoutFactory.CreatePrintLayout(printDocumentChild.print, e);
            //标题           

            top += layout.AddNormalLine(0, top, "----------------退单---------------------");
            //桌台
            top = OrderInfoSimple(top, layout, printDocumentChild, false,"d");
            //菜单明细标题
            top += layout.AddSeperator(0, top);

            string cpName = "名称";
            string cpCont = "数量";
            string cpPrice = "单价";
            // The header row's height is kept in topFlag instead of being added at once; the first
            // loop pass adds it before placing its row.
            int topFlag = layout.AddNormalLine(0, top, cpName);
            layout.AddNormalLine(2, top, cpCont);
            layout.AddNormalLine(3, top, cpPrice);

            for (int k = 0; k < printDocumentChild.print.cps.Count; k++)
            {
                cpName = printDocumentChild.print.cps[k].name;
                cpCont = printDocumentChild.print.cps[k].count.ToString();
                cpPrice = printDocumentChild.print.cps[k].price.ToString();
                if (printDocumentChild.print.cps[k].attrs != null)
                {
                    //重组菜品名称及其属性名称
                    String cpAttrs = "";
                    for (int i = 0; i < printDocumentChild.print.cps[k].attrs.Count; i++)
                    {
                        cpAttrs = cpAttrs + printDocumentChild.print.cps[k].attrs[i].text + ",";
                    }
                    if (cpAttrs.Length > 0)
                    {
                        cpAttrs = cpAttrs.Remove(cpAttrs.Length - 1);
                    }
                    cpAttrs = "(" + cpAttrs + ")";
                    if ((cpAttrs.Length + cpName.Length) > 15)
                    {
                        cpAttrs = layout.LineFeed(cpAttrs, 0, 18, "\r\n");
                    }
                    cpName = cpName + cpAttrs;
                }

                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    if (printDocumentChild.print.cps[k].flag == -1)
                    {
                        cpName += "(退)";
                        cpCont = "全退";
                        cpPrice = "";
                    }
                    else
                    {
                        cpName += "(退)";
                        cpPrice = "";
                    }
                }

                int linebreakNum = 12;//菜品名称超过这个长度开始换行
                if (cpName.IndexOf("\r\n") > linebreakNum && cpName.Length > linebreakNum ||
                    cpName.IndexOf("\r\n") < 0 && cpName.Length > linebreakNum)
                {
                    cpName = layout.LineFeed(cpName, 1, linebreakNum, "\r\n  ");
                }
                if (printDocumentChild.print.cps[k].remark != null && printDocumentChild.print.cps[k].remark != "")
                {
                    String StrRemark = layout.LineFeed("(注)" + printDocumentChild.print.cps[k].remark, 0, 18, "\r\n");
                    cpName += StrRemark;
                }

                // Each row's height is added just before the next row is placed: the header's
                // height here on the first pass, and the previous child's or item's height on
                // later passes. The final row's height is added after the loop.
                top += topFlag;

                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    topFlag = layout.AddDeleteLine(0, top, cpName);
                    layout.AddDeleteLine(2, top, cpCont);
                    layout.AddDeleteLine(3, top, cpPrice);
                }
                else
                {
                    topFlag = layout.AddNormalLine(0, top, cpName);
                    layout.AddNormalLine(2, top, cpCont);
                    layout.AddNormalLine(3, top, cpPrice);
                }

                if (printDocumentChild.print.cps[k].subItems != null)
                {
                    for (int i = 0; i < printDocumentChild.print.cps[k].cpChild.Count; i++)
                    {
                        // Before each child row the height of the row above it is added. The first
                        // child therefore sits below its parent, and later children sit below the
                        // previous child.
                        top += topFlag;
                        cpName = "  ↳" + printDocumentChild.print.cps[k].cpChild[i].name;
                        cpCont = "";
                        cpPrice = "";
                        if (printDocumentChild.print.cps[k].cpChild[i].price > 0)
                        {
                            cpPrice = printDocumentChild.print.cps[k].cpChild[i].price.ToString();
                        }
                        cpCont = printDocumentChild.print.cps[k].cpChild[i].count.ToString();

                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            if (printDocumentChild.print.cps[k].flag == -1)
                            {
                                cpName += "(退)";
                                cpCont = "全退";
                                cpPrice = "";
                            }
                            else
                            {
                                cpName += "(退)";
                                cpPrice = "";
                            }
                        }

                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            topFlag = layout.AddDeleteLine(0, top, cpName);
                            layout.AddDeleteLine(2, top, cpCont);
                            layout.AddDeleteLine(3, top, cpPrice);
                        }
                        else
                        {
                            topFlag = layout.AddNormalLine(0, top, cpName);
                            layout.AddNormalLine(2, top, cpCont);
                            layout.AddNormalLine(3, top, cpPrice);
                        }
                    }

                }

            }

            // This adds the height of the last row drawn in the loop, or of the header if cps is
            // empty, so the separator lands below the table.
            top += topFlag;
            top += layout.AddSeperator(0, top);

            // With hideVipPrice set, topFlag becomes 0 so no space is reserved for the
            // member-price line.
            if (!printDocumentChild.orderInfo.hideVipPrice)
            {
                //会员价
                topFlag = layout.AddNormalLine(1, top, "会员价: ￥" + printDocumentChild.orderInfo.memberMoney);
            }
            else
            {
                topFlag = 0;
            }
            top += topFlag;
            //备注
            if (printDocumentChild.orderInfo.remark != null && printDocumentChild.orderInfo.remark.Trim().Length > 0)
            {
                String strRemark = layout.LineFeed("备注: " + printDocumentChild.orderInfo.remark, 1, 22, "\r\n");
                top += layout.AddNormalLine(0, top, strRemark);
            }

            // The refund payment section prints when payStatus is 1 or a payNO exists, so an order
            // with a pay number but another status still shows it.
            if (printDocumentChild.orderInfo.payStatus == 1 || printDocumentChild.orderInfo.payNO != null)
            {

                top += layout.AddSeperator(0, top);
                //已付金额 
                top += layout.AddNormalLine(0, top, "退款金额: ￥" + printDocumentChild.orderInfo.refundMoney);
                // The payment method and discount lines are stacked through topFlag: the discount
                // goes at top + topFlag, and top then advances by both heights at once.
                topFlag = layout.AddNormalLine(0, top, "支付方式: " + printDocumentChild.orderInfo.payTypeName);

                // When primeMoney is below paidMoney and deductMoney is positive, the discount
                // shows 0. Otherwise it is primeMoney - paidMoney + deductMoney: for 100, 90 and 5
                // that prints 15. The values pass through ToString and double.Parse before the
                // arithmetic.
                if (double.Parse(printDocumentChild.orderInfo.primeMoney.ToString()) - double.Parse(printDocumentChild.orderInfo.paidMoney.ToString()) < 0
                    && double.Parse(printDocumentChild.orderInfo.deductMoney.ToString()) > 0)
                {
                    topFlag += layout.AddNormalLine(0, top + topFlag, "优惠: ￥" + "0");
                }
                else
                {
                    topFlag += layout.AddNormalLine(0, top + topFlag, "优惠: ￥" + (double.Parse(printDocumentChild.orderInfo.primeMoney.ToString()) - double.Parse(printDocumentChild.orderInfo.paidMoney.ToString()) + double.Parse(printDocumentChild.orderInfo.deductMoney.ToString())));
                }
                top += topFlag;
                //单品总优惠

                if (printDocumentChild.orderInfo.deductMoney > 0)
                {
                    top += layout.AddNormalLine(0, top, "单品总优惠: ￥" + printDocumentChild.orderInfo.deductMoney);
                }
                //支付信息
                top += layout.AddNormalLine(0, top, "支付号: " + printDocumentChild.orderInfo.payNO);
                //orderInfo.payTime转换时间
                DateTime orderTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // payTime is taken as milliseconds since the Unix epoch in UTC and shown in the
                // machine's local time zone.
                DateTime dt = orderTime.AddMilliseconds(printDocumentChild.orderInfo.payTime).ToLocalTime();
                top += layout.AddNormalLine(0, top, "支付时间: " + dt.ToString("yyyy/MM/dd HH:mm:ss"));
            }
            QRCodeInfo(top, layout, printDocumentChild);

            layout.Draw(e);
            JQPrintLayoutFactory.Clear(layout);
        }

        /// <summary>
        /// Adds the optional title block from information, wrapped at 22, and skips it when the
        /// text is null or whitespace. It returns the absolute offset, yet callers add that result
        /// to top, which gives the right value only while top is 0. It must therefore stay the
        /// first section placed.
        /// </summary>
        private static int Information(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            if (printDocumentChild.information != null && printDocumentChild.information.Trim().Length > 0)
            {
                String strInformation = pl.LineFeed(printDocumentChild.information, 1, 22, "\r\n");
                top += pl.AddTitleLine(0, top, strInformation);
            }
            return top;
        }

        /// <summary>
        /// Order header. withSeparator adds a leading separator. The tag in xuhao is printed after the
        /// sequence number and names the kind of ticket. Returns the new absolute top.
        /// </summary>
        private static int OrderInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild, bool withSeparator,String xuhao)
        {

            // Every caller in this file passes false, so the leading separator is never drawn
            // today.
            if (withSeparator)
            {
                top += pl.AddSeperator(0, top);
            }
            if (printDocumentChild.orderInfo.deskName != null)
            {
                // The ordinal line goes in column 2 on the same row as the desk title, and its
                // height is not added. When deskName is null, neither the ordinal nor the title
                // prints.
                pl.AddNormalLine(2, top, "序号: " + printDocumentChild.orderInfo.ordinal + " " + xuhao);
                // The desk label is used when the order has listed items in cps or a single item
                // in cp2; otherwise the name is labelled as a room.
                if ((printDocumentChild.print.cps != null && printDocumentChild.print.cps.Count > 0)
                    || printDocumentChild.print.cp2 != null)
                {
                    //桌台
                    top += pl.AddTitleLine(0, top, "桌台: " + printDocumentChild.orderInfo.deskName);
                }
                else
                {
                    //客房
                    top += pl.AddTitleLine(0, top, "客房: " + printDocumentChild.orderInfo.deskName);
                }

            }
            // Each contact field prints only when it is non-null. An empty string still prints its
            // label with nothing after it.
            if (printDocumentChild.orderInfo.contactInfo != null)
            {
                JQContactInfo contactInfo = printDocumentChild.orderInfo.contactInfo;
                if (contactInfo.fullName != null)
                {
                    top += pl.AddNormalLine(0, top, "姓名: " + contactInfo.fullName);
                }
                if (contactInfo.telephone != null)
                {
                    top += pl.AddNormalLine(0, top, "电话: " + contactInfo.telephone);
                }
                if (contactInfo.detail != null)
                {
                    
                    // The address is region followed by detail, with a missing region treated as
                    // empty. It is wrapped by the two-argument LineFeed overload.
                    top += pl.AddNormalLine(0, top, pl.LineFeed("地址: " + ((contactInfo.region != null) ? contactInfo.region : "") + contactInfo.detail, "\r\n"));
                }
            }

            // peocount is a string. A null, non-numeric or out-of-range value makes Int32.Parse
            // throw, and the empty catch then skips the people-count line while the rest of the
            // header still prints.
            try
            {
                int peoCount = Int32.Parse(printDocumentChild.orderInfo.peocount);
                top += pl.AddNormalLine(0, top, "人数: " + peoCount);
            }
            catch
            { }
            top += pl.AddNormalLine(0, top, "单号: " + printDocumentChild.orderInfo.orderNO);
            if (printDocumentChild.orderInfo.waiter != null)
            {
                top += pl.AddNormalLine(0, top, "操作员: " + printDocumentChild.orderInfo.waiter);
            }
            // updateTime is read as milliseconds since the Unix epoch in UTC and printed in local
            // time with a 24-hour clock.
            DateTime orderTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime dt = orderTime.AddMilliseconds(printDocumentChild.orderInfo.updateTime).ToLocalTime();
            top += pl.AddNormalLine(0, top, "时间: " + dt.ToString("yyyy/MM/dd HH:mm:ss"));
            return top;
        }

        /// <summary>
        /// Shorter header for the refund tickets: the optional separator, ordinal, desk or room
        /// title and time, with no contact, people count, order number or operator.
        /// </summary>
        private static int OrderInfoSimple(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild, bool withSeparator, String xuhao)
        {

            if (withSeparator)
            {
                top += pl.AddSeperator(0, top);
            }
            if (printDocumentChild.orderInfo.deskName != null)
            {
                pl.AddNormalLine(2, top, "序号: " + printDocumentChild.orderInfo.ordinal + " " + xuhao);
                // Unlike OrderInfo, cp2 is not checked here. A single-item ticket whose cps is
                // null or empty gets the room label even though it prints an item.
                if ((printDocumentChild.print.cps != null && printDocumentChild.print.cps.Count > 0))
                {
                    //桌台
                    top += pl.AddTitleLine(0, top, "桌台: " + printDocumentChild.orderInfo.deskName);
                }
                else
                {
                    //客房
                    top += pl.AddTitleLine(0, top, "客房: " + printDocumentChild.orderInfo.deskName);
                }

            }

            DateTime orderTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime dt = orderTime.AddMilliseconds(printDocumentChild.orderInfo.updateTime).ToLocalTime();
            top += pl.AddNormalLine(0, top, "时间: " + dt.ToString("yyyy/MM/dd HH:mm:ss"));
            return top;
        }

        /// <summary>
        /// Prints the discount list under its heading when discountInfo has entries. Each entry's
        /// money is shown with N2 formatting and a yuan suffix, and the return is the new absolute
        /// offset.
        /// </summary>
        private static int DiscountInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            if (printDocumentChild.orderInfo.discountInfo != null && printDocumentChild.orderInfo.discountInfo.Count > 0)
            {
                List<JQDiscountInfo> jqDiscountInfos = printDocumentChild.orderInfo.discountInfo;
                top += pl.AddSeperator(0, top);
                top += pl.AddNormalLine(0, top, "优惠信息");
                for (int i = 0; i < jqDiscountInfos.Count; i++)
                {
                    string name = jqDiscountInfos[i].name;
                    // When cardNO is present it is appended in parentheses to the discount name.
                    if (jqDiscountInfos[i].cardNO != null)
                    {
                        name += "(" + jqDiscountInfos[i].cardNO + ")";
                    }
                    // For type 4 the name takes its own row and the amount goes on the row below
                    // in column 2. Every other type puts name and amount on one row, and only the
                    // amount cell's height advances top.
                    if (jqDiscountInfos[i].type == 4)
                    {
                        top += pl.AddNormalLine(0, top, name);
                        top += pl.AddNormalLine(2, top, String.Format("{0:N2}", jqDiscountInfos[i].money) + "元");
                    }
                    else
                    {
                        pl.AddNormalLine(0, top, name);
                        top += pl.AddNormalLine(2, top, String.Format("{0:N2}", jqDiscountInfos[i].money) + "元");
                    }

                }
            }
            return top;
        }

        /// <summary>
        /// Prints the store name, address and phone from the static JQSettingInfo.userInfo, plus a
        /// closing line. userInfo must be set before any ticket that calls this, and every caller
        /// passes true for the separator.
        /// </summary>
        private static int StoreInfo(int top, JQPrintLayout pl,bool withSeparator)
        {
            if (withSeparator)
            {
                top += pl.AddSeperator(0, top);
            }
            top += pl.AddNormalLine(0, top, "店铺: " + JQSettingInfo.userInfo.brandName);
            top += pl.AddNormalLine(0, top, "地址: " + JQSettingInfo.userInfo.address);
            top += pl.AddNormalLine(0, top, "电话: " + JQSettingInfo.userInfo.cusPhone);
            top += pl.AddNormalLine(0, top, "谢谢惠顾欢迎您下次光临");
            return top;
        }

        //扫码支付
        private static int QRCodeInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            // The QR code is drawn only when payURL is set, needQRCode is non-zero and print.isPay
            // is non-zero. JQQREncoder.code turns the URL into a bitmap that is placed at column
            // 0.
            if (printDocumentChild.orderInfo.payURL != null && printDocumentChild.orderInfo.needQRCode != 0 && printDocumentChild.print.isPay != 0)
            {
                Bitmap bitmap = JQQREncoder.code(printDocumentChild.orderInfo.payURL);
                top += pl.AddBitmap(0, top, bitmap);
            }
            return top;
        }

        /// <summary>
        /// Builds the four-column item table (name, count, unit price, subtotal in columns 0 to 3),
        /// the fee breakdown, the total with member price and the order remark. It returns the new
        /// offset; callers ensure cps has entries first.
        /// </summary>
        private static int CpListInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            top += pl.AddSeperator(0, top);

            string cpName = "名称";
            string cpCont = "数量";
            string cpPrice = "单价";
            string cpAmount = "小计";
            int topFlag = pl.AddNormalLine(0, top, cpName);
            pl.AddNormalLine(1, top, cpCont);
            pl.AddNormalLine(2, top, cpPrice);
            pl.AddNormalLine(3, top, cpAmount);
            top += topFlag;

            for (int k = 0; k < printDocumentChild.print.cps.Count; k++)
            {
                cpName = printDocumentChild.print.cps[k].name;
                // Gifted quantity is shown in the name as "(赠n)" and removed from the subtotal:
                // price 20, count 3 and gift 1 gives 20 × (3 − 1), printed as 40.00.
                if (printDocumentChild.print.cps[k].gift != 0)
                {
                    cpName += "(赠" + printDocumentChild.print.cps[k].gift + ")";
                }
                cpCont = printDocumentChild.print.cps[k].count.ToString();
                cpPrice = printDocumentChild.print.cps[k].price.ToString();
                cpAmount = String.Format("{0:F}",
                    (printDocumentChild.print.cps[k].price * (printDocumentChild.print.cps[k].count - printDocumentChild.print.cps[k].gift)));
                if (printDocumentChild.print.cps[k].attrs != null)
                {
                    //重组菜品名称及其属性名称
                    String cpAttrs = "";
                    for (int i = 0; i < printDocumentChild.print.cps[k].attrs.Count; i++)
                    {
                        cpAttrs = cpAttrs + printDocumentChild.print.cps[k].attrs[i].text + ",";
                    }
                    if (cpAttrs.Length > 0)
                    {
                        cpAttrs = cpAttrs.Remove(cpAttrs.Length - 1);
                    }
                    cpAttrs = "(" + cpAttrs + ")";
                    // The attribute threshold here is 12 rather than the 15 used by the
                    // three-column tables, so attributes are moved to a wrapped block sooner.
                    if ((cpAttrs.Length + cpName.Length) > 12)
                    {
                        cpAttrs = pl.LineFeed(cpAttrs, 0, 18, "\r\n");
                    }
                    cpName = cpName + cpAttrs;
                }

                // For refunded items only the subtotal is cleared; the unit price remains visible.
                // With flag -1 the count also shows "全退".
                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    if (printDocumentChild.print.cps[k].flag == -1)
                    {
                        cpName += "(退)";
                        cpCont = "全退";
                        cpAmount = "";
                    }
                    else
                    {
                        cpName += "(退)";
                        cpAmount = "";
                    }
                }
                // Names are wrapped at 9 here, narrower than the 12 of the three-column tables,
                // and the same CRLF-position test decides whether a rewrap is needed.
                int linebreakNum = 9;//菜品名称超过这个长度开始换行
                if (cpName.IndexOf("\r\n") > linebreakNum && cpName.Length > linebreakNum ||
                    cpName.IndexOf("\r\n") < 0 && cpName.Length > linebreakNum)
                {
                    cpName = pl.LineFeed(cpName, 1, linebreakNum, "\r\n  ");
                }
                if (printDocumentChild.print.cps[k].remark != null && printDocumentChild.print.cps[k].remark != "")
                {
                    String StrRemark = pl.LineFeed("(注)" + printDocumentChild.print.cps[k].remark, 0, 18, "\r\n");
                    cpName += StrRemark;
                }

                if (printDocumentChild.print.cps[k].count <= 0)
                {
                    topFlag = pl.AddDeleteLine(0, top, cpName);
                    pl.AddDeleteLine(1, top, cpCont);
                    pl.AddDeleteLine(2, top, cpPrice);
                    pl.AddDeleteLine(3, top, cpAmount);
                }
                else
                {
                    topFlag = pl.AddNormalLine(0, top, cpName);
                    pl.AddNormalLine(1, top, cpCont);
                    pl.AddNormalLine(2, top, cpPrice);
                    pl.AddNormalLine(3, top, cpAmount);
                }

                top += topFlag;

                // Child rows take a count always, and a price and gift-adjusted subtotal only when
                // the child's price is positive. The refund markers and delete style follow the
                // parent's count and flag.
                if (printDocumentChild.print.cps[k].subItems != null)
                {
                    for (int i = 0; i < printDocumentChild.print.cps[k].cpChild.Count; i++)
                    {
                        cpName = "  ↳" + printDocumentChild.print.cps[k].cpChild[i].name;
                        cpPrice = "";
                        cpCont = "";
                        cpAmount = "";
                        cpCont = printDocumentChild.print.cps[k].cpChild[i].count.ToString();
                        if (printDocumentChild.print.cps[k].cpChild[i].price > 0)
                        {
                            cpPrice = printDocumentChild.print.cps[k].cpChild[i].price.ToString();
                        }
                        if (printDocumentChild.print.cps[k].cpChild[i].price > 0)
                        {
                            cpAmount = String.Format("{0:F}",
                    (printDocumentChild.print.cps[k].cpChild[i].price * (printDocumentChild.print.cps[k].cpChild[i].count - printDocumentChild.print.cps[k].cpChild[i].gift)));
                        }
                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            if (printDocumentChild.print.cps[k].flag == -1)
                            {
                                cpName += "(退)";
                                cpCont = "全退";
                                cpAmount = "";
                            }
                            else
                            {
                                cpName += "(退)";
                                cpAmount = "";
                            }
                        }


                        if (printDocumentChild.print.cps[k].count <= 0)
                        {
                            topFlag = pl.AddDeleteLine(0, top, cpName);
                            pl.AddDeleteLine(1, top, cpCont);
                            pl.AddDeleteLine(2, top, cpPrice);
                            pl.AddDeleteLine(3, top, cpAmount);
                        }
                        else
                        {
                            topFlag = pl.AddNormalLine(0, top, cpName);
                            pl.AddNormalLine(1, top, cpCont);
                            pl.AddNormalLine(2, top, cpPrice);
                            pl.AddNormalLine(3, top, cpAmount);
                        }
                        top += topFlag;
                    }

                }
            }
            // Same fee breakdown as in the pre-bill: the item fee is primeMoney minus service and
            // room money, shown only when either fee is positive. Here it is preceded by, not
            // followed by, a separator.
            if (printDocumentChild.orderInfo.serviceMoney > 0 || printDocumentChild.orderInfo.roomMoney > 0)
            {
                top += pl.AddSeperator(0, top);
                top += pl.AddNormalLine(0, top, String.Format("品项费：       {0:N2} ",
                    (printDocumentChild.orderInfo.primeMoney - printDocumentChild.orderInfo.serviceMoney - printDocumentChild.orderInfo.roomMoney)));
                if (printDocumentChild.orderInfo.serviceMoney > 0)
                {
                    top += pl.AddNormalLine(0, top, String.Format("服务费：       {0:N2} ",
                        printDocumentChild.orderInfo.serviceMoney));
                }
                if (printDocumentChild.orderInfo.roomMoney > 0)
                {
                    top += pl.AddNormalLine(0, top, String.Format("包房/包桌费：   {0:N2} ",
                        printDocumentChild.orderInfo.roomMoney));
                }
            }
            // This separator precedes the total whether or not the fee breakdown was printed.
            top += pl.AddSeperator(0, top);
            //最终价格（结账金额）
            topFlag = pl.AddNormalLine(0, top, "合计: ￥" + printDocumentChild.orderInfo.primeMoney);
            // The member price shares the total's row in column 1, and only the total's height is
            // added below.
            if (!printDocumentChild.orderInfo.hideVipPrice)
            {
                //会员价
                pl.AddNormalLine(1, top, "会员价: ￥" + printDocumentChild.orderInfo.memberMoney);
            }
            top += topFlag;

            //备注
            if (printDocumentChild.orderInfo.remark != null && printDocumentChild.orderInfo.remark.Trim().Length > 0)
            {
                //备注
                String strRemark = pl.LineFeed("备注: " + printDocumentChild.orderInfo.remark, 1, 22, "\r\n");
                top += pl.AddNormalLine(0, top, strRemark);
            }
            return top;
        }

        /// <summary>
        /// Used when an order has no listed items. It prints beginTime and endTime after converting
        /// each through AppGlobal.GetDateTimeFromUnix with the given format.
        /// </summary>
        private static int RoomInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            top += pl.AddNormalLine(0, top, "住宿时间: " + AppGlobal.GetDateTimeFromUnix(printDocumentChild.orderInfo.beginTime.ToString(), "yyy-MM-dd HH:mm:ss"));
            top += pl.AddNormalLine(0, top, "退房时间: " + AppGlobal.GetDateTimeFromUnix(printDocumentChild.orderInfo.endTime.ToString(), "yyy-MM-dd HH:mm:ss"));
            return top;
        }

        /// <summary>
        /// Draws the table header and the single cp2 row with its children, using the same name,
        /// attribute, refund and remark rules as the three-column lists. cp2 must be non-null.
        /// </summary>
        private static int CpOneInfo(int top, JQPrintLayout pl, PrintDocumentChild printDocumentChild)
        {
            //菜单明细标题
            top += pl.AddSeperator(0, top);

            string cpName = "名称";
            string cpCont = "数量";
            string cpPrice = "单价";
            int topFlag = pl.AddNormalLine(0, top, cpName);
            pl.AddNormalLine(2, top, cpCont);
            pl.AddNormalLine(3, top, cpPrice);
            top += topFlag;

            cpName = printDocumentChild.print.cp2.name;
            cpCont = printDocumentChild.print.cp2.count.ToString();
            cpPrice = printDocumentChild.print.cp2.price.ToString();
            if (printDocumentChild.print.cp2.attrs != null)
            {
                //重组菜品名称及其属性名称
                String cpAttrs = "";
                for (int i = 0; i < printDocumentChild.print.cp2.attrs.Count; i++)
                {
                    cpAttrs = cpAttrs + printDocumentChild.print.cp2.attrs[i].text + ",";
                }
                if (cpAttrs.Length > 0)
                {
                    cpAttrs = cpAttrs.Remove(cpAttrs.Length - 1);
                }
                cpAttrs = "(" + cpAttrs + ")";
                if ((cpAttrs.Length + cpName.Length) > 15)
                {
                    // The break string here carries a trailing space, so wrapped attribute lines
                    // of the single item start one space in.
                    cpAttrs = pl.LineFeed(cpAttrs, 0, 18, "\r\n ");
                }
                cpName = cpName + cpAttrs;
            }

            if (printDocumentChild.print.cp2.count <= 0)
            {
                if (printDocumentChild.print.cp2.flag == -1)
                {
                    cpName += "(退)";
                    cpCont = "全退";
                    cpPrice = "";
                }
                else
                {
                    cpName += "(退)";
                    cpPrice = "";
                }
            }
            int linebreakNum = 12;//菜品名称超过这个长度开始换行
            if (cpName.IndexOf("\r\n") > linebreakNum && cpName.Length > linebreakNum ||
                cpName.IndexOf("\r\n") < 0 && cpName.Length > linebreakNum)
            {
                cpName = pl.LineFeed(cpName, 1, linebreakNum, "\r\n  ");
            }
            if (printDocumentChild.print.cp2.remark != null && printDocumentChild.print.cp2.remark != "")
            {
                String StrRemark = pl.LineFeed("(注)" + printDocumentChild.print.cp2.remark, 0, 18, "\r\n");
                cpName += StrRemark;
            }

            if (printDocumentChild.print.cp2.count <= 0)
            {
                topFlag = pl.AddDeleteLine(0, top, cpName);
                pl.AddDeleteLine(2, top, cpCont);
                pl.AddDeleteLine(3, top, cpPrice);

            }
            else
            {
                topFlag = pl.AddNormalLine(0, top, cpName);
                pl.AddNormalLine(2, top, cpCont);
                pl.AddNormalLine(3, top, cpPrice);
            }
            top += topFlag;

            if (printDocumentChild.print.cp2.subItems != null)
            {
                for (int i = 0; i < printDocumentChild.print.cp2.cpChild.Count; i++)
                {
                    cpName = "  ↳" + printDocumentChild.print.cp2.cpChild[i].name;
                    cpPrice = "";
                    cpCont = "";
                    cpCont = printDocumentChild.print.cp2.cpChild[i].count.ToString();
                    if (printDocumentChild.print.cp2.cpChild[i].price > 0)
                    {
                        cpPrice = printDocumentChild.print.cp2.cpChild[i].price.ToString();
                    }
                    // Children of a refunded single item keep their price cell. Only the name gets
                    // "(退)", and with flag -1 the count becomes "全退".
                    if (printDocumentChild.print.cp2.count <= 0)
                    {
                        if (printDocumentChild.print.cp2.flag == -1)
                        {
                            cpName += "(退)";
                            cpCont = "全退";
                        }
                        else
                        {
                            cpName += "(退)";
                        }
                    }


                    // The delete style for children again follows cp2.count, so all children match
                    // their parent's row style.
                    if (printDocumentChild.print.cp2.count <= 0)
                    {
                        topFlag = pl.AddDeleteLine(0, top, cpName);
                        pl.AddDeleteLine(2, top, cpCont);
                        pl.AddDeleteLine(3, top, cpPrice);
                    }
                    else
                    {
                        topFlag = pl.AddNormalLine(0, top, cpName);
                        pl.AddNormalLine(2, top, cpCont);
                        pl.AddNormalLine(3, top, cpPrice);
                    }
                    top += topFlag;
                }
            }
            return top;
        }

    }
}
