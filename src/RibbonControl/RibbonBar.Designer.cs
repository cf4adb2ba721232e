namespace GarreTix.Ribbon.RibbonControl {
    partial class RibbonBar {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.keyListenerTextBox = new System.Windows.Forms.TextBox();
            this.body = new GarreTix.Ribbon.RibbonControl.RibbonBarBody();
            this.header = new GarreTix.Ribbon.RibbonControl.RibbonBarHeader();
            this.SuspendLayout();
            // 
            // keyListenerTextBox
            // 
            this.keyListenerTextBox.Location = new System.Drawing.Point(-150, -154);
            this.keyListenerTextBox.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.keyListenerTextBox.Name = "keyListenerTextBox";
            this.keyListenerTextBox.Size = new System.Drawing.Size(28, 20);
            this.keyListenerTextBox.TabIndex = 3;
            this.keyListenerTextBox.Visible = false;
            this.keyListenerTextBox.VisibleChanged += new System.EventHandler(this.keyListenerTextBox_VisibleChanged);
            this.keyListenerTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.keyListenerTextBox_KeyDown);
            this.keyListenerTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.keyListenerTextBox_KeyPress);
            this.keyListenerTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.keyListenerTextBox_KeyUp);
            this.keyListenerTextBox.Leave += new System.EventHandler(this.keyListenerTextBox_Leave);
            // 
            // body
            // 
            this.body.BackColor = System.Drawing.Color.Transparent;
            this.body.Dock = System.Windows.Forms.DockStyle.Fill;
            this.body.IsTransparent = false;
            this.body.Location = new System.Drawing.Point(0, 23);
            this.body.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.body.Name = "body";
            this.body.Size = new System.Drawing.Size(652, 100);
            this.body.Tab = null;
            this.body.TabIndex = 2;
            // 
            // header
            // 
            this.header.BackColor = System.Drawing.Color.White;
            this.header.Dock = System.Windows.Forms.DockStyle.Top;
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(652, 23);
            this.header.TabIndex = 1;
            // 
            // RibbonBar
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.keyListenerTextBox);
            this.Controls.Add(this.body);
            this.Controls.Add(this.header);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "RibbonBar";
            this.Size = new System.Drawing.Size(652, 123);
            this.DoubleClick += new System.EventHandler(this.RibbonBar_DoubleClick);
            this.Resize += new System.EventHandler(this.RibbonBar_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RibbonBarHeader header;
        private RibbonBarBody body;
        private System.Windows.Forms.TextBox keyListenerTextBox;
    }
}
