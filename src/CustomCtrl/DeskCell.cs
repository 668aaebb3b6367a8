/*
 * Shows one desk as a clickable tile whose text and colour follow the JQDeskInfo assigned to
 * CurrentInfo. It also builds the fixed-layout order rows for a desk's order list. A tile sends
 * every click, on itself or on either label, to its callback's showDeskDetail, so the owner
 * decides what opening a desk does. A tile without a callback ignores clicks.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DeviceDecode.Model;

namespace DeviceDecode.CustomCtrl
{
    /// <summary>
    /// 桌台: 显示桌名和状态(空闲、用餐、已结账及金额), 点击交给 callback
    /// </summary>
    public partial class DeskCell : UserControl
    {
        private JQDeskInfo currentInfo;
        private Label nameLabel = new Label();
        private Label stateLabel = new Label();

        public DeskCellCallback callback { get; set; }

        public DeskCell()
        {
            InitializeComponent();
            nameLabel.SetBounds(0, 8, 65, 30);
            stateLabel.SetBounds(0, 40, 65, 36);
            nameLabel.TextAlign = ContentAlignment.MiddleCenter;
            stateLabel.TextAlign = ContentAlignment.MiddleCenter;
            nameLabel.Font = new Font("微软雅黑", 11F);
            Controls.Add(nameLabel);
            Controls.Add(stateLabel);
            Click += DeskCell_Click;
            // The two labels cover most of the tile, so without these handlers a click on the text
            // would never reach DeskCell_Click.
            nameLabel.Click += DeskCell_Click;
            stateLabel.Click += DeskCell_Click;
        }

        public JQDeskInfo CurrentInfo
        {
            get
            {
                return currentInfo;
            }
            set
            {
                // The value must not be null, since its fields are read right away. An empty
                // orderNO means a free desk (grey), whatever payStatus says. Otherwise payStatus 1
                // shows paid (green) and any other value shows dining (orange), both with
                // saleMoney; an order at 128.5 reads "用餐" over "￥128.5".
                currentInfo = value;
                nameLabel.Text = value.deskName;
                if (string.IsNullOrEmpty(value.orderNO))
                {
                    stateLabel.Text = "空闲";
                    BackColor = Color.LightGray;
                }
                else if (value.payStatus == 1)
                {
                    stateLabel.Text = "已结账\n￥" + value.saleMoney;
                    BackColor = Color.LightGreen;
                }
                else
                {
                    stateLabel.Text = "用餐\n￥" + value.saleMoney;
                    BackColor = Color.Orange;
                }
            }
        }

        private void DeskCell_Click(object sender, EventArgs e)
        {
            if (callback != null)
                callback.showDeskDetail(this);
        }
    }

    /// <summary>
    /// 桌台订单列表(DeskList)中的一行: 单号、金额、人数; 控件和每个标签的 Tag 都是该订单
    /// </summary>
    public class deskListView : Panel
    {
        public Label label1 = new Label();
        public Label label2 = new Label();
        public Label label3 = new Label();

        public deskListView(JQDeskInfo info)
        {
            Size = new Size(860, 40);
            BorderStyle = BorderStyle.FixedSingle;
            label1.SetBounds(10, 8, 400, 24);
            label2.SetBounds(420, 8, 200, 24);
            label3.SetBounds(630, 8, 200, 24);
            label1.Text = "单号：" + info.orderNO;
            label2.Text = "金额：￥" + info.saleMoney;
            label3.Text = "人数：" + info.totalNum;
            // Setting the same Tag on the panel and on all three labels lets a click handler on
            // any of them read the order back from its sender.
            Tag = label1.Tag = label2.Tag = label3.Tag = info;
            Controls.Add(label1);
            Controls.Add(label2);
            Controls.Add(label3);
        }
    }
}
