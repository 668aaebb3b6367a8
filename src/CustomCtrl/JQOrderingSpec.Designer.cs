using DeviceDecode.Model;
using System;
namespace DeviceDecode.CustomCtrl
{
    partial class JQOrderingSpec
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
            this.container = new System.Windows.Forms.Panel();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.Submit = new System.Windows.Forms.Button();
            this.hide = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.remarkText = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.countText = new System.Windows.Forms.TextBox();
            this.countButton = new System.Windows.Forms.Button();
            this.presentButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.presentText = new System.Windows.Forms.TextBox();
            this.container.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // container
            // 
            this.container.AutoScroll = true;
            this.container.Controls.Add(this.groupBox2);
            this.container.Controls.Add(this.groupBox1);
            this.container.Controls.Add(this.groupBox4);
            this.container.Location = new System.Drawing.Point(3, 0);
            this.container.Name = "container";
            this.container.Size = new System.Drawing.Size(239, 416);
            this.container.TabIndex = 20;
            this.container.Scroll += new System.Windows.Forms.ScrollEventHandler(this.container_Scroll);
            this.container.MouseEnter += new System.EventHandler(this.container_MouseEnter);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.radioButton4);
            this.groupBox2.Controls.Add(this.radioButton3);
            this.groupBox2.Location = new System.Drawing.Point(20, 156);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(141, 100);
            this.groupBox2.TabIndex = 20;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "111";
            // 
            // radioButton4
            // 
            this.radioButton4.AutoSize = true;
            this.radioButton4.Location = new System.Drawing.Point(7, 57);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(95, 16);
            this.radioButton4.TabIndex = 1;
            this.radioButton4.TabStop = true;
            this.radioButton4.Text = "radioButton4";
            this.radioButton4.UseVisualStyleBackColor = true;
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Location = new System.Drawing.Point(7, 21);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(95, 16);
            this.radioButton3.TabIndex = 0;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "radioButton3";
            this.radioButton3.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButton2);
            this.groupBox1.Controls.Add(this.radioButton1);
            this.groupBox1.Location = new System.Drawing.Point(14, 15);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(147, 100);
            this.groupBox1.TabIndex = 19;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new System.Drawing.Point(6, 54);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(95, 16);
            this.radioButton2.TabIndex = 3;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "radioButton2";
            this.radioButton2.UseVisualStyleBackColor = true;
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new System.Drawing.Point(7, 32);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(95, 16);
            this.radioButton1.TabIndex = 2;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "radioButton1";
            this.radioButton1.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.checkBox1);
            this.groupBox4.Location = new System.Drawing.Point(21, 236);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(132, 51);
            this.groupBox4.TabIndex = 24;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "groupBox4";
            // 
            // checkBox1
            // 
            this.checkBox1.Location = new System.Drawing.Point(6, 20);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(98, 16);
            this.checkBox1.TabIndex = 0;
            this.checkBox1.Text = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // Submit
            // 
            this.Submit.Location = new System.Drawing.Point(92, 563);
            this.Submit.Name = "Submit";
            this.Submit.Size = new System.Drawing.Size(49, 23);
            this.Submit.TabIndex = 27;
            this.Submit.Text = "确认";
            this.Submit.UseVisualStyleBackColor = true;
            this.Submit.Click += new System.EventHandler(this.Submit_Click);
            // 
            // hide
            // 
            this.hide.Location = new System.Drawing.Point(10, 563);
            this.hide.Name = "hide";
            this.hide.Size = new System.Drawing.Size(55, 23);
            this.hide.TabIndex = 28;
            this.hide.Text = "隐藏";
            this.hide.UseVisualStyleBackColor = true;
            this.hide.Click += new System.EventHandler(this.hide_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.remarkText);
            this.groupBox3.Location = new System.Drawing.Point(-1, 422);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(148, 63);
            this.groupBox3.TabIndex = 29;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "备注";
            // 
            // remarkText
            // 
            this.remarkText.Location = new System.Drawing.Point(7, 16);
            this.remarkText.Multiline = true;
            this.remarkText.Name = "remarkText";
            this.remarkText.Size = new System.Drawing.Size(135, 37);
            this.remarkText.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 503);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 31;
            this.label1.Text = "总量：";
            // 
            // countText
            // 
            this.countText.Location = new System.Drawing.Point(59, 498);
            this.countText.Name = "countText";
            this.countText.Size = new System.Drawing.Size(43, 21);
            this.countText.TabIndex = 30;
            // 
            // countButton
            // 
            this.countButton.Location = new System.Drawing.Point(119, 497);
            this.countButton.Size = new System.Drawing.Size(55, 23);
            this.countButton.Name = "countButton";
            this.countButton.TabIndex = 32;
            this.countButton.Text = "全退";
            this.countButton.UseVisualStyleBackColor = true;
            this.countButton.Click += new System.EventHandler(this.count_Click);
            // 
            // presentButton
            // 
            this.presentButton.Location = new System.Drawing.Point(118, 526);
            this.presentButton.Size = new System.Drawing.Size(55, 23);
            this.presentButton.Name = "presentButton";
            this.presentButton.TabIndex = 35;
            this.presentButton.Text = "全送";
            this.presentButton.UseVisualStyleBackColor = true;
            this.presentButton.Click += new System.EventHandler(this.present_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 530);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 34;
            this.label2.Text = "赠送：";
            // 
            // presentText
            // 
            this.presentText.Location = new System.Drawing.Point(58, 525);
            this.presentText.Name = "presentText";
            this.presentText.Size = new System.Drawing.Size(43, 21);
            this.presentText.TabIndex = 33;
            // 
            // JQOrderingSpec
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.presentButton);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.presentText);
            this.Controls.Add(this.countButton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.countText);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.Submit);
            this.Controls.Add(this.hide);
            this.Controls.Add(this.container);
            this.Name = "JQOrderingSpec";
            this.Size = new System.Drawing.Size(200, 600);
            this.Click += new System.EventHandler(this.JQOrderingSpec_Click);
            this.container.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel container;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Button Submit;
        private System.Windows.Forms.Button hide;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox remarkText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox countText;
        private System.Windows.Forms.Button countButton;
        private System.Windows.Forms.Button presentButton;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox presentText;
    }
}
