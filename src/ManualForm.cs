/*
 * Shows a page in an embedded WebBrowser that fills the window. The address has to be passed to
 * setUrl before the form loads, because the Load handler navigates to it once. A form loaded with
 * no address stays blank. Each change of client size resizes the browser to match.
 */
using System;
using System.Windows.Forms;

namespace CSShowHex
{
    public class ManualForm : Form
    {
        String url;
        String textToFind;
        int fileId;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.WebBrowser webBrowser1;

        public ManualForm()
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        private void ManualForm_Load(object sender, System.EventArgs e)
        {
            if (url != null)
            {
                webBrowser1.Navigate(url);
            }
        }

        private void ManualForm_Closed(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Takes effect only when called before Load. Later calls store the address but do not
        /// navigate to it.
        /// </summary>
        public void setUrl(String url)
        {
            this.url = url;
        }

        public void setTextToFind(String textToFind)
        {
            this.textToFind = textToFind;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManualForm));
            this.webBrowser1 = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Size = new System.Drawing.Size(954, 962);
            this.webBrowser1.TabIndex = 0;
            // 
            // ManualForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(954, 962);
            this.Controls.Add(this.webBrowser1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ManualForm";
            this.Text = "Manual";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ManualForm_Closed);
            this.Load += new System.EventHandler(this.ManualForm_Load);
            this.ClientSizeChanged += new System.EventHandler(this.ManualForm_ClientSizeChanged);
            this.ResumeLayout(false);

        }
        #endregion

        private void ManualForm_ClientSizeChanged(object sender, EventArgs e)
        {
            // The browser is laid out by hand. It sits at (0,0) and is given the full client size
            // on every resize.
            webBrowser1.Size = this.ClientSize;
        }


    }
}
