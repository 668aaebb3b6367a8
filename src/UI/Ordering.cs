/*
 * Runs an ordering window with a hand-drawn category list and product list, a cart panel of
 * selected products and a side spec panel, and sends either a new order or changes to an existing
 * one to a server. Menu data comes from local SQLite tables when all three exist, otherwise from a
 * network fetch that also refills those tables. Clicks, double-clicks, scans and search all pick
 * products out of productList by the same index that ProductListView rows use. Every change to the
 * cart list goes through loadSelected, which rebuilds the cart rows and the total. A plain submit
 * closes the window; a pay submission keeps it open, and the payment dialog's result decides
 * whether the cart is emptied or reloaded from the server's copy of the order.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DeviceDecode.CustomCtrl;
using DeviceDecode.DataBase;
using DeviceDecode.Model;
using DeviceDecode.Services;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Data.SQLite;
using System.Data.OleDb;
using Microsoft.VisualBasic;

using DeviceDecode.Properties;
using DeviceDecode.Utils;

namespace DeviceDecode.UI
{
    /// <summary>
    /// Passes itself as callback to each cart row (loadSelected) and to both spec panels
    /// (Ordering_Load), so RemoveItem, ChangesItem, both Clicked overloads and AttrSelected are the
    /// methods those controls can call back into.
    /// </summary>
    public class Ordering : Form, JQOrdingSelectedCallback, JQOrderingSpecCallback
    {
        /// <summary>
        /// Set by the caller before showing; together with orderNO it picks the title in
        /// Ordering_Load, and its deskNO is put on the request in submitOrder.
        /// </summary>
        public JQDeskInfo DeskInfo = null;
        /// <summary>
        /// Null means a new order. When set, Ordering_Load loads that order and submitOrder uses
        /// handle type 92; showDialog can also set it after a pay submission.
        /// </summary>
        public String orderNO = null;

        /// <summary>
        /// Rows in ProductListView are blank items created one per entry, so a row index is always
        /// an index into this list; drawing, clicks and scans rely on that. Replaced by Search,
        /// FindProductFromSQLite and Do_Get_Catalist_Complete.
        /// </summary>
        private List<JQProductSimple> productList;
        /// <summary>
        /// Same one-row-per-entry rule for CataListView. Each entry's ProductIndex is the row of
        /// its first product in productList, or -1 when it has none.
        /// </summary>
        private List<JQCatalogSimple> cataList;
        /// <summary>
        /// The cart. Entries are clones of menu or order objects; an entry with ODID &gt; 0 came
        /// from the existing order loaded by getOrderObj.
        /// </summary>
        private List<JQProductSimple> selected;

        /// <summary>
        /// Set from the network result and reset to null by the SQLite load.
        /// </summary>
        private List<JQProductRemarkItem> remarks;

        /// <summary>
        /// Unfiltered on-sale products from the network result; Search filters from this list and
        /// never changes it.
        /// </summary>
        private List<JQProductSimple> menuProductList;
        private List<JQCatalogSimple> menuCataList;

        /// <summary>
        /// Server copy of the existing order; submitOrder compares cart lines against
        /// order.attached and sends order.ID.
        /// </summary>
        private JQOrderObj order;

        /// <summary>
        /// The order that a pay submission created in this window while its payment is not done.
        /// </summary>
        private String createdOrderNO = null;

        /// <summary>
        /// 1 while a pay submission or its dialog is in progress, 0 otherwise. While non-zero,
        /// scans are ignored, the request gets noPrint, and Do_Ordering_Complete opens payment
        /// instead of closing.
        /// </summary>
        private int toPayment = 0;

        /// <summary>
        /// When 1, Ordering_Load shows only the payment button; otherwise only the submit button.
        /// </summary>
        public int directPay = 0;

        /// <summary>
        /// Started in Ordering_Load and stopped in Ordering_FormClosed; raises ScanerEvent with the
        /// scanned codes.
        /// </summary>
        private ScanerHook listener = new ScanerHook();

        /// <summary>
        /// Row drawn blue by CataListView_DrawItem, or -1 for none. Drawing reads this field
        /// instead of the ListView's selection state.
        /// </summary>
        int CataHighlightIndex = -1;
        /// <summary>
        /// Row drawn blue by ProductListView_DrawItem, or -1 for none.
        /// </summary>
        int ProductHighlightIndex = -1;
        /// <summary>
        /// Subscribes the scan handler here; the hook itself only starts in Ordering_Load.
        /// </summary>
        public Ordering()
        {
            InitializeComponent();
            listener.ScanerEvent += new ScanerHook.ScanerDelegate(Listener_ScanerEvent);
        }

        /// <summary>
        /// DialogResult is set before Close, so a caller using ShowDialog gets Yes back.
        /// </summary>
        private void close_Click(object sender, EventArgs e)
        {
           
            DialogResult = DialogResult.Yes;
            Close();
        }


        /// <summary>
        /// A barcode is matched by comparing numbers, not strings, so a scan of "00123" finds a
        /// product whose NO is "123". If the scan does not parse, value stays 0; a product whose NO
        /// is not a number is passed over.
        /// </summary>
        private void Listener_ScanerEvent(ScanerHook.ScanerCodes codes)
        {
            String result = codes.Result;
            // Scans are dropped while a pay submission or its payment dialog is under way.
            if (toPayment != 0)
            {
                return;
            }
            if (result == null)
            {
                return;
            }

            long value = 0;
            try
            {
                value = long.Parse(result);
            }catch(Exception e)
            {

            }

            // productIndex counts the products passed over, so on a match it is that product's row
            // in ProductListView. When nothing matches it ends at productList.Count and product
            // stays null.
            JQProductSimple product = null;
            int productIndex = 0;
            long no;

            foreach(JQProductSimple p in productList)
            {
                if(long.TryParse(p.NO, out no) && no == value){
                    product = p;
                    break;
                }

                productIndex++;

            }

            if (product != null)
            {


                // Selects and scrolls to the scanned product's category, clearing any earlier
                // selection first so only one category stays selected.
                for (int i = 0; i < cataList.Count; i++)
                {

                    Console.WriteLine("mmmm:::"+cataList[i].ID+"::"+product.cataID);

                    if (product.cataID == cataList[i].ID)
                    {

                        CataListView.SelectedItems.Clear();
                        CataListView.SelectedIndices.Clear();
                        
                        // Set before Selected: the selection change raises
                        // CataListView_SelectedIndexChanged, which sees no change of index and so
                        // does not jump the product list back to the category's first product.
                        CataHighlightIndex = i;

                        CataListView.Items[i].Selected = true;
                        CataListView.EnsureVisible(i);
                        CataListView.Invalidate();

                        

                      
                    }
                }



                ProductListView.SelectedItems.Clear();
                ProductListView.SelectedIndices.Clear();

                ProductListView.EnsureVisible(productIndex);
                // Selecting the row also runs ProductListView_SelectedIndexChanged, which can
                // fetch detail or open the Spec panel for this product.
                ProductListView.Items[productIndex].Selected = true;


                ProductHighlightIndex = productIndex;
                ProductListView.Refresh();

                // The clone is what gets counted and stored in the cart, so the productList entry
                // keeps its own count.
                product = product.Clone();

                product.count++;
                JQProductSimple selectedProduct = null;

                // Finds a cart line with the same product ID; lines loaded from an existing order
                // match as well.
                foreach (JQProductSimple p in selected)
                {

                    if (p.ID == product.ID)
                    {
                        selectedProduct = p;
                        break;
                    }
                }



                // A new plain product is added as its own line; a product with attrs or choose
                // goes to the spec path; a plain product already in the cart raises that line's
                // count. Scanning the same plain product twice gives one line: the first scan adds
                // the clone, the second raises its count.
                if (selectedProduct == null && product.attrs == null && product.choose != 1)
                {
                    selected.Add(product);
                }
                else if (product.attrs != null || product.choose != 0)
                {
                    // For choose products a scan only selects the rows and returns before
                    // loadSelected, so the cart is unchanged.
                    if (product.choose != 0)
                    {
                        return;
                    }
                    else
                    {
                        // Spec and SelectedSpec both sit at x 801 and are 200 wide, so a width of
                        // 800 leaves them outside the form and 1000 shows them.
                        Size size = Size;
                        size.Width = 1000;
                        Size = size;
                        SelectedSpec.Visible = false;
                        Spec.Visible = true;

                        // Both panels share one location, so only one of them is kept as a child
                        // of the form at a time.
                        Controls.Remove(SelectedSpec);
                        Controls.Remove(Spec);

                        this.Controls.Add(Spec);
                        // A further clone goes to Spec, so edits in the panel do not reach the
                        // clone made above.
                        Spec.SetProduct(product.Clone());
                    }

                    
                }
                else if (selectedProduct != null)
                {
                    selectedProduct.count++;
                }


                loadSelected();

            }
            
        }
        /// <summary>
        /// Starts the scanner, picks the submit or pay button, sets titles, hides the side panel,
        /// loads the menu and, for an existing order, loads its lines. selected is created before
        /// GetData and getOrderObj, which both fill the lists it is used with.
        /// </summary>
        private void Ordering_Load(object sender, EventArgs e)
        {

            this.listener.Start();

            if (directPay == 1)
            {
                ording.Visible = false;
                payment.Visible = true;
            }
            else
            {
                ording.Visible = true;
                payment.Visible = false;
            }
            
            SubWindow CataSubWindow = new SubWindow();
            CataSubWindow.AssignHandle(CataListView.Handle);

            SubWindow ProductSubWindow = new SubWindow();
            ProductSubWindow.AssignHandle(ProductListView.Handle);

            SubWindow selectContainerSubWindow = new SubWindow();
            selectContainerSubWindow.AssignHandle(SelectContainer.Handle);

            // With neither DeskInfo nor orderNO set only the title changes. With DeskInfo alone
            // the desk name is shown. With orderNO the desk label stays empty here and getOrderObj
            // fills it from order.deskNO.
            if (DeskInfo == null && orderNO == null)
            {
                Title.Text = "下单";
            }
            else if (orderNO == null)
            {
                Title.Text = "点餐";
                LeftTitle.Text = "桌号：" + DeskInfo.deskName;
            }
            else
            {
                Title.Text = "加减菜";
                LeftTitle.Text = "桌号：";
            }

            selected = new List<JQProductSimple>();

            Size s = Size;
            s.Width = 800;
            Size = s;
            SelectedSpec.Visible = true;
            // SelectedSpec is used for a line already in the cart (Clicked(JQOrdingSelected)) and
            // Spec for a product about to be added (Clicked(int) reads Spec.Product).
            SelectedSpec.canSelect = false;

            Spec.canSelect = true;

            SelectedSpec.callback = this;
            Spec.callback = this;
            // Only SelectedSpec is added back, so the form starts with just that panel as a child.
            Controls.Remove(SelectedSpec);
            Controls.Remove(Spec);

            this.Controls.Add(SelectedSpec);

            GetData(null);

            if (orderNO != null)
            {
                getOrderObj();
            }
        }

        /// <summary>
        /// Sends request 86 with orderNO and, on success, fills the people count, remark and desk
        /// label, then rebuilds the cart from order.attached. An empty reply is ignored; an error
        /// code or an unreadable order shows the server message; an exception shows its message.
        /// selected is not cleared here, so callers start from an empty cart.
        /// </summary>
        private void getOrderObj()
        {

            try
            {

                JObject attachJson = new JObject();
                attachJson.Add("orderNO", orderNO);

                string resultStr = JQRequest.SendToString(86, attachJson.ToString());


                if (resultStr != string.Empty)
                {

                    JQResponse response = JQResponse.NewFromJSON(resultStr);
                    if (response != null)
                    {
                        if (response.errorCode == 0)
                        {


                            JQOrderObj order = JQOrderObj.NewFromJSON(response.data);

                            if (order != null)
                            {

                                // Kept so submitOrder can compute differences against the counts
                                // as they were loaded.
                                this.order = order;

                                Number.Text = (order.totalNum) + "";
                                Remark.Text = order.remark == null ? "" : order.remark;

                                if (order.deskNO != null)
                                {
                                    LeftTitle.Text = "桌号：" + order.deskNO;
                                }

                                if (order.attached != null)
                                {

                                    // Main lines go in on a first full pass so the second pass
                                    // finds a main for every sub line whatever its place in
                                    // attached. With attached = [sub ODID 7, main ODID 7], the sub
                                    // still ends up under the main.
                                    order.attached.ForEach (i=>{
                                        if (i.isSub == 0)
                                        {
                                            // Clones are put in the cart because submitOrder later
                                            // compares cart lines with these same order.attached
                                            // objects.
                                            selected.Add(i.Clone());
                                        }
                                    });

                                    order.attached.ForEach(i =>
                                    {
                                        if (i.isSub != 0)
                                        {
                                            // Each sub line is attached to every cart main with
                                            // the same ODID.
                                            selected.ForEach(main =>
                                            {
                                                if (main.ODID == i.ODID)
                                                {

                                                    main.addSub(i);
                                                }
                                            });
                                        }
                                    });

                                    loadSelected();

                                }

                            }
                            else
                            {
                                MessageBox.Show(response.message);
                            }
                        }
                        else
                        {
                            MessageBox.Show(response.message);
                        }
                    }
                }
            }catch(Exception e)
            {
                MessageBox.Show("cc"+e.Message);
            }

        }

        /// <summary>
        /// Draws the item index and state as text at the subitem's corner.
        /// </summary>
        private void CataListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {

            Font font = new Font("微软雅黑", 13);
            SolidBrush blackBrush = new SolidBrush(Color.Black);


            e.Graphics.DrawString("ccccc"+e.ItemIndex+":"+e.ItemState, font, blackBrush, e.Bounds.Location);
            font.Dispose();
            blackBrush.Dispose();
        }

        /// <summary>
        /// Fills the row blue with white text when it is CataHighlightIndex, white with black text
        /// otherwise, then draws the category name vertically centered. The font and both brushes
        /// are made and disposed on each call.
        /// </summary>
        private void CataListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            Font font = new Font("微软雅黑", 13);

            SolidBrush fillBrush = null ;

            SolidBrush textBrush = null;

            if (CataHighlightIndex == e.ItemIndex)
            {

                 fillBrush = new SolidBrush(Color.Blue);

                 Console.WriteLine("cata::" + e.ItemIndex);
                 textBrush = new SolidBrush(Color.White);


            }
            else
            {

                fillBrush = new SolidBrush(Color.White);

                textBrush = new SolidBrush(Color.Black);


            }


            {
                e.Graphics.FillRectangle(fillBrush, e.Bounds);

            }
            
            // A null name is drawn as an empty string.
            String text = cataList[e.ItemIndex].name == null ? "" : cataList[e.ItemIndex].name;


            SizeF textSize = e.Graphics.MeasureString(text, font);


            // Centers the text vertically: a 40-pixel row with 24-pixel text gives a margin of (40
            // − 24) / 2 = 8.
            float margin = (e.Bounds.Height - textSize.Height) / 2;


            e.Graphics.DrawString(text, font, textBrush, e.Bounds.Location.X, e.Bounds.Location.Y+margin);
            font.Dispose();
            fillBrush.Dispose();
            textBrush.Dispose();
        }

        /// <summary>
        /// Draws the product name in a 200-pixel box at the row's left and the price with a
        /// currency sign 200 pixels further right, using the same highlight colors as the category
        /// list.
        /// </summary>
        private void ProductListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            Font font = new Font("微软雅黑", 13);

            SolidBrush fillBrush = null;

            SolidBrush textBrush = null;

            if (e.ItemIndex == ProductHighlightIndex)
            {

                fillBrush = new SolidBrush(Color.Blue);

                Console.WriteLine("product::" + e.ItemIndex);

                textBrush = new SolidBrush(Color.White);

            }
            else
            {

                fillBrush = new SolidBrush(Color.White);

                textBrush = new SolidBrush(Color.Black);


            }


            {

                e.Graphics.FillRectangle(fillBrush, e.Bounds);

            }


            String text = productList[e.ItemIndex].name == null ? "" : productList[e.ItemIndex].name;

            SizeF textSize = e.Graphics.MeasureString(text, font);
            // Fixing the width at 200 keeps a long name inside its box, where DrawString cuts it
            // off instead of running it into the price column.
            textSize.Width = 200;

            float margin = (e.Bounds.Height - textSize.Height) / 2;

            RectangleF rect = new RectangleF();
            rect.Location = new PointF(e.Bounds.Location.X, e.Bounds.Location.Y + margin);
            rect.Size = textSize;



            e.Graphics.DrawString(text, font, textBrush,rect);




            // The same rectangle, moved 200 pixels right, holds the price.
            rect.Location = new PointF(e.Bounds.Location.X+200, e.Bounds.Location.Y + margin);
            
            e.Graphics.DrawString("￥"+productList[e.ItemIndex].price, font, textBrush, rect);
            font.Dispose();
            fillBrush.Dispose();
            textBrush.Dispose();

        }

        private void ProductListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {

        }




        /// <summary>
        /// Moves the category highlight to the clicked product's category and records the product
        /// row as highlighted. CataHighlightIndex is set before Selected so the category change
        /// handler leaves the product selection alone.
        /// </summary>
        private void ProductListView_Click(object sender, EventArgs e)
        {
           


            ListView.SelectedIndexCollection index = ProductListView.SelectedIndices;

            if (index.Count > 0)
            {

                JQProductSimple product = productList[ProductListView.SelectedIndices[0]];

                for (int i = 0; i < cataList.Count; i++)
                {
                    if (product.cataID == cataList[i].ID)
                    {
                        CataHighlightIndex = i;
                        CataListView.Items[i].Selected = true;
                        CataListView.EnsureVisible(i);
                        CataListView.Refresh();
                        
                            break;
                       
                    }
                }


                ProductHighlightIndex = index[0];


            }
            
           
        }


        /// <summary>
        /// Uses the same add rule as the scan handler, except that a choose product sends request 3
        /// for its detail, and Do_ProductDetail_Complete then opens it in the Spec panel.
        /// </summary>
        private void ProductListView_DoubleClick(object sender, EventArgs e)
        {
  
            if (ProductListView.SelectedIndices.Count > 0)
            {

                JQProductSimple product = productList[ProductListView.SelectedIndices[0]].Clone();
                product.count++;
                JQProductSimple selectedProduct = null;

                foreach (JQProductSimple p in selected)
                {

                    if (p.ID == product.ID)
                    {
                        selectedProduct = p;
                        break;
                    }
                }



                if (selectedProduct == null && product.attrs == null && product.choose != 1)
                {
                    selected.Add(product);
                }
                else if (product.attrs != null || product.choose != 0)
                {
                    if (product.choose != 0)
                    {

                       

                        // Returns before loadSelected because the cart does not change until the
                        // detail arrives and the panel confirms.
                        JObject attachJson = new JObject();
                        attachJson.Add("ID", product.ID);
                        (new JQOrdingHandle(3, attachJson.ToString())).StartWork(Do_ProductDetail_Complete); 
                        
                        
                        return;

                    }

                    Size size = Size;
                    size.Width = 1000;
                    Size = size;
                    SelectedSpec.Visible = false;
                    Spec.Visible = true;

                    Controls.Remove(SelectedSpec);
                    Controls.Remove(Spec);

                    this.Controls.Add(Spec);
                    Spec.SetProduct(product.Clone());
                }
                else if (selectedProduct != null)
                {
                    selectedProduct.count++;
                }


                loadSelected();

            }
        }

        /// <summary>
        /// Rebuilds one JQOrdingSelected row per cart line, stacked 38 pixels apart (the third line
        /// sits at y = 76), then recomputes the total. Each row gets this form as callback.
        /// </summary>
        private void loadSelected()
        {

            SelectContainer.Controls.Clear();

            for (int i = 0; i < selected.Count; i++)
            {
                JQProductSimple item = selected[i];

                JQOrdingSelected p = new JQOrdingSelected();
                p.callback = this;
                SelectContainer.Controls.Add(p);

                p.Item = item;
                p.Location = new Point(0, i * 38);
            }



            calculateMoney();


        }

        /// <summary>
        /// Sums (price + each attr price) × (count − gift) over the cart. A line at price 20 with
        /// one attr at 3, count 3 and gift 1 adds (20 + 3) × 2 = 46. Sub items add nothing here.
        /// </summary>
        private void calculateMoney()
        {
            double money = 0;

            for (int i = 0; i < selected.Count; i++)
            {
                JQProductSimple item = selected[i];
                money += item.price * (item.count - item.gift);


                if (item.attrs != null)
                {
                    item.attrs.ForEach(attr =>
                    {
                        money += attr.price * (item.count - item.gift);
                    });
                }


            }

            // The double is turned into text with default formatting, with no fixed decimals.
            Money.Text = "总价：￥" + money;

        }




        /// <summary>
        /// Completion callback of the network menu load. It drops products whose sellStatus is not
        /// 1, takes the catalogs, products and remarks from the handle, and makes one blank row per
        /// entry for the owner-drawn lists to fill by index.
        /// </summary>
        public void Do_Get_Catalist_Complete(Object sender, RunWorkerCompletedEventArgs e)
        {
            JQCataListHandle handle = sender as JQCataListHandle;
            handle.Close();


            for (int i = 0; i < handle.ProductList.Count; i++)
            {

                if (handle.ProductList[i].sellStatus != 1)
                {
                    handle.ProductList.RemoveAt(i);
                    // Stepping back after RemoveAt makes the element that slid into position i get
                    // checked. With statuses [1, 0, 0, 1], both 0 entries are removed and [1, 1]
                    // remains.
                    i--;
                }
            }

            menuCataList = handle.CataList;
            menuProductList = handle.ProductList;


            cataList = handle.CataList;
            productList = handle.ProductList;

            remarks = handle.Remarks;

            // Rows are rebuilt from scratch because DrawItem indexes cataList and productList by
            // row, so the row counts must equal the list lengths.
            CataListView.Clear();

            ProductListView.Clear();
            for (int i = 0; i < cataList.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                CataListView.Items.Add(item);
            }

            for (int i = 0; i < productList.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                ProductListView.Items.Add(item);
            }
        
            


        }

        /// <summary>
        /// Builds and sends the order request. New lines with count &gt; 0 are sent as products
        /// after their fixedItem sub items are dropped. Lines from the existing order are turned
        /// into differences against order.attached and sent in the return list only when something
        /// changed. restaurantOrderAddList is sent but never filled here. Nothing is sent when the
        /// cart is empty.
        /// </summary>
        private void submitOrder()
        {
            List<JQProductSimple> submitProductList = new List<JQProductSimple>();

            List<JQProductSimple> restaurantOrderReturnList = null;
            List<JQProductSimple> restaurantOrderAddList = null;


            if (orderNO != null)
            {
                restaurantOrderReturnList = new List<JQProductSimple>();

                restaurantOrderAddList = new List<JQProductSimple>();
            }

            for (int i = 0; i < selected.Count; i++)
            {
                JQProductSimple selectedProduct = selected[i];

                // Lines with ODID > 0 come from getOrderObj, which only runs with orderNO set, so
                // for them order and restaurantOrderReturnList exist.
                if (selectedProduct.ODID > 0)
                {

                    for (int j = 0; j < order.attached.Count; j++)
                    {
                        JQProductSimple orderProduct = order.attached[j];

                        // isSub != 1 limits the comparison to the main line with that ODID, not
                        // the sub lines that share it.
                        if (orderProduct.ODID == selectedProduct.ODID && orderProduct.isSub != 1)
                        {

                            // The cart line itself now holds the difference. Ordered 3 and now 5
                            // gives +2; now 1 gives −2; unchanged gives 0.
                            selectedProduct.count = selectedProduct.count - orderProduct.count;

                            selectedProduct.gift = selectedProduct.gift - orderProduct.gift;

                            // A changed remark alone is enough to send the line, even when count
                            // and gift differences are both 0.
                            if (0 != selectedProduct.count || 0 != selectedProduct.gift || orderProduct.remark != selectedProduct.remark)
                            {
                                restaurantOrderReturnList.Add(selectedProduct);
                            }
                        }
                    }

                }
                else
                {

                    if (selectedProduct.subItems != null)
                    {

                        // Walking backwards keeps RemoveAt from skipping the element after each
                        // removed one. The fixedItem sub items are removed from the cart line
                        // itself.
                        for (int ii = selectedProduct.subItems.Count - 1; ii >= 0; ii--)
                        {
                            if (selectedProduct.subItems[ii].fixedItem)
                            {
                                selectedProduct.subItems.RemoveAt(ii);
                            }
                        }
                    }


                    // New lines brought down to zero are not sent.
                    if (selectedProduct.count > 0)
                    {
                        submitProductList.Add(selectedProduct);
                    }

                }
            }



            // The check is on the cart, not on submitProductList, so a cart holding only unchanged
            // old lines still sends a request.
            if (selected.Count > 0)
            {
                int number = 0;

                string remark = null;
                try
                {
                    // A non-numeric or empty people count is sent as 0.
                    number = int.Parse(Number.Text);
                }
                catch (Exception e)
                {
                    number = 0;
                }
                
                
                // An empty remark is sent as null.
                if (Remark.Text != null && Remark.Text.Length > 0)
                {
                    remark = Remark.Text;
                }

                int orderID = 0;


                if (order != null)
                {
                    orderID = order.ID;
                }


                JQRequestOrdering requestOrdering = JQRequestOrdering.NewInstance(orderID, submitProductList, restaurantOrderAddList, restaurantOrderReturnList, remark, number);

                if (toPayment != 0)
                {
                    requestOrdering.noPrint = 1;
                }


                if (JQSettingInfo.userInfo.noneMain)
                {
                    requestOrdering.userID = JQSettingInfo.userInfo.userID;
                }
                if (DeskInfo != null)
                {
                    requestOrdering.deskNO = DeskInfo.deskNO;
                }

                // Handle type 80 for a new order, 92 when orderNO is set.
                int handleType = 80;
                if (orderNO != null)
                {
                    handleType = 92;
                }
                (new JQOrdingHandle(handleType, requestOrdering.ToString())).StartWork(Do_Ordering_Complete);
            }
        }

        /// <summary>
        /// Closes right after starting the request without waiting for the reply;
        /// Do_Ordering_Complete then sees toPayment 0 and refreshes the main form's desk list.
        /// </summary>
        private void ording_Click(object sender, EventArgs e)
        {

            toPayment = 0;

            submitOrder();

            Close();

        }






        /// <summary>
        /// Completion callback of request 3. It builds the product from the reply, sets its count
        /// to 1 and opens it in the Spec panel; Clicked(int) later adds a clone of it. A non-zero
        /// error code or a missing response shows a message and leaves the form as it is.
        /// </summary>
        public void Do_ProductDetail_Complete(Object sender, RunWorkerCompletedEventArgs e)
        {
            JQOrdingHandle handle = sender as JQOrdingHandle;

            JQProductSimple product = null;
            handle.Close();
            if (handle.response != null)
            {
                 if (handle.response.errorCode != 0)
                {
                    MessageBox.Show("服务器错误：" + handle.response.message);
                    return;
                }

                product = JQProductSimple.NewFromJSON(handle.response.data); 

               
                    product.count = 1;
            

                        Size size = Size;
                        size.Width = 1000;
                        Size = size;
                        SelectedSpec.Visible = false;
                        Spec.Visible = true;

                        Controls.Remove(SelectedSpec);
                        Controls.Remove(Spec);

                        this.Controls.Add(Spec);
                        Spec.SetProduct(product);
                        Console.WriteLine("aaaa");

            }else{
                MessageBox.Show("服务器错误");
            }
        }




        /// <summary>
        /// If the payment dialog returns OK the cart is emptied, and an order that this window
        /// created is left, so the next submit starts a new one. Otherwise the cart is loaded again
        /// from the submitted order, so a later submit sends only changes to it. toPayment returns
        /// to 0 whatever the result.
        /// </summary>
        private void showDialog(JQOrderInfo orderinfo)
        {

            // The payment dialog is shown modally with the order's amounts and pay types from the
            // server reply.
            PayForm payForm = new PayForm(orderinfo.orderNO, orderinfo.primeMoney, orderinfo.vipMoney, orderinfo.paidMoney, orderinfo.discountMoney, false,orderinfo.canDiscountMoney,orderinfo.canVipDiscountMoney,orderinfo.payTypes,1);
            if (payForm.ShowDialog() == DialogResult.OK)
            {


                selected.Clear();
                loadSelected();
                // When the window was opened for an existing order, createdOrderNO never matches
                // it, so orderNO and order stay set after payment.
                if (orderNO == createdOrderNO)
                {
                    orderNO = null;
                    order = null;
                }
            }
            else
            {
                // createdOrderNO is recorded only when the window had no order, so an order opened
                // from outside is never cleared by the check above.
                if (orderNO == null)
                {
                    createdOrderNO = orderinfo.orderNO;
                }
                orderNO = orderinfo.orderNO;
                // The cart is emptied first because getOrderObj appends to it without clearing.
                selected.Clear();
                getOrderObj();
            }

            payForm.Dispose();

            toPayment = 0;
        }

        /// <summary>
        /// Completion callback of the order request. On success a plain submit closes the window
        /// and refreshes the main form's desk list, while a pay submission opens the payment
        /// dialog. On any failure toPayment goes back to 0 so scanning and further submits work
        /// again.
        /// </summary>
        public void Do_Ordering_Complete(Object sender, RunWorkerCompletedEventArgs e)
        {
            JQOrdingHandle handle = sender as JQOrdingHandle;
            handle.Close();
            if (handle.response != null)
            {
                if (handle.response.errorCode != 0)
                {
                    toPayment = 0;
                    MessageBox.Show("服务器错误：" + handle.response.message);
                    return;
                }

                if (toPayment == 0)
                {
                    Close();

                    MainForm.getInstance().RefreshDeskList();
                }
                else
                {
                    JQOrderInfo orderinfo = JQOrderInfo.NewFromJSON(handle.response.data);

                    PayDialogDelegate payDelegate = new PayDialogDelegate(showDialog);

                    // BeginInvoke queues showDialog on the form's thread, so this handler returns
                    // before the modal dialog starts.
                    this.BeginInvoke(payDelegate, new object[] { orderinfo });

                }

            }
            else
            {
                toPayment = 0;
                MessageBox.Show("服务器错误");
                return;
            }
        }


        /// <summary>
        /// Signature matches showDialog so it can be passed to BeginInvoke.
        /// </summary>
        private delegate void PayDialogDelegate(JQOrderInfo orderinfo);
      


        /// <summary>
        /// Only lines with ODID 0 can leave the cart; a line from the existing order stays, though
        /// the rows are rebuilt either way.
        /// </summary>
        public void RemoveItem(JQProductSimple item)
        {


            if (item.ODID == 0)
            {
                selected.Remove(item);
            }

            loadSelected();

        }

        /// <summary>
        /// Recomputes the total only, without rebuilding the cart rows.
        /// </summary>
        public void ChangesItem(JQProductSimple item)
        {
            calculateMoney();
        }

        /// <summary>
        /// Widens the form and shows SelectedSpec for the clicked cart line. It is handed obj.Item
        /// itself, while the add paths hand Spec a clone.
        /// </summary>
        public void Clicked(JQOrdingSelected obj)
        {

            Size size = Size;
            size.Width = 1000;
            SelectedSpec.Visible = true;
            Spec.Visible = false;
            Size = size;

            Controls.Remove(SelectedSpec);
            Controls.Remove(Spec);

            this.Controls.Add(SelectedSpec);

            SelectedSpec.SetProduct(obj.Item);
        }



        /// <summary>
        /// Narrows the form back to 800, which hides the side panel. Index 1 adds a clone of
        /// Spec.Product as a new line of count 1, even when a line with the same ID is already in
        /// the cart; other values just close the panel.
        /// </summary>
        public void Clicked(int index)
        {

            Size size = Size;
            size.Width = 800;
            Size = size;

            if (index == 1)
            {
                JQProductSimple product = Spec.Product.Clone(true);
                product.count = 1;
                selected.Add(product);

            }


            loadSelected();



        }

        /// <summary>
        /// Reacts only when a different category is picked, which lets code that sets
        /// CataHighlightIndex first select a category without running this. The product list then
        /// jumps to the category's first product, unless ProductIndex is -1 because the current
        /// list has none of its products.
        /// </summary>
        private void CataListView_SelectedIndexChanged(object sender, EventArgs e)
        {
           
            ListView.SelectedIndexCollection index = CataListView.SelectedIndices;
            if (index.Count > 0)
            {
                if (CataHighlightIndex != index[0])
                {

                    CataHighlightIndex = index[0];

                    Console.WriteLine("2222222::" + index[0]);
                    JQCatalogSimple catalog = cataList[CataListView.SelectedIndices[0]];

                    if (catalog.ProductIndex >= 0)
                    {
                        ProductListView.SelectedIndices.Clear();

                        ProductListView.SelectedItems.Clear();
                        // Selecting that product also runs ProductListView_SelectedIndexChanged,
                        // so picking a category whose first product has attrs opens the Spec
                        // panel.
                        ProductListView.Items[catalog.ProductIndex].Selected = true;
                        ProductListView.EnsureVisible(catalog.ProductIndex);


                        ProductHighlightIndex = catalog.ProductIndex;
                        ProductListView.Refresh();

                    }



                    Console.WriteLine("333333::" + index[0] + "  " + catalog.ProductIndex);


                    CataHighlightIndex = index[0];
                    CataListView.Refresh();

                }
            }else{
                Console.WriteLine("4444444:");
            }
        }

        /// <summary>
        /// Keeps the category in step with the selected product and reacts to its kind: a choose
        /// product fetches its detail, a product with attrs opens Spec, and any other product
        /// closes the side panel. Selection alone never adds to the cart. If no category matches
        /// the product's cataID, none of this happens.
        /// </summary>
        private void ProductListView_SelectedIndexChanged(object sender, EventArgs e)
        {


            ListView.SelectedIndexCollection index = ProductListView.SelectedIndices;

            if (index.Count > 0)
            {
                   
                 JQProductSimple product = productList[ProductListView.SelectedIndices[0]];

                 ProductHighlightIndex = index[0];
                

                 for (int i = 0; i < cataList.Count; i++)
                {
                    Console.WriteLine("mmmm:::" + cataList[i].ID + "::" + product.cataID);

                    if (product.cataID == cataList[i].ID)
                    {

                        CataListView.SelectedItems.Clear();
                        CataListView.SelectedIndices.Clear();

                        // Set before Selected so the category handler sees no change and does not
                        // move the product selection back to the category's first product.
                        CataHighlightIndex = i;

                        CataListView.Items[i].Selected = true;
                        CataListView.EnsureVisible(i);

                        CataListView.Invalidate();



                        if (product.choose != 0)
                        {
                            JObject attachJson = new JObject();
                            attachJson.Add("ID", product.ID);
                            (new JQOrdingHandle(3, attachJson.ToString())).StartWork(Do_ProductDetail_Complete); 
                        
                        }
                        else if (product.attrs != null)
                        {

                            Size size = Size;
                            size.Width = 1000;
                            Size = size;
                            SelectedSpec.Visible = false;
                            Spec.Visible = true;

                            Controls.Remove(SelectedSpec);
                            Controls.Remove(Spec);

                            this.Controls.Add(Spec);
                            Spec.SetProduct(product.Clone());


                        }
                        else
                        {

                            Size size = Size;
                            size.Width = 800;
                            Size = size;
                        }


                        break;
                    }
                }

            }
            
        }

        private void ProductListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = ProductListView.HitTest(e.X, e.Y);
        }

        private void CataListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewHitTestInfo info = CataListView.HitTest(e.X, e.Y);
        }

        /// <summary>
        /// Reloads the menu from the network, which also replaces the local tables.
        /// </summary>
        private void button10_Click(object sender, EventArgs e)
        {
            FindProductFromNet(null);
        }

        public void AttrSelected(int ID, bool selected)
        {
        }

        /// <summary>
        /// Opens the Snap dialog modally and passes this form and the desk to it, then disposes the
        /// dialog once it closes.
        /// </summary>
        private void Snap_Click(object sender, EventArgs e)
        {
            Snap win = new Snap();

            win.DeskInfo = DeskInfo;
            win.Ordering = this;
            win.type = 0;

            win.ShowDialog();

            win.Dispose();


        }

        /// <summary>
        /// Adds the item as given, only when no cart line has the same ID; a duplicate is ignored
        /// rather than counted up.
        /// </summary>
        public void AddSnapCp(JQProductSimple item)
        {

            bool noExist = true;
            foreach (JQProductSimple selectedP in selected)
            {
                if (selectedP.ID == item.ID)
                {
                    noExist = false;
                    break;
                }
            }

            if (noExist)
            {
                selected.Add(item);

                loadSelected();
               
            }
        }

        /// <summary>
        /// Filters menuProductList by a case-insensitive substring of name or spell, then rebuilds both
        /// views. Each category's ProductIndex becomes the index of its first match. For example,
        /// if the matches' cataIDs are [5, 5, 7], category 5 maps to 0, category 7 maps to 2, and
        /// every other category maps to -1.
        /// </summary>
        private void Search(String search)
        {

            List<JQProductSimple> newProductList = null;
           
               
            // A null or all-whitespace search restores the full menu list.
            if (search == null || search.Trim().Length <= 0)
            {

                newProductList = menuProductList;
                
            }
            else
            {
                
                // Both the search and the compared fields are uppercased, which makes the match
                // case-insensitive.
                search = search.Trim().ToUpper();

                newProductList = new List<JQProductSimple>();

                for (int i = 0; i < menuProductList.Count; i++)
                {
                    JQProductSimple p = menuProductList[i];

                    // && binds tighter than ||, so name and spell are each null-checked before
                    // their own Contains.
                    if (p.name != null && p.name.ToUpper().Contains(search) || p.spell != null && p.spell.ToUpper().Contains(search))
                    {
                        newProductList.Add(p);
                    }
                }

            }

            Dictionary<int, int> cataMap = new Dictionary<int, int>();

            // Both highlights are reset because row indices change with the new list.
            CataHighlightIndex = -1;
            ProductHighlightIndex = -1;

            productList = newProductList;

            CataListView.Clear();
            ProductListView.Clear();


            for (int i = 0; i < productList.Count; i++)
            {

                JQProductSimple product = productList[i];

                // Only the first product of each cataID is recorded, which gives the first-match
                // index described above.
                if (!cataMap.ContainsKey(product.cataID))
                {
                    cataMap.Add(product.cataID, i);
                }

                ListViewItem item = new ListViewItem();
                ProductListView.Items.Add(item);
            }

            for (int i = 0; i < cataList.Count; i++)
            {


                JQCatalogSimple cata = cataList[i];
                if (cataMap.ContainsKey(cata.ID))
                {
                    cata.ProductIndex = cataMap[cata.ID];
                }
                else
                {
                    cata.ProductIndex = -1;
                }

                ListViewItem item = new ListViewItem();
                CataListView.Items.Add(item);
            }
        } 

        /// <summary>
        /// Each change to the search text queries SQLite again with the current text.
        /// </summary>
        private void SearchEdit_TextChanged(object sender, EventArgs e)
        {
            FindProductFromSQLite(SearchEdit.Text);
        }


        /// <summary>
        /// Uses the local tables only when all three of them exist; otherwise the menu comes from
        /// the network.
        /// </summary>
        public void GetData(String search)
        {

            if (ProductManage.Exist() && MenuManage.Exist() && ProductAttrManage.Exist())
            {
                FindProductFromSQLite(search);
            }
            else
            {
                
                FindProductFromNet(search);

               
            }
        }


        /// <summary>
        /// Starts the menu load with Do_Get_Catalist_Complete as callback, then replaces each local
        /// table whose section is present in the result: items, products (only when productCount is
        /// non-zero) and productAttrs. Times are printed in milliseconds because a tick is 100 ns:
        /// 25,000,000 ticks prints 2500.
        /// </summary>
        public void FindProductFromNet(String search)
        {
            long start = DateTime.UtcNow.Ticks;

            JQCataListHandle cataListHandle = new JQCataListHandle(null, null);
            cataListHandle.StartWork(Do_Get_Catalist_Complete);

            long endtime = DateTime.UtcNow.Ticks;

            Console.WriteLine("获取时间:" + ((endtime - start) / 10000));

            long startSQLitetime = DateTime.UtcNow.Ticks;

            JObject productsInfo = cataListHandle.result.dataObj;

            if (productsInfo != null)
            {
                if (productsInfo["items"] != null)
                {


                    MenuManage menuManage = new MenuManage();

                    // Each table is emptied before the insert, so it ends up holding exactly the
                    // received list.
                    menuManage.DeleteAll();

                    menuManage.InsertList((JArray)productsInfo["items"]);

                }

                // With productCount 0 the products table keeps its earlier rows.
                if (productsInfo["productCount"] != null && int.Parse(productsInfo["productCount"].ToString()) != 0 && productsInfo["products"] != null)
                {

                    ProductManage productManage = new ProductManage();

                    productManage.DeleteAll();

                    productManage.InsertList((JArray)productsInfo["products"]);

                }

                if (productsInfo["productAttrs"] != null)
                {

                    ProductAttrManage attrManage = new ProductAttrManage();
                    attrManage.DeleteAll();

                    attrManage.InsertList((JArray)productsInfo["productAttrs"]);

                }
            }
       

            long endSQLitetime = DateTime.UtcNow.Ticks;

            Console.WriteLine("存入时间:" + ((endSQLitetime - startSQLitetime) / 10000));

            
        }

        /// <summary>
        /// Loads catalogs, then products filtered by the search, then each kept product's
        /// attributes, keeping only products whose sellStatus is 1. Each catalog whose ProductIndex
        /// is still -1 takes the row of its first kept product. Kept products with cataIDs [4, 9,
        /// 4] give catalog 4 the index 0 and catalog 9 the index 1.
        /// </summary>
        public void FindProductFromSQLite(String search)
        {
            long start = DateTime.UtcNow.Ticks;
            MenuManage menuManage = new MenuManage();

            ProductManage productManage = new ProductManage();

            ProductAttrManage attrManage = new ProductAttrManage();

            List<JQCatalogSimple> catas = new List<JQCatalogSimple>();

            List<JQProductSimple> products = new List<JQProductSimple>();



            List<Hashtable> cataRows = menuManage.SelectListToMap(null,true);

            foreach (Hashtable h in cataRows)
            {
                catas.Add(MenuManage.HashtableToJQCatalogSimple(h));
                
            }

            String where = String.Empty;

            // A search that starts with a letter matches spell in lowercase; any other search
            // matches name. Single quotes are doubled for the SQL literal, so ab'c becomes ab''c.
            if (search != null && !"".Equals(search.Trim()))
            {
                string escapedSearch = search.Replace("'", "''");

                Regex letterRegex = new Regex(@"^[a-zA-Z]");
                if (letterRegex.IsMatch(search))
                {
                    where = string.Format("where spell like '%{0}%'", escapedSearch.ToLower());
                }
                else
                {

                    where = string.Format("where name like '%{0}%'", escapedSearch);
                }
            }
            List<Hashtable> productRows = productManage.SelectListToMap(where,true);


            // Counts kept products only, so the value equals each product's row in
            // ProductListView.
            int productIndex = 0;

            foreach (Hashtable h in productRows)
            {
                JQProductSimple p = ProductManage.HashtableToJQProductSimple(h);

                if (p.sellStatus == 1)
                {


                    // One attribute query is run per kept product.
                    List<Hashtable> attrList = attrManage.SelectListToMap(String.Format("where productID = {0}", p.ID), true);

                    foreach (Hashtable ah in attrList)
                    {
                        p.AddAttrItem(ProductAttrManage.HashtableToJQProductAttrItem(ah));
                    }

                    products.Add(p);



                    foreach (JQCatalogSimple c in catas)
                    {
                        if (c.ProductIndex == -1 && c.ID == p.cataID)
                        {
                            c.ProductIndex = productIndex;
                            break;
                        }
                    }

                    productIndex++;

                }
            }

            this.cataList = catas;
            this.productList = products;
            // menuCataList and menuProductList are left as they were.
            this.remarks = null;

            CataListView.Clear();
            ProductListView.Clear();
            
            for (int i = 0; i < catas.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                CataListView.Items.Add(item);
            }

            for (int i = 0; i < products.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                ProductListView.Items.Add(item);
            }

            long endtime = DateTime.UtcNow.Ticks;

            Console.WriteLine("查询时间:" + ((endtime - start) / 10000));
        }

        private void Spec_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Taking focus on hover lets the mouse wheel scroll whichever list is under the pointer;
        /// the next two handlers do the same for the product list and the cart panel.
        /// </summary>
        private void CataListView_MouseEnter(object sender, EventArgs e)
        {
            CataListView.Select();
        }

        private void ProductListView_MouseEnter(object sender, EventArgs e)
        {
            ProductListView.Select();
        }

        private void SelectContainer_MouseEnter(object sender, EventArgs e)
        {
            SelectContainer.Select();
        }

        /// <summary>
        /// Stops the scanner hook once the window has closed.
        /// </summary>
        private void Ordering_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.listener.Stop();
        }

        /// <summary>
        /// toPayment is set before submitOrder so the request carries noPrint and the reply opens
        /// the payment dialog; the window stays open.
        /// </summary>
        private void payment_Click(object sender, EventArgs e)
        {
            toPayment = 1;

            submitOrder();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 1000 × 600 form whose side panels start at x 801, so Ordering_Load can hide
        /// them by setting the width to 800.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Ordering));
            this.CataListView = new System.Windows.Forms.ListView();
            this.CataHolder = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.close = new System.Windows.Forms.Button();
            this.Title = new System.Windows.Forms.Label();
            this.LeftTitle = new System.Windows.Forms.Label();
            this.ProductListView = new System.Windows.Forms.ListView();
            this.ProductHolder = new System.Windows.Forms.ImageList(this.components);
            this.SelectContainer = new System.Windows.Forms.Panel();
            this.Snap = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.ording = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Number = new System.Windows.Forms.TextBox();
            this.Remark = new System.Windows.Forms.TextBox();
            this.Money = new System.Windows.Forms.Label();
            this.button10 = new System.Windows.Forms.Button();
            this.SearchEdit = new System.Windows.Forms.TextBox();
            this.payment = new System.Windows.Forms.Button();
            this.Spec = new DeviceDecode.CustomCtrl.JQOrderingSpec();
            this.SelectedSpec = new DeviceDecode.CustomCtrl.JQOrderingSpec();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // CataListView
            // 
            this.CataListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CataListView.LargeImageList = this.CataHolder;
            this.CataListView.Location = new System.Drawing.Point(9, 36);
            this.CataListView.Name = "CataListView";
            this.CataListView.OwnerDraw = true;
            this.CataListView.Size = new System.Drawing.Size(188, 537);
            this.CataListView.SmallImageList = this.CataHolder;
            this.CataListView.TabIndex = 35;
            this.CataListView.UseCompatibleStateImageBehavior = false;
            this.CataListView.View = System.Windows.Forms.View.Tile;
            this.CataListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.CataListView_DrawItem);
            this.CataListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.CataListView_DrawSubItem);
            this.CataListView.SelectedIndexChanged += new System.EventHandler(this.CataListView_SelectedIndexChanged);
            this.CataListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CataListView_MouseClick);
            this.CataListView.MouseEnter += new System.EventHandler(this.CataListView_MouseEnter);
            // 
            // CataHolder
            // 
            this.CataHolder.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.CataHolder.ImageSize = new System.Drawing.Size(60, 40);
            this.CataHolder.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.panel1.Controls.Add(this.close);
            this.panel1.Controls.Add(this.Title);
            this.panel1.Controls.Add(this.LeftTitle);
            this.panel1.Location = new System.Drawing.Point(1, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(796, 30);
            this.panel1.TabIndex = 37;
            // 
            // close
            // 
            this.close.BackColor = System.Drawing.Color.Transparent;
            this.close.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("close.BackgroundImage")));
            this.close.FlatAppearance.BorderSize = 0;
            this.close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.close.Location = new System.Drawing.Point(764, 0);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(30, 30);
            this.close.TabIndex = 34;
            this.close.TabStop = false;
            this.close.UseVisualStyleBackColor = false;
            this.close.Click += new System.EventHandler(this.close_Click);
            // 
            // Title
            // 
            this.Title.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Title.ForeColor = System.Drawing.Color.White;
            this.Title.Location = new System.Drawing.Point(286, 2);
            this.Title.Name = "Title";
            this.Title.Size = new System.Drawing.Size(212, 26);
            this.Title.TabIndex = 1;
            this.Title.Text = "点餐";
            this.Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // LeftTitle
            // 
            this.LeftTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.LeftTitle.ForeColor = System.Drawing.Color.White;
            this.LeftTitle.Location = new System.Drawing.Point(4, 1);
            this.LeftTitle.Name = "LeftTitle";
            this.LeftTitle.Size = new System.Drawing.Size(196, 26);
            this.LeftTitle.TabIndex = 0;
            this.LeftTitle.Text = "桌台";
            this.LeftTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ProductListView
            // 
            this.ProductListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ProductListView.LargeImageList = this.ProductHolder;
            this.ProductListView.Location = new System.Drawing.Point(203, 72);
            this.ProductListView.Name = "ProductListView";
            this.ProductListView.OwnerDraw = true;
            this.ProductListView.Size = new System.Drawing.Size(312, 497);
            this.ProductListView.SmallImageList = this.ProductHolder;
            this.ProductListView.TabIndex = 38;
            this.ProductListView.UseCompatibleStateImageBehavior = false;
            this.ProductListView.View = System.Windows.Forms.View.Tile;
            this.ProductListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.ProductListView_DrawItem);
            this.ProductListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.ProductListView_DrawSubItem);
            this.ProductListView.SelectedIndexChanged += new System.EventHandler(this.ProductListView_SelectedIndexChanged);
            this.ProductListView.DoubleClick += new System.EventHandler(this.ProductListView_DoubleClick);
            this.ProductListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ProductListView_MouseClick);
            this.ProductListView.MouseEnter += new System.EventHandler(this.ProductListView_MouseEnter);
            // 
            // ProductHolder
            // 
            this.ProductHolder.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.ProductHolder.ImageSize = new System.Drawing.Size(250, 30);
            this.ProductHolder.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // SelectContainer
            // 
            this.SelectContainer.AutoScroll = true;
            this.SelectContainer.BackColor = System.Drawing.Color.White;
            this.SelectContainer.Location = new System.Drawing.Point(521, 72);
            this.SelectContainer.Name = "SelectContainer";
            this.SelectContainer.Size = new System.Drawing.Size(267, 360);
            this.SelectContainer.TabIndex = 39;
            this.SelectContainer.MouseEnter += new System.EventHandler(this.SelectContainer_MouseEnter);
            // 
            // Snap
            // 
            this.Snap.BackColor = System.Drawing.Color.Transparent;
            this.Snap.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Snap.BackgroundImage")));
            this.Snap.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Snap.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.Snap.FlatAppearance.BorderSize = 0;
            this.Snap.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.Snap.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.Snap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Snap.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Snap.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Snap.Location = new System.Drawing.Point(709, 38);
            this.Snap.Name = "Snap";
            this.Snap.Size = new System.Drawing.Size(70, 30);
            this.Snap.TabIndex = 58;
            this.Snap.Text = "临时菜";
            this.Snap.UseVisualStyleBackColor = false;
            this.Snap.Click += new System.EventHandler(this.Snap_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(522, 46);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 40;
            this.label1.Text = "已选菜品";
            // 
            // ording
            // 
            this.ording.BackColor = System.Drawing.Color.Transparent;
            this.ording.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ording.BackgroundImage")));
            this.ording.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ording.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.ording.FlatAppearance.BorderSize = 0;
            this.ording.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ording.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ording.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ording.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ording.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.ording.Location = new System.Drawing.Point(699, 531);
            this.ording.Name = "ording";
            this.ording.Size = new System.Drawing.Size(70, 30);
            this.ording.TabIndex = 47;
            this.ording.Text = "提交";
            this.ording.UseVisualStyleBackColor = false;
            this.ording.Click += new System.EventHandler(this.ording_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(522, 442);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 21);
            this.label2.TabIndex = 49;
            this.label2.Text = "人数：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(522, 482);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 21);
            this.label3.TabIndex = 50;
            this.label3.Text = "备注：";
            // 
            // Number
            // 
            this.Number.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Number.Location = new System.Drawing.Point(586, 439);
            this.Number.Name = "Number";
            this.Number.Size = new System.Drawing.Size(83, 29);
            this.Number.TabIndex = 51;
            // 
            // Remark
            // 
            this.Remark.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Remark.Location = new System.Drawing.Point(587, 476);
            this.Remark.Multiline = true;
            this.Remark.Name = "Remark";
            this.Remark.Size = new System.Drawing.Size(201, 49);
            this.Remark.TabIndex = 52;
            // 
            // Money
            // 
            this.Money.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Money.ForeColor = System.Drawing.Color.White;
            this.Money.Location = new System.Drawing.Point(526, 550);
            this.Money.Name = "Money";
            this.Money.Size = new System.Drawing.Size(143, 25);
            this.Money.TabIndex = 53;
            this.Money.Text = "总价￥0";
            this.Money.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // button10
            // 
            this.button10.BackColor = System.Drawing.Color.Transparent;
            this.button10.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button10.BackgroundImage")));
            this.button10.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.button10.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.button10.FlatAppearance.BorderSize = 0;
            this.button10.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.button10.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.button10.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button10.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button10.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.button10.Location = new System.Drawing.Point(422, 37);
            this.button10.Name = "button10";
            this.button10.Size = new System.Drawing.Size(27, 27);
            this.button10.TabIndex = 54;
            this.button10.UseVisualStyleBackColor = false;
            this.button10.Click += new System.EventHandler(this.button10_Click);
            // 
            // SearchEdit
            // 
            this.SearchEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SearchEdit.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SearchEdit.Location = new System.Drawing.Point(231, 38);
            this.SearchEdit.Multiline = true;
            this.SearchEdit.Name = "SearchEdit";
            this.SearchEdit.Size = new System.Drawing.Size(166, 25);
            this.SearchEdit.TabIndex = 55;
            this.SearchEdit.TextChanged += new System.EventHandler(this.SearchEdit_TextChanged);
            // 
            // payment
            // 
            this.payment.BackColor = System.Drawing.Color.Transparent;
            this.payment.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("payment.BackgroundImage")));
            this.payment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.payment.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.payment.FlatAppearance.BorderSize = 0;
            this.payment.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.payment.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.payment.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.payment.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.payment.ForeColor = System.Drawing.SystemColors.ButtonHighlight;
            this.payment.Location = new System.Drawing.Point(700, 568);
            this.payment.Name = "payment";
            this.payment.Size = new System.Drawing.Size(70, 30);
            this.payment.TabIndex = 59;
            this.payment.Text = "支付";
            this.payment.UseVisualStyleBackColor = false;
            this.payment.Click += new System.EventHandler(this.payment_Click);
            // 
            // Spec
            // 
            this.Spec.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Spec.canSelect = false;
            this.Spec.Location = new System.Drawing.Point(801, 0);
            this.Spec.Name = "Spec";
            this.Spec.Product = null;
            this.Spec.Size = new System.Drawing.Size(200, 600);
            this.Spec.TabIndex = 57;
            this.Spec.Load += new System.EventHandler(this.Spec_Load);
            // 
            // SelectedSpec
            // 
            this.SelectedSpec.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.SelectedSpec.canSelect = false;
            this.SelectedSpec.Location = new System.Drawing.Point(801, 0);
            this.SelectedSpec.Name = "SelectedSpec";
            this.SelectedSpec.Product = null;
            this.SelectedSpec.Size = new System.Drawing.Size(200, 600);
            this.SelectedSpec.TabIndex = 56;
            // 
            // Ordering
            // 
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(77)))), ((int)(((byte)(93)))));
            this.ClientSize = new System.Drawing.Size(1000, 600);
            this.ControlBox = false;
            this.Controls.Add(this.payment);
            this.Controls.Add(this.Snap);
            this.Controls.Add(this.button10);
            this.Controls.Add(this.SearchEdit);
            this.Controls.Add(this.Money);
            this.Controls.Add(this.Remark);
            this.Controls.Add(this.Number);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ording);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.SelectContainer);
            this.Controls.Add(this.ProductListView);
            this.Controls.Add(this.CataListView);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Spec);
            this.Controls.Add(this.SelectedSpec);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(30, 30);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Ordering";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Ordering";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Ordering_FormClosed);
            this.Load += new System.EventHandler(this.Ordering_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListView CataListView;
        private System.Windows.Forms.ImageList CataHolder;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Title;
        private System.Windows.Forms.Label LeftTitle;
        private System.Windows.Forms.ListView ProductListView;
        private System.Windows.Forms.ImageList ProductHolder;
        private System.Windows.Forms.Panel SelectContainer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button ording;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox Number;
        private System.Windows.Forms.TextBox Remark;
        private System.Windows.Forms.Label Money;
        private System.Windows.Forms.Button button10;
        public System.Windows.Forms.TextBox SearchEdit;
        private System.Windows.Forms.Button close;
        /// <summary>
        /// Side panel for a line already in the cart.
        /// </summary>
        private DeviceDecode.CustomCtrl.JQOrderingSpec SelectedSpec;
        /// <summary>
        /// Side panel for choosing a product's options before it is added.
        /// </summary>
        private DeviceDecode.CustomCtrl.JQOrderingSpec Spec;
        private System.Windows.Forms.Button Snap;
        private System.Windows.Forms.Timer timerCheck;
        private System.Windows.Forms.Button payment;

    }
}
