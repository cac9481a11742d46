using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VELVIVEX.ResourceManagement.Foundation;

namespace VELVIVEX.ResourceManagement.Foundation.Implementation
{
    partial class StringHolder
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(StringHolder));
            this.pbBannerImagePX = new System.Windows.Forms.PictureBox();
            this.pbCCCBannerOld = new System.Windows.Forms.PictureBox();
            this.pbCCCBannerNew = new System.Windows.Forms.PictureBox();
            this.pbCCCBannerFusion = new System.Windows.Forms.PictureBox();
            this.pbCCCBannerOldFusion = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbBannerImagePX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerOld)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerFusion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerOldFusion)).BeginInit();
            this.SuspendLayout();
            // 
            // pbBannerImagePX
            // 
            this.pbBannerImagePX.Image = ((System.Drawing.Image)(resources.GetObject("pbBannerImagePX.Image")));
            this.pbBannerImagePX.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbBannerImagePX.Location = new System.Drawing.Point(441, 602);
            this.pbBannerImagePX.Name = "pbBannerImagePX";
            this.pbBannerImagePX.Size = new System.Drawing.Size(112, 42);
            this.pbBannerImagePX.TabIndex = 35;
            this.pbBannerImagePX.TabStop = false;
            this.pbBannerImagePX.Tag = "name=PXBanner,PXType=OtherBrand";
            // 
            // pbCCCBannerOld
            // 
            this.pbCCCBannerOld.Image = ((System.Drawing.Image)(resources.GetObject("pbCCCBannerOld.Image")));
            this.pbCCCBannerOld.InitialImage = null;
            this.pbCCCBannerOld.Location = new System.Drawing.Point(441, 497);
            this.pbCCCBannerOld.Name = "pbCCCBannerOld";
            this.pbCCCBannerOld.Size = new System.Drawing.Size(112, 42);
            this.pbCCCBannerOld.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCCCBannerOld.TabIndex = 42;
            this.pbCCCBannerOld.TabStop = false;
            this.pbCCCBannerOld.Tag = "name=DashboardBanner|HKAndPMOldUIBanner|CustViewBanner|DashboardBanner_HV|Dashboar" +
    "dBanner_Pf|PXATIBanner|SingleAspectBanner,GraphicsProductType=Radeon|FireGL|Fire" +
    "MV|Mobile|XGP|RadeonPremium";
            // 
            // pbCCCBannerNew
            // 
            this.pbCCCBannerNew.Image = ((System.Drawing.Image)(resources.GetObject("pbCCCBannerNew.Image")));
            this.pbCCCBannerNew.Location = new System.Drawing.Point(441, 545);
            this.pbCCCBannerNew.Name = "pbCCCBannerNew";
            this.pbCCCBannerNew.Size = new System.Drawing.Size(112, 42);
            this.pbCCCBannerNew.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbCCCBannerNew.TabIndex = 43;
            this.pbCCCBannerNew.TabStop = false;
            this.pbCCCBannerNew.Tag = "name=DashboardBannerNew|HKAndPMNewUIBanner,GraphicsProductType=Radeon|FireGL|Fire" +
    "MV|Mobile|XGP|RadeonPremium";
            // 
            // pbCCCBannerFusion
            // 
            this.pbCCCBannerFusion.Image = ((System.Drawing.Image)(resources.GetObject("pbCCCBannerFusion.Image")));
            this.pbCCCBannerFusion.Location = new System.Drawing.Point(596, 491);
            this.pbCCCBannerFusion.Name = "pbCCCBannerFusion";
            this.pbCCCBannerFusion.Size = new System.Drawing.Size(112, 42);
            this.pbCCCBannerFusion.TabIndex = 46;
            this.pbCCCBannerFusion.TabStop = false;
            this.pbCCCBannerFusion.Tag = "name=DashboardBannerNew|HKAndPMNewUIBanner,GraphicsProductType=Fusion";
            // 
            // pbCCCBannerOldFusion
            // 
            this.pbCCCBannerOldFusion.Image = ((System.Drawing.Image)(resources.GetObject("pbCCCBannerOldFusion.Image")));
            this.pbCCCBannerOldFusion.Location = new System.Drawing.Point(596, 540);
            this.pbCCCBannerOldFusion.Name = "pbCCCBannerOldFusion";
            this.pbCCCBannerOldFusion.Size = new System.Drawing.Size(100, 50);
            this.pbCCCBannerOldFusion.TabIndex = 47;
            this.pbCCCBannerOldFusion.TabStop = false;
            this.pbCCCBannerOldFusion.Tag = "name=DashboardBanner|HKAndPMOldUIBanner|CustViewBanner|DashboardBanner_HV|Dashboar" +
    "dBanner_Pf|PXATIBanner|SingleAspectBanner,GraphicsProductType=Fusion";
            // 
            // StringHolder
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbCCCBannerOldFusion);
            this.Controls.Add(this.pbCCCBannerFusion);
            this.Controls.Add(this.pbCCCBannerNew);
            this.Controls.Add(this.pbCCCBannerOld);
            this.Controls.Add(this.pbBannerImagePX);
            this.Name = "StringHolder";
            this.Size = new System.Drawing.Size(908, 669);
            ((System.ComponentModel.ISupportInitialize)(this.pbBannerImagePX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerOld)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerFusion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbCCCBannerOldFusion)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.PictureBox pbBannerImagePX;
        private System.Windows.Forms.PictureBox pbCCCBannerOld;
        private System.Windows.Forms.PictureBox pbCCCBannerNew;
        private System.Windows.Forms.PictureBox pbCCCBannerFusion;
        private System.Windows.Forms.PictureBox pbCCCBannerOldFusion;
    }
}
