namespace EVMETOR.ServerManagement.UC
{
    partial class UCHome1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panHome1 = new System.Windows.Forms.Panel();
            this.btnCheck = new EVMETOR.Win.Controls.ButtonForPos();
            this.panHome1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCheck)).BeginInit();
            this.SuspendLayout();
            // 
            // panHome1
            // 
            this.panHome1.Controls.Add(this.btnCheck);
            this.panHome1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panHome1.Location = new System.Drawing.Point(0, 0);
            this.panHome1.Name = "panHome1";
            this.panHome1.Size = new System.Drawing.Size(814, 502);
            this.panHome1.TabIndex = 1;
            // 
            // btnCheck
            // 
            this.btnCheck.BackColor = System.Drawing.Color.Transparent;
            this.btnCheck.BaseColor = System.Drawing.Color.FromArgb(255, 165, 29);
            this.btnCheck.BeginColor = System.Drawing.Color.FromArgb(255, 165, 29);
            this.btnCheck.CoExist = false;
            this.btnCheck.DownFont = new System.Drawing.Font("微软雅黑", 23F);
            this.btnCheck.ForeColor = System.Drawing.Color.FromArgb(32, 32, 32);
            this.btnCheck.ImageBak = null;
            this.btnCheck.ImageOpen = null;
            this.btnCheck.ImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCheck.ImageTextSpacing = 0;
            this.btnCheck.IsBorderShow = false;
            this.btnCheck.IsBorderSplit = false;
            this.btnCheck.IsDirection = false;
            this.btnCheck.IsDrawBorder = true;
            this.btnCheck.IsGrass = false;
            this.btnCheck.IsLocked = false;
            this.btnCheck.IsPDTable = false;
            this.btnCheck.IsShowNum = false;
            this.btnCheck.IsShowPrint = false;
            this.btnCheck.IsShowStr = false;
            this.btnCheck.IsSumTable = false;
            this.btnCheck.Location = new System.Drawing.Point(248, 165);
            this.btnCheck.Margin = new System.Windows.Forms.Padding(0);
            this.btnCheck.MyFont = new System.Drawing.Font("微软雅黑", 23F);
            this.btnCheck.MyForeColor = System.Drawing.Color.White;
            this.btnCheck.MyText = "开始体检";
            this.btnCheck.MyUpForeColor = System.Drawing.Color.White;
            this.btnCheck.MyUpTextMenu = false;
            this.btnCheck.MyUpTextPos = false;
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.NumValue = null;
            this.btnCheck.PDTableText = null;
            this.btnCheck.Radius = 100;
            this.btnCheck.Selected = false;
            this.btnCheck.Size = new System.Drawing.Size(289, 89);
            this.btnCheck.SplitColor = System.Drawing.Color.Empty;
            this.btnCheck.StrValue = null;
            this.btnCheck.TabIndex = 3;
            this.btnCheck.TableText = null;
            this.btnCheck.TabStop = false;
            this.btnCheck.Tag1 = null;
            this.btnCheck.UpFont = new System.Drawing.Font("微软雅黑", 10F);
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // UCHome1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panHome1);
            this.Name = "UCHome1";
            this.Size = new System.Drawing.Size(814, 502);
            this.Load += new System.EventHandler(this.UCHome1_Load);
            this.SizeChanged += new System.EventHandler(this.UCHome1_SizeChanged);
            this.panHome1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnCheck)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panHome1;
        private EVMETOR.Win.Controls.ButtonForPos btnCheck;
    }
}
