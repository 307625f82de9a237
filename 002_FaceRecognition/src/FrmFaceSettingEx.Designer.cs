using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace FaceRecognition 
{
    partial class FrmFaceSettingEx
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components;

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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Confirm = new System.Windows.Forms.Button();
            this.btn_Exit = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.rb_None = new System.Windows.Forms.RadioButton();
            this.rb_WxFace = new System.Windows.Forms.RadioButton();
            this.rb_AliFace = new System.Windows.Forms.RadioButton();
            this.rb_AliFaceAndWxFace = new System.Windows.Forms.RadioButton();
            this.lblVer = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.lblModel = new System.Windows.Forms.Label();
            this.cboxType = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // btn_Confirm
            // 
            this.btn_Confirm.Font = new System.Drawing.Font("微软雅黑", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btn_Confirm.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.btn_Confirm.Location = new System.Drawing.Point(255, 176);
            this.btn_Confirm.Name = "btn_Confirm";
            this.btn_Confirm.Size = new System.Drawing.Size(95, 53);
            this.btn_Confirm.TabIndex = 0;
            this.btn_Confirm.Text = "确定";
            this.btn_Confirm.UseVisualStyleBackColor = true;
            this.btn_Confirm.Click += new System.EventHandler(this.btn_Confirm_Click);
            // 
            // btn_Exit
            // 
            this.btn_Exit.Font = new System.Drawing.Font("微软雅黑", 25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btn_Exit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.btn_Exit.Location = new System.Drawing.Point(390, 176);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Size = new System.Drawing.Size(95, 53);
            this.btn_Exit.TabIndex = 1;
            this.btn_Exit.Text = "退出";
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new System.EventHandler(this.btn_Exit_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.label2.Location = new System.Drawing.Point(12, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(158, 27);
            this.label2.TabIndex = 45;
            this.label2.Text = "人脸技术提供商:";
            // 
            // rb_None
            // 
            this.rb_None.AutoSize = true;
            this.rb_None.Checked = true;
            this.rb_None.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rb_None.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.rb_None.Location = new System.Drawing.Point(17, 69);
            this.rb_None.Name = "rb_None";
            this.rb_None.Size = new System.Drawing.Size(53, 34);
            this.rb_None.TabIndex = 47;
            this.rb_None.TabStop = true;
            this.rb_None.Text = "无";
            this.rb_None.UseVisualStyleBackColor = true;
            this.rb_None.CheckedChanged += new System.EventHandler(this.rb_AliFace_CheckedChanged);
            // 
            // rb_WxFace
            // 
            this.rb_WxFace.AutoSize = true;
            this.rb_WxFace.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rb_WxFace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.rb_WxFace.Location = new System.Drawing.Point(99, 69);
            this.rb_WxFace.Name = "rb_WxFace";
            this.rb_WxFace.Size = new System.Drawing.Size(75, 34);
            this.rb_WxFace.TabIndex = 48;
            this.rb_WxFace.TabStop = true;
            this.rb_WxFace.Text = "微信";
            this.rb_WxFace.UseVisualStyleBackColor = true;
            this.rb_WxFace.CheckedChanged += new System.EventHandler(this.rb_AliFace_CheckedChanged);
            // 
            // rb_AliFace
            // 
            this.rb_AliFace.AutoSize = true;
            this.rb_AliFace.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rb_AliFace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.rb_AliFace.Location = new System.Drawing.Point(206, 69);
            this.rb_AliFace.Name = "rb_AliFace";
            this.rb_AliFace.Size = new System.Drawing.Size(97, 34);
            this.rb_AliFace.TabIndex = 49;
            this.rb_AliFace.TabStop = true;
            this.rb_AliFace.Text = "支付宝";
            this.rb_AliFace.UseVisualStyleBackColor = true;
            this.rb_AliFace.CheckedChanged += new System.EventHandler(this.rb_AliFace_CheckedChanged);
            // 
            // rb_AliFaceAndWxFace
            // 
            this.rb_AliFaceAndWxFace.AutoSize = true;
            this.rb_AliFaceAndWxFace.Font = new System.Drawing.Font("微软雅黑", 22F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.rb_AliFaceAndWxFace.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.rb_AliFaceAndWxFace.Location = new System.Drawing.Point(338, 69);
            this.rb_AliFaceAndWxFace.Name = "rb_AliFaceAndWxFace";
            this.rb_AliFaceAndWxFace.Size = new System.Drawing.Size(157, 34);
            this.rb_AliFaceAndWxFace.TabIndex = 50;
            this.rb_AliFaceAndWxFace.TabStop = true;
            this.rb_AliFaceAndWxFace.Text = "支付宝+微信";
            this.rb_AliFaceAndWxFace.UseVisualStyleBackColor = true;
            this.rb_AliFaceAndWxFace.CheckedChanged += new System.EventHandler(this.rb_AliFace_CheckedChanged);
            // 
            // lblVer
            // 
            this.lblVer.AutoSize = true;
            this.lblVer.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblVer.ForeColor = System.Drawing.Color.Blue;
            this.lblVer.Location = new System.Drawing.Point(239, 252);
            this.lblVer.Name = "lblVer";
            this.lblVer.Size = new System.Drawing.Size(75, 20);
            this.lblVer.TabIndex = 65;
            this.lblVer.Text = "18-05-02";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.label1.Location = new System.Drawing.Point(173, 252);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 20);
            this.label1.TabIndex = 64;
            this.label1.Text = "版本号：";
            // 
            // lblModel
            // 
            this.lblModel.AutoSize = true;
            this.lblModel.Font = new System.Drawing.Font("微软雅黑", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblModel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(74)))), ((int)(((byte)(76)))));
            this.lblModel.Location = new System.Drawing.Point(12, 130);
            this.lblModel.Name = "lblModel";
            this.lblModel.Size = new System.Drawing.Size(158, 27);
            this.lblModel.TabIndex = 66;
            this.lblModel.Text = "支付宝支付模式:";
            this.lblModel.Visible = false;
            // 
            // cboxType
            // 
            this.cboxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboxType.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Bold);
            this.cboxType.FormattingEnabled = true;
            this.cboxType.Items.AddRange(new object[] {
            "通用模式",
            "ABCP"});
            this.cboxType.Location = new System.Drawing.Point(176, 130);
            this.cboxType.Name = "cboxType";
            this.cboxType.Size = new System.Drawing.Size(116, 27);
            this.cboxType.TabIndex = 67;
            this.cboxType.Visible = false;
            // 
            // FrmFaceSettingEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(521, 281);
            this.Controls.Add(this.cboxType);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.lblVer);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rb_AliFaceAndWxFace);
            this.Controls.Add(this.rb_AliFace);
            this.Controls.Add(this.rb_WxFace);
            this.Controls.Add(this.rb_None);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.btn_Confirm);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFaceSettingEx";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "设置";
            this.Load += new System.EventHandler(this.FrmFaceSettingEx_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmFaceSettingEx_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private Button btn_Confirm;
        private Button btn_Exit;
        private Label label2;
        private RadioButton rb_None;
        private RadioButton rb_WxFace;
        private RadioButton rb_AliFace;
        private RadioButton rb_AliFaceAndWxFace;
        private Label lblVer;
        private Label label1;
        private Label lblModel;
        private ComboBox cboxType;
    }
}
