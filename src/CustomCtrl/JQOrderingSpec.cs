/*
 * A WinForms control that edits one order line's options, rebuilding its scrolling panel from a
 * JQProductSimple and binding generated radio buttons, check boxes and text boxes to that
 * product's properties. SetProduct must be called before use: it stores the product, keeps a clone
 * for the hide button, and builds the controls. The quantity buttons change the product and
 * rebuild. Confirm validates gift against count and option limits before reporting through
 * JQOrderingSpecCallback. Radio button clicks are reported immediately through AttrSelected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DeviceDecode.Model;

namespace DeviceDecode.CustomCtrl
{
    /// <summary>
    /// Receives this control's results; every call site checks for a null callback, so with none
    /// set the events are dropped.
    /// </summary>
    public interface JQOrderingSpecCallback
    {
        /// <summary>
        /// Receives 0 from the hide button, and from confirm when canSelect is false; receives 1
        /// from confirm when canSelect is true.
        /// </summary>
        void Clicked(int ID);
        /// <summary>
        /// ID comes from the clicked radio button's Tag, and selected is its Checked state after
        /// the click.
        /// </summary>
        void AttrSelected(int ID, bool selected);
    }

    //控件属性总和
    public partial class JQOrderingSpec : UserControl
    {
        /// <summary>
        /// Filled by SetProduct. hide_Click copies back only count, remark and gift from it, so
        /// checked attributes and option counts changed through bindings stay changed.
        /// </summary>
        JQProductSimple backupProduct;//初始的菜品选项信息

        public JQOrderingSpecCallback callback;
        /// <summary>
        /// Assigning this directly neither rebuilds the controls nor refreshes backupProduct;
        /// SetProduct does both.
        /// </summary>
        public JQProductSimple Product { get; set; }
        /// <summary>
        /// Read only while resetControls builds controls, so a change shows after the next rebuild;
        /// it also picks the value Submit_Click passes to Clicked.
        /// </summary>
        public bool canSelect { get; set; }     //可否操作

        //备注
        string remark;

        /// <summary>
        /// Static, so one font instance is shared by the name label of every instance.
        /// </summary>
        static readonly Font nameFont = new Font("微软雅黑", 10);

        public JQOrderingSpec()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves focus to the scrolling panel so it receives the wheel input.
        /// </summary>
        private void container_MouseWheel(object sender, MouseEventArgs e)
        {
            container.Focus();
        }

        /// <summary>
        /// Rebuilds the panel from Product, which must not be null. pt holds the top-left of the
        /// next group, and each group is placed 10 px below the previous one. The designer's
        /// remark, count and gift boxes outside the panel are kept and rebound.
        /// </summary>
        void resetControls()
        {
            // This also removes the designer's placeholder group boxes from the panel. The removed
            // controls are disposed.
            container.Controls.Cast<Control>().ToList().ForEach(c => c.Dispose());
            container.Controls.Clear();
            //区分：规格(type=1)和口味(type=2)
            var accessoryAttrs = new List<JQProductAttrItem>();//配菜做菜属性
            // With no attrs, no spec or taste groups are built.
            if (Product.attrs != null)
            {
                // Works on a copy so the grouping loop can remove entries without touching
                // Product.attrs.
                Product.attrs.ForEach(i => accessoryAttrs.Add(i));
            }
            //显示位置
            Point pt = new Point();
            pt.X = 0;
            pt.Y = 10;
            var lbl = new Label();
            lbl.Name = "名称";
            lbl.Text = Product.name;
            lbl.Left = pt.X;
            lbl.Top = pt.Y;
            lbl.Font = nameFont;
            lbl.ForeColor = Color.Black;
            lbl.Width = 200;
            container.Controls.Add(lbl);
            // The name label sits at y=10, so the first group starts at y=40.
            pt.Y += 30;

            // Each pass takes the type of the first remaining attribute, builds one group holding
            // every attribute of that type, then removes them all. Types [1,2,1] give a type-1
            // group with two radio buttons followed by a type-2 group with one.
            while (accessoryAttrs.Count > 0)
            {
                var attr = accessoryAttrs[0];
                var gb = new GroupBox();
                gb.MouseEnter += container_MouseEnter;
                // Types other than 1 and 2 still get a group, with an empty title.
                if (attr.type == 1)
                {   //规格
                    gb.Text = "规格";
                }
                else if (attr.type == 2)
                {   //口味
                    gb.Text = "口味";
                }
                // The group starts 180x30 and grows 30 per radio button, so three attributes give
                // height 120 with buttons at top 15, 45 and 75.
                var gbsize = gb.Size;
                gbsize.Width = 180;
                gbsize.Height = 30;

                var attTp = attr.type;
                var top = 15;
                for (var indexAccessoryAttr = 0; indexAccessoryAttr < accessoryAttrs.Count; indexAccessoryAttr++)
                {   //此属性类型下若有多个配菜
                    if (attTp == accessoryAttrs[indexAccessoryAttr].type)
                    {   //相同规格
                        var rbt = new RadioButton();
                        var ppc = "";
                        // The price prefix appears only for positive prices, e.g. price 5 gives
                        // "(￥5)" before the name and text.
                        if (accessoryAttrs[indexAccessoryAttr].price > 0)
                        {
                            ppc = string.Format("(￥{0})", accessoryAttrs[indexAccessoryAttr].price);
                        }
                        rbt.Text = ppc + accessoryAttrs[indexAccessoryAttr].name + accessoryAttrs[indexAccessoryAttr].text;
                        rbt.Location = new System.Drawing.Point(5, top);
                        gb.Controls.Add(rbt);
                        top += 30;

                        Size sz1 = new Size();
                        sz1.Width = 140;
                        sz1.Height = 30;
                        rbt.Size = sz1;

                        gbsize.Height += 30;

                        // OnPropertyChanged writes ISChecked back as soon as the button changes.
                        // Radio buttons in one GroupBox exclude each other, so the UI leaves at
                        // most one attribute per type checked.
                        rbt.DataBindings.Add("Checked", accessoryAttrs[indexAccessoryAttr], "ISChecked", false,
                            DataSourceUpdateMode.OnPropertyChanged);

                        rbt.Enabled = canSelect;
                        // Attr_Click unboxes this Tag as int.
                        rbt.Tag = accessoryAttrs[indexAccessoryAttr].ID;
                        rbt.Click += Attr_Click;

                    }
                }
                container.Controls.Add(gb);
                gb.Location = pt;
                gb.Size = gbsize;
                //清除选中的(相同类型的)配菜属性
                for (var eleIndex = accessoryAttrs.Count - 1; eleIndex >= 0; eleIndex--)
                {
                    // Removal runs backwards so RemoveAt does not shift indices the loop has yet
                    // to visit.
                    if (attTp == accessoryAttrs[eleIndex].type)
                    {
                        accessoryAttrs.RemoveAt(eleIndex);
                    }
                }
                pt.Y += (gbsize.Height + 10);
            }


            // One group per option item, titled with its item count and max, e.g. 3 items with max
            // 1 give "name(3选1)". A null items list gives an empty group of height 30.
            if (Product.optionItems != null)
            {//配菜：配菜有的选项信息
                Product.optionItems.ForEach(i =>
                {
                    Size sz1 = new Size();
                    sz1.Width = 180;
                    sz1.Height = 30;
                    var gb = new GroupBox();
                    //配菜：显示配菜选项是几选一
                    gb.Text = i.name + "(" + (i.items == null ? 0 : i.items.Count) + "选" + i.max + ")";
                    gb.Location = pt;
                    var top = 30;
                    gb.MouseEnter += container_MouseEnter;
                    (i.items ?? new List<JQProductSimple>()).ForEach(v =>
                    {
                        //* 加价信息
                        var ppc = "";
                        if (v.price > 0)
                        {
                            ppc = string.Format("(￥{0})", v.price);
                        }
                        //* cb名称信息
                        var cb = new CheckBox();
                        // Check boxes allow any number of items to be checked; the max limit is
                        // enforced only in Submit_Click.
                        cb.Text = ppc + v.name;
                        cb.Location = new System.Drawing.Point(5, top);
                        gb.Controls.Add(cb);

                        // Quantity box placed beside the check box at x=148 and bound to the
                        // item's count with the default update mode, which writes back when the
                        // box validates.
                        TextBox itemCount = new TextBox();
                        itemCount.Name = "presentText";
                        itemCount.Size = new Size(25, 18);
                        itemCount.Left = 148;
                        itemCount.Top = top+5;
                        itemCount.AutoSize = false;
                        itemCount.Multiline = false;
                        itemCount.DataBindings.Add("Text", v, "count");
                        gb.Controls.Add(itemCount);

                        top += 30;

                        Size sz2 = new Size();
                        sz2.Width = 140;
                        sz2.Height = 30;
                        cb.Size = sz2;

                        // The group height grows 30 per item, matching the 30 px step in top.
                        sz1.Height += 30;

                        cb.DataBindings.Add("Checked", v, "ISChecked", false,
                            DataSourceUpdateMode.OnPropertyChanged);

                        cb.Enabled = canSelect;
                        cb.Tag = v.ID;
                    }
                   );
                    gb.Size = sz1;
                    container.Controls.Add(gb);
                    pt.Y += (sz1.Height + 10);
                }
                  );
            }

            // One untitled group of labels reading "name：N份" for the sub items; labels start at
            // top 20.
            if (Product.subItems != null)
            {//赠送：做法信息
                Size sz1;
                var top = 0;
                var gb = new GroupBox();
                gb.Location = pt;
                sz1 = new Size();
                sz1.Width = 180;
                sz1.Height = 30;
                gb.Text = "";
                top += 20;
                gb.MouseEnter += container_MouseEnter;//加载做法信息
                Product.subItems.ForEach(i =>
                {
                    var lbl3 = new Label();
                    lbl3.Text = i.name + string.Format("：{0}份", i.count);
                    lbl3.Location = new System.Drawing.Point(5, top);
                    gb.Controls.Add(lbl3);

                    Size sz2 = new Size();
                    sz2.Width = 140;
                    sz2.Height = 30;
                    lbl3.Size = sz2;

                    sz1.Height += 30;
                    top += 30;

                    //// 能否点选
                    lbl3.Enabled = canSelect;
                });
                gb.Size = sz1;
                container.Controls.Add(gb);
                pt.Y += (sz1.Height + 10);
            }

            // Each binding is cleared first because these designer text boxes survive every
            // rebuild, and binding the same property twice throws.
            remarkText.DataBindings.Clear();
            remarkText.DataBindings.Add("Text", Product, "remark");//菜品特殊作法备注

            countText.DataBindings.Clear();//显示 菜品名称的数量
            countText.DataBindings.Add("Text", Product, "Count");

            presentText.DataBindings.Clear();//显示 菜品名称的赠送数量
            presentText.DataBindings.Add("Text", Product, "gift");

            // Selecting the panel gives it focus so the mouse wheel scrolls it.
            container.Select();
        }

        
        //切换菜品选项信息
        public void SetProduct(JQProductSimple product)
        {
            Product = product;
            // The clone is taken before rebuilding, so it records the product as it was passed in.
            backupProduct = product.Clone();//backup初始的菜品信息
            resetControls();
        }

        private void Attr_Click(object sender, EventArgs e)
        {
            // Only radio buttons are wired to this handler; the ID comes from the Tag set in
            // resetControls.
            var rb = sender as RadioButton;
            if (rb != null)
            {
                int id = (int)rb.Tag;
                if (callback != null)
                    callback.AttrSelected(id, rb.Checked);
            }
        }

        private void JQOrderingSpec_Click(object sender, EventArgs e)
        {
        }

        //隐藏按钮 复原为初始菜品信息
        private void hide_Click(object sender, EventArgs e)
        {
            // Restores only these three fields before reporting; the control itself is not rebuilt
            // here.
            Product.count = backupProduct.count;
            Product.remark = backupProduct.remark;
            Product.gift = backupProduct.gift;
            if (callback != null)
                callback.Clicked(0);
        }

        private void present_Click(object sender, EventArgs e)  //全送按钮事件
        {
            // Rebuilding refreshes every bound control with the new gift value.
            Product.gift = Product.count;
            resetControls();
        }

        private void count_Click(object sender, EventArgs e)   //全退按钮事件
        {
            // Zeroes both, so the gift-versus-count check in Submit_Click still passes.
            Product.count = 0;
            Product.gift = 0;
            resetControls();
        }

        //确认按钮操作
        private void Submit_Click(object sender, EventArgs e)
        {
            // Without a callback, confirm does nothing, not even validation.
            if (callback != null)
            {
                if (Product.gift > Product.count)
                {
                    MessageBox.Show("赠送菜品数量大于要做的菜量");
                    return;
                }

                bool ok = true;
                if (Product.optionItems != null)
                {//配菜
                    Product.optionItems.ForEach(i =>
                    {//配菜：配菜有的选项信息
                        if (i.items != null)
                        {
                            double total = 0;
                            i.items.ForEach(v =>
                            {//配菜：配菜有的选项中的item信息
                                // Normalises each option item in place: a checked item with a
                                // count of 0 or less becomes 1, and an unchecked one becomes 0.
                                // These writes stay on the product even when validation fails.
                                if (v.ISChecked)
                                {//配菜：配菜的item信息---若配菜点击数量为1
                                    if (v.count <= 0)
                                    {
                                        v.count = 1;
                                    }
                                }
                                else
                                {//配菜：配菜的item信息---若配菜点击数量为0
                                    v.count = 0;
                                }
                                total += v.count;
                            });
                            // A total equal to max passes. With max 2 and checked items of counts
                            // 0 and 3, the first becomes 1 and the total of 4 fails.
                            if (total > i.max)
                            {//配菜：选中的配菜数量大于限制数量错误
                                ok = false;
                            }
                        }
                    }
                       );
                }
                if (!ok)
                {
                    MessageBox.Show("配菜多于应选配菜数量");
                    return;
                }
                if (Product.gift > Product.count)
                {
                    MessageBox.Show("赠送菜品数量大于要做的菜量");
                    return;
                }
                // Reports 1 only when the control is editable; otherwise confirm reports 0, as
                // hide does.
                if (canSelect)
                    callback.Clicked(1);
                else
                    callback.Clicked(0);
            }
        }

        //控制特殊作法的换行
        private void RemarkText_TextChanged(object sender, EventArgs e)
        {
            var obj = sender as TextBox;
            // Whitespace-only text clears remark to null; any other text is kept untrimmed.
            if (!("".Equals(obj.Text.Trim())))
            {
                remark = obj.Text;
            }
            else
            {
                remark = null;
            }
        }

        /// <summary>
        /// Key filter for numeric text boxes. Setting Handled discards the key. It allows digits,
        /// backspace (8), '.' and '-'. A '-' is accepted only as the first character of empty text.
        /// A '.' is rejected on empty text, after a lone "-", and when a '.' is already present.
        /// </summary>
        private void Custome_KeyPress(object sender, KeyPressEventArgs e)
        {
            //过滤
            if ((e.KeyChar < '0' || e.KeyChar > '9') && (e.KeyChar != 8) && (e.KeyChar != '.')
            && (e.KeyChar != '-'))
            {
                e.Handled = true;
            }
            //只能离'-'输入一个
            if (e.KeyChar == '-' && (sender as TextBox).Text != "")
            {
                e.Handled = true;
            }
            if ((sender as TextBox).Text == "-" && e.KeyChar == '.')
            {
                e.Handled = true;
            }
            //'-'只能出现在0位
            if (e.KeyChar == '-')
            {
                if ((sender as TextBox).SelectionStart != 0 || (sender as TextBox).Text.IndexOf("-") >= 0)
                {
                    e.Handled = true;
                }
            }
            //小数点不能出现在开始
            if (e.KeyChar == '.' && (sender as TextBox).Text == "")
            {
                e.Handled = true;
            }
            //只能出现一次
            if (e.KeyChar == '.' && (sender as TextBox).Text.IndexOf('.') != -1)
            {
                e.Handled = true;
            }
            // Together with the next block, this keeps typing to one digit after the decimal
            // point. With "12." the caret right after the dot accepts one digit, while "12.5"
            // rejects further digits there or at the end. Backspace is exempt, and digits can
            // still be typed before the dot.
            if ((e.KeyChar != 8) && ((sender as TextBox).SelectionStart > ((sender as TextBox).Text.LastIndexOf('.') + 1)) && ((sender as TextBox).Text.IndexOf(".") >= 0))
            {
                e.Handled = true;
            }
            if ((e.KeyChar != 8) && ((sender as TextBox).SelectionStart >= ((sender as TextBox).Text.LastIndexOf('.'))) && ((sender as TextBox).Text.IndexOf(".") >= 0))
            {
                if ((sender as TextBox).SelectionStart == ((sender as TextBox).Text.LastIndexOf('.') +1))
                {
                    if ((sender as TextBox).Text.Length.ToString() == ((sender as TextBox).Text.IndexOf(".") +2).ToString())
                    {
                        e.Handled = true;
                    }
                }
                if ((sender as TextBox).SelectionStart == ((sender as TextBox).Text.LastIndexOf('.') +2))
                {
                    if (((sender as TextBox).Text.Length - 3).ToString() == (sender as TextBox).Text.IndexOf(".").ToString())
                    {
                        e.Handled = true;
                    }
                }
            }

        }

        private void container_Scroll(object sender, ScrollEventArgs e)
        {

        }

        /// <summary>
        /// Wired to the panel and to every generated group, so hovering anywhere in the list
        /// selects the panel for wheel scrolling.
        /// </summary>
        private void container_MouseEnter(object sender, EventArgs e)
        {
            container.Select();
        }
    }
}
