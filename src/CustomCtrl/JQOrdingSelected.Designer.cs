namespace DeviceDecode.CustomCtrl
{
    partial class JQOrdingSelected
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.ProductName = new System.Windows.Forms.Label();
            this.Count = new System.Windows.Forms.Label();
            this.Minus = new System.Windows.Forms.Button();
            this.Add = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ProductName
            // 
            this.ProductName.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ProductName.Location = new System.Drawing.Point(1, 6);
            this.ProductName.Name = "ProductName";
            this.ProductName.Size = new System.Drawing.Size(160, 23);
            this.ProductName.TabIndex = 0;
            this.ProductName.Text = "菜品";
            this.ProductName.Click += new System.EventHandler(this.JQOrdingSelected_Click);
            // 
            // Count
            // 
            this.Count.Location = new System.Drawing.Point(196, 7);
            this.Count.Name = "Count";
            this.Count.Size = new System.Drawing.Size(25, 23);
            this.Count.TabIndex = 1;
            this.Count.Text = "12";
            this.Count.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Minus
            // 
            this.Minus.Location = new System.Drawing.Point(167, 6);
            this.Minus.Name = "Minus";
            this.Minus.Size = new System.Drawing.Size(31, 23);
            this.Minus.TabIndex = 2;
            this.Minus.Text = "-";
            this.Minus.UseVisualStyleBackColor = true;
            this.Minus.Click += new System.EventHandler(this.Minus_Click);
            // 
            // Add
            // 
            this.Add.Location = new System.Drawing.Point(218, 6);
            this.Add.Name = "Add";
            this.Add.Size = new System.Drawing.Size(31, 23);
            this.Add.TabIndex = 3;
            this.Add.Text = "+";
            this.Add.UseVisualStyleBackColor = true;
            this.Add.Click += new System.EventHandler(this.Add_Click);
            // 
            // JQOrdingSelected
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.Controls.Add(this.Add);
            this.Controls.Add(this.Minus);
            this.Controls.Add(this.Count);
            this.Controls.Add(this.ProductName);
            this.Name = "JQOrdingSelected";
            this.Size = new System.Drawing.Size(250, 33);
            this.Click += new System.EventHandler(this.JQOrdingSelected_Click);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label ProductName;
        private System.Windows.Forms.Label Count;
        private System.Windows.Forms.Button Minus;
        private System.Windows.Forms.Button Add;
    }
}
