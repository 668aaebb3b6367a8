/*
 * Dialog for entering an ad-hoc dish. On construction it fetches the category list through
 * JQRequest operation 4 and binds it to the category drop-down. On confirm it validates name,
 * category, price and count, posts the dish through operation 5, and turns the reply into a
 * JQProductSimple. The built item goes to Ordering or OrderOperation depending on type, so the
 * caller must set type and the matching field before the confirm button is pressed. The form has
 * no border, so the three mouse handlers let the user move it by dragging anywhere on its surface.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DeviceDecode.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeviceDecode.UI
{
    public class Snap : Form
    {
        /// <summary>
        /// True only between a left-button press and its release; MouseMove moves the form only
        /// while this is set.
        /// </summary>
        private bool beginMove = false;
        /// <summary>
        /// Last cursor position in screen coordinates from Control.MousePosition rather than the
        /// event's client coordinates, so moving the form does not shift the reference point.
        /// </summary>
        private int currentXPosition;
        private int currentYPosition;
        public JQDeskInfo DeskInfo;
        /// <summary>
        /// Binding source for the category box. When filled, entry 0 is a placeholder with id -1
        /// and the server categories follow in reply order. It stays null if the request fails or
        /// errorCode is not 0.
        /// </summary>
        private List<Menu> menus;
        /// <summary>
        /// Receives the new item when type is 0.
        /// </summary>
        public Ordering Ordering;
        /// <summary>
        /// Receives the new item for any type other than 0.
        /// </summary>
        public Ordering OrderOperation;
        public int type;

        /// <summary>
        /// Never assigned in this class, so Dispose skips it while it stays null.
        /// </summary>
        private IContainer components = null;
        private Label label1;
        private Label label4;
        private ComboBox menu;
        private TextBox cpCount;
        private Label label2;
        private Label label3;
        private Label label5;
        private TextBox cpMoney;
        private Label label6;
        private TextBox cpName;
        private Button button1;
        private Button button3;
        private TextBox cpRemark;

        /// <summary>
        /// Any failure in the request, parsing or binding is caught and shown in a message box,
        /// leaving the box unbound; the dialog still opens.
        /// </summary>
        public Snap()
        {
            this.InitializeComponent();
            try
            {
                JObject request = new JObject();
                request.Add("cataIndex", -1);
                string result = JQRequest.SendToString(4, request.ToString());
                // An empty reply is treated as no data and leaves the box empty.
                if (result != string.Empty)
                {
                    JObject reply = (JObject)JsonConvert.DeserializeObject(result);
                    if (reply["errorCode"].ToString().Equals("0"))
                    {
                        this.menus = new List<Menu>();
                        JObject data = (JObject)JsonConvert.DeserializeObject(reply["data"].ToString());
                        // With a count of 0 the list stays empty and is not bound, so
                        // SelectedValue stays null and confirm reports that no category is chosen.
                        if (int.Parse(data["count"].ToString()) > 0)
                        {
                            JArray items = JArray.Parse(data["items"].ToString());
                            // The placeholder carries id -1, the same value Button1_Click rejects,
                            // so the default selection cannot be submitted.
                            Menu placeholder = new Menu();
                            placeholder.id = -1;
                            placeholder.name = "选择菜类";
                            this.menus.Add(placeholder);
                            for (int i = 0; i < items.Count; i++)
                            {
                                Menu item = new Menu();
                                item.id = int.Parse(items[i]["ID"].ToString());
                                item.name = items[i]["name"].ToString();
                                this.menus.Add(item);
                            }
                            // After binding, SelectedValue yields the id of the chosen Menu, which
                            // Button1_Click parses as an int.
                            this.menu.DataSource = this.menus;
                            this.menu.ValueMember = "id";
                            this.menu.DisplayMember = "name";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("aa" + ex.Message);
            }
        }

        private void Snap_MouseLeave(object sender, EventArgs e)
        {
        }

        private void Snap_MouseMove(object sender, MouseEventArgs e)
        {
            // Adds the cursor's movement since the last event to the form position, then records
            // the new point. For example, pressed at (500,300) and now at (510,295): Left grows by
            // 10 and Top shrinks by 5.
            if (this.beginMove)
            {
                this.Left += Control.MousePosition.X - this.currentXPosition;
                this.Top += Control.MousePosition.Y - this.currentYPosition;
                this.currentXPosition = Control.MousePosition.X;
                this.currentYPosition = Control.MousePosition.Y;
            }
        }

        private void Snap_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the left button starts a drag; other buttons leave the form where it is.
            if (e.Button == MouseButtons.Left)
            {
                this.beginMove = true;
                this.currentXPosition = Control.MousePosition.X;
                this.currentYPosition = Control.MousePosition.Y;
            }
        }

        private void Snap_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // MouseDown records a fresh point before the next drag, so these zeros are never
                // used as a reference.
                this.currentXPosition = 0;
                this.currentYPosition = 0;
                this.beginMove = false;
            }
        }

        /// <summary>
        /// Closes with DialogResult.Yes without adding anything, the same result a successful add
        /// returns.
        /// </summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }


        /// <summary>
        /// Validates each field in screen order and stops at the first failure, showing a message
        /// and focusing that box. The dish is posted only when all checks pass.
        /// </summary>
        private void Button1_Click(object sender, EventArgs e)
        {
            string cpName = this.cpName.Text;
            // Only an exactly empty name is rejected; text made of spaces passes.
            if ("".Equals(cpName))
            {
                MessageBox.Show("菜品名称不能为空");
                this.cpName.Focus();
            }
            else
            {
                // With no categories loaded nothing is selected, which counts as no category chosen.
                int cpMenu = this.menu.SelectedValue == null ? -1 : int.Parse(this.menu.SelectedValue.ToString());
                if (cpMenu == -1)
                {
                    MessageBox.Show("请选择菜类");
                    this.menu.Focus();
                }
                else
                {
                    double cpMoney = 0;
                    try
                    {
                        // Text that does not parse lands in the catch below. Zero is accepted;
                        // negatives are not.
                        cpMoney = double.Parse(this.cpMoney.Text);
                        if (cpMoney < 0)
                        {
                            MessageBox.Show("价格必须大于等于0");
                            this.cpMoney.Focus();
                            return;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("价格格式错误");
                        this.cpMoney.Focus();
                        return;
                    }

                    int cpCount = 0;
                    try
                    {
                        bool invalid = false;
                        // The accepted range is 1 to 999 inclusive. A value outside int range
                        // throws and is reported as a format error by the catch.
                        cpCount = int.Parse(this.cpCount.Text);
                        if (cpCount > 999)
                        {
                            invalid = true;
                            MessageBox.Show("份数必须小于999");
                        }
                        else if (cpCount <= 0)
                        {
                            invalid = true;
                            MessageBox.Show("份数必须大于0");
                        }
                        if (invalid)
                        {
                            this.cpCount.Focus();
                            return;
                        }
                    }
                    catch
                    {
                        MessageBox.Show("份数格式错误");
                        this.cpCount.Focus();
                        return;
                    }

                    string cpRemark = this.cpRemark.Text;
                    try
                    {
                        // The count is not part of the request; it is only attached to the local
                        // item below.
                        JObject dish = new JObject();
                        dish.Add("name", cpName);
                        dish.Add("cataID", cpMenu);
                        dish.Add("price", cpMoney);
                        dish.Add("desc", cpRemark);

                        string result = JQRequest.SendToString(5, dish.ToString());
                        // An empty reply or a nonzero errorCode leaves the dialog open with no
                        // message, so the user can retry.
                        if (result != string.Empty)
                        {
                            JObject reply = (JObject)JsonConvert.DeserializeObject(result);
                            Console.WriteLine(" jo.ToString() :" + reply.ToString());
                            if (reply["errorCode"].ToString().Equals("0"))
                            {
                                JObject foodObj = (JObject)JsonConvert.DeserializeObject(reply["data"].ToString());
                                JQProductSimple cp = new JQProductSimple();
                                // Each field is copied only when the reply contains it, and absent
                                // keys leave the JQProductSimple default. Note that reservePrice
                                // is stored in reserveMoney.
                                if (foodObj["ID"] != null)
                                {
                                    cp.ID = int.Parse(foodObj["ID"].ToString());
                                }

                                if (foodObj["soldCount"] != null)
                                {
                                    cp.soldCount = int.Parse(foodObj["soldCount"].ToString());
                                }

                                if (foodObj["name"] != null)
                                {
                                    cp.name = foodObj["name"].ToString();
                                }

                                if (foodObj["price"] != null)
                                {
                                    cp.price = double.Parse(foodObj["price"].ToString());
                                }

                                if (foodObj["cataID"] != null)
                                {
                                    cp.cataID = int.Parse(foodObj["cataID"].ToString());
                                }

                                if (foodObj["sellStatus"] != null)
                                {
                                    cp.sellStatus = int.Parse(foodObj["sellStatus"].ToString());
                                }

                                if (foodObj["reserve"] != null)
                                {
                                    cp.reserve = int.Parse(foodObj["reserve"].ToString());
                                }

                                if (foodObj["reservePrice"] != null)
                                {
                                    cp.reserveMoney = double.Parse(foodObj["reservePrice"].ToString());
                                }

                                // An empty remark becomes null rather than an empty string.
                                if (!"".Equals(cpRemark))
                                {
                                    cp.remark = cpRemark;
                                }
                                else
                                {
                                    cp.remark = null;
                                }
                                cp.count = cpCount;
                                // The target must already be assigned by the caller. A null target
                                // throws here, and the catch shows its message while the dialog
                                // stays open.
                                if (this.type == 0)
                                {
                                    this.Ordering.AddSnapCp(cp);
                                }
                                else
                                {
                                    this.OrderOperation.AddSnapCp(cp);
                                }
                                Console.WriteLine(" Snap->data :" + foodObj);
                                this.DialogResult = DialogResult.Yes;
                                Close();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the request, reply parsing or the add call are shown
                        // here, and the dialog stays open.
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the borderless layout, loads button images and the icon from the form's
        /// resources, and wires the two button clicks and the four mouse handlers used for
        /// dragging.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Snap));
            this.label1 = new Label();
            this.label4 = new Label();
            this.menu = new ComboBox();
            this.cpCount = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label5 = new Label();
            this.cpMoney = new TextBox();
            this.label6 = new Label();
            this.cpName = new TextBox();
            this.button1 = new Button();
            this.button3 = new Button();
            this.cpRemark = new TextBox();
            this.SuspendLayout();
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 18F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label1.ForeColor = Color.FromArgb(((int) (((byte) (33)))), ((int) (((byte) (33)))), ((int) (((byte) (33)))));
            this.label1.Location = new Point(185, 4);
            this.label1.Name = "label1";
            this.label1.Size = new Size(86, 31);
            this.label1.TabIndex = 35;
            this.label1.Text = "临时菜";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label4.ForeColor = Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.label4.Location = new Point(31, 112);
            this.label4.Name = "label4";
            this.label4.Size = new Size(112, 27);
            this.label4.TabIndex = 38;
            this.label4.Text = "所属菜类：";
            //
            // menu
            //
            this.menu.BackColor = Color.White;
            this.menu.Cursor = Cursors.Hand;
            this.menu.DropDownHeight = 160;
            this.menu.DropDownStyle = ComboBoxStyle.DropDownList;
            this.menu.DropDownWidth = 150;
            this.menu.Font = new Font("微软雅黑", 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.menu.FormattingEnabled = true;
            this.menu.IntegralHeight = false;
            this.menu.Location = new Point(149, 110);
            this.menu.Name = "menu";
            this.menu.Size = new Size(244, 33);
            this.menu.TabIndex = 44;
            //
            // cpCount
            //
            this.cpCount.BackColor = Color.White;
            this.cpCount.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.cpCount.Location = new Point(149, 215);
            this.cpCount.MaxLength = 18;
            this.cpCount.Multiline = true;
            this.cpCount.Name = "cpCount";
            this.cpCount.Size = new Size(244, 33);
            this.cpCount.TabIndex = 46;
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label2.ForeColor = Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.label2.Location = new Point(34, 217);
            this.label2.Name = "label2";
            this.label2.Size = new Size(108, 27);
            this.label2.TabIndex = 47;
            this.label2.Text = "份      数：";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label3.ForeColor = Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.label3.Location = new Point(33, 271);
            this.label3.Name = "label3";
            this.label3.Size = new Size(112, 27);
            this.label3.TabIndex = 48;
            this.label3.Text = "菜品备注：";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label5.ForeColor = Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.label5.Location = new Point(34, 164);
            this.label5.Name = "label5";
            this.label5.Size = new Size(108, 27);
            this.label5.TabIndex = 50;
            this.label5.Text = "价      格：";
            //
            // cpMoney
            //
            this.cpMoney.BackColor = Color.White;
            this.cpMoney.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.cpMoney.Location = new Point(148, 162);
            this.cpMoney.MaxLength = 18;
            this.cpMoney.Multiline = true;
            this.cpMoney.Name = "cpMoney";
            this.cpMoney.Size = new Size(245, 33);
            this.cpMoney.TabIndex = 51;
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.label6.ForeColor = Color.FromArgb(((int) (((byte) (66)))), ((int) (((byte) (66)))), ((int) (((byte) (66)))));
            this.label6.Location = new Point(31, 61);
            this.label6.Name = "label6";
            this.label6.RightToLeft = RightToLeft.No;
            this.label6.Size = new Size(112, 27);
            this.label6.TabIndex = 52;
            this.label6.Text = "菜品名称：";
            //
            // cpName
            //
            this.cpName.BackColor = Color.White;
            this.cpName.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (134)));
            this.cpName.Location = new Point(148, 58);
            this.cpName.MaxLength = 18;
            this.cpName.Multiline = true;
            this.cpName.Name = "cpName";
            this.cpName.Size = new Size(245, 33);
            this.cpName.TabIndex = 53;
            //
            // button1
            //
            this.button1.BackColor = Color.Transparent;
            this.button1.BackgroundImage = (Image) resources.GetObject("button1.BackgroundImage");
            this.button1.Cursor = Cursors.Hand;
            this.button1.FlatAppearance.BorderColor = Color.LightBlue;
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.button1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.Location = new Point(134, 320);
            this.button1.Name = "button1";
            this.button1.Size = new Size(200, 50);
            this.button1.TabIndex = 54;
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += this.Button1_Click;
            // 
            // button3
            // 
            this.button3.BackColor = Color.Transparent;
            this.button3.Cursor = Cursors.Hand;
            this.button3.FlatAppearance.BorderColor = Color.LightBlue;
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.Image = (Image) resources.GetObject("button3.Image");
            this.button3.Location = new Point(396, 6);
            this.button3.Name = "button3";
            this.button3.Size = new Size(33, 31);
            this.button3.TabIndex = 55;
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += this.Button3_Click;
            // 
            // cpRemark
            // 
            this.cpRemark.BackColor = Color.White;
            this.cpRemark.Font = new Font("微软雅黑", 15.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.cpRemark.Location = new Point(148, 268);
            this.cpRemark.MaxLength = 18;
            this.cpRemark.Multiline = true;
            this.cpRemark.Name = "cpRemark";
            this.cpRemark.Size = new Size(244, 33);
            this.cpRemark.TabIndex = 56;
            //
            // Snap
            //
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightBlue;
            this.ClientSize = new Size(441, 380);
            this.Controls.Add(this.cpRemark);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cpName);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cpMoney);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cpCount);
            this.Controls.Add(this.menu);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Icon = ((Icon) (resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Snap";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Snap";
            this.MouseDown += this.Snap_MouseDown;
            this.MouseLeave += this.Snap_MouseLeave;
            this.MouseMove += this.Snap_MouseMove;
            this.MouseUp += this.Snap_MouseUp;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
