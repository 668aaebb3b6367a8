/*
 * One row of the selected-dishes list. It shows a product's name, with its attribute names, and
 * the product's count. The + and − buttons change the count directly on the JQProductSimple. Each
 * change goes to JQOrdingSelectedCallback: ChangesItem after a change, RemoveItem when the count
 * reaches zero, and Clicked when the row or its name is clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DeviceDecode.Model;

namespace DeviceDecode.CustomCtrl
{
    public interface JQOrdingSelectedCallback
    {
        void RemoveItem(JQProductSimple item);
        void ChangesItem(JQProductSimple item);
        void Clicked(JQOrdingSelected obj);
    }
    //显示 菜品名称 数量 
    public partial class JQOrdingSelected : UserControl
    {
        /// <summary>
        /// 菜品名称 
        /// </summary>
        private JQProductSimple item;

        public JQOrdingSelected()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting Item refreshes both labels; later changes made to the product elsewhere are not
        /// shown until Item is set again.
        /// </summary>
        public JQProductSimple Item
        {
            get
            {
                return item;
            }
            set
            {
                SetProduct(value);
            }
        }

        /// <summary>
        /// Attribute names are joined with commas and the trailing comma is dropped, so attrs "A"
        /// and "B" give "name(A,B)". A single attribute with an empty name leaves "", and the bare
        /// name is kept.
        /// </summary>
        private void SetProduct(JQProductSimple item)
        {
            this.item = item;
            ProductName.Text = item.name;           //菜品名称
            Count.Text = item.count + "";           //菜名数量
            if (item.attrs != null && item.attrs.Count > 0)
            {
                string attrNames = "";
                this.item.attrs.ForEach(i =>
                {
                    attrNames += i.name + ",";
                });
                attrNames = attrNames.Remove(attrNames.Length - 1);
                if (attrNames.Length > 0)
                {
                    ProductName.Text = item.name + "(" + attrNames + ")";        //菜品加属性(微微辣)
                }

            }
        }

        /// <summary>
        /// Optional; each handler checks for null before calling it.
        /// </summary>
        public JQOrdingSelectedCallback callback { get; set; }

        /// <summary>
        /// At 0 the count is clamped and RemoveItem is called instead of
        /// ChangesItem, leaving the Count label unchanged.
        /// </summary>
        private void Minus_Click(object sender, EventArgs e)
        {      
            // Decrements before the clamp, so a count of 1 becomes 0 and the row asks to be
            // removed.
            item.count--;       //菜名数量减1
            if (item.count <= 0)
            {
                item.count = 0;
                if (callback != null)
                    callback.RemoveItem(item);      //是否删除此菜品
                return;
            }
            Count.Text = item.count + "";           ////菜名数量跳转
            if (callback != null)
                callback.ChangesItem(item);     //计算总价
        }

        private void Add_Click(object sender, EventArgs e)
        {
            // There is no upper bound; every click adds one and reports the change.
            item.count++;                   //菜名数量加1
            Count.Text = item.count + "";   //菜名数量跳转

            if (callback != null)
                callback.ChangesItem(item); //计算总价
        }

        public void JQOrdingSelected_Click(object sender, EventArgs e)
        {
            if (callback != null)
                callback.Clicked(this); //点击出现菜品 规格
        }
    }
}
