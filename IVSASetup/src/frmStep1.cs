/*
 * Shows the first setup step, where the user chooses between copying the existing GTA folder and
 * preparing a folder that was already copied. The constructor mirrors the layout for right-to-left
 * cultures read from FPL.Language, and Load replaces control texts with FPL strings. Next shows
 * frmStep2a or frmStep2b depending on the checked radio button, Back shows frmMain, and both hide
 * this form instead of closing it. Cancel and any window close go to clsHandlers.cancelSetup, and
 * the background is painted from a resource bitmap.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;


namespace IVSASetup
{

    public class frmStep1 : Form
    {
        private Button buttonCancel;
        private Button buttonBack;
        private Button buttonNext;
        private Label label3;
        private Label label2;
        private Label label1;
        private RadioButton radioButtonCopy;
        private RadioButton radioButtonPrepare;
        private PictureBox pictureBoxLogo;

        /// <summary>
        /// InitializeComponent never assigns this field, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Characters 2 to 5 of FPL.Language are parsed as a hexadecimal culture ID, so "0409"
        /// gives 1033. A shorter string or non-hex text throws here, and the form is not created.
        /// </summary>
        public frmStep1()
        {
            // Check if current language is RTL
            CultureInfo oCurrentCulture = new CultureInfo(Convert.ToInt32(FPL.Language.Substring(2, 4), 16));
            if (oCurrentCulture.TextInfo.IsRightToLeft)
            {
                RightToLeft = RightToLeft.Yes;
                // RightToLeftLayout mirrors the form only while RightToLeft is Yes, so both are
                // set together.
                RightToLeftLayout = true;
            }

            // Set before InitializeComponent, which assigns no icon, so this icon stays.
            Icon = IVSASetup.Properties.Resources.IVSA3_Icon;

            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStep1));
            this.buttonCancel = new Button();
            this.buttonBack = new Button();
            this.buttonNext = new Button();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.radioButtonCopy = new RadioButton();
            this.radioButtonPrepare = new RadioButton();
            this.pictureBoxLogo = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonCancel.BackgroundImage = ((Image)(resources.GetObject("buttonCancel.BackgroundImage")));
            this.buttonCancel.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonCancel.FlatAppearance.BorderSize = 2;
            this.buttonCancel.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonCancel.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonCancel.FlatStyle = FlatStyle.Flat;
            this.buttonCancel.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.ForeColor = Color.White;
            this.buttonCancel.Location = new Point(12, 229);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(90, 29);
            this.buttonCancel.TabIndex = 22;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = false;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // buttonBack
            // 
            this.buttonBack.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonBack.BackgroundImage = ((Image)(resources.GetObject("buttonBack.BackgroundImage")));
            this.buttonBack.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonBack.FlatAppearance.BorderSize = 2;
            this.buttonBack.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonBack.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonBack.FlatStyle = FlatStyle.Flat;
            this.buttonBack.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonBack.ForeColor = Color.White;
            this.buttonBack.Location = new Point(313, 229);
            this.buttonBack.Name = "buttonBack";
            this.buttonBack.Size = new Size(90, 29);
            this.buttonBack.TabIndex = 21;
            this.buttonBack.Text = "< Back";
            this.buttonBack.UseVisualStyleBackColor = false;
            this.buttonBack.Click += new EventHandler(this.buttonBack_Click);
            // 
            // buttonNext
            // 
            this.buttonNext.BackColor = Color.FromArgb(39, 39, 39);
            this.buttonNext.BackgroundImage = ((Image)(resources.GetObject("buttonNext.BackgroundImage")));
            this.buttonNext.FlatAppearance.BorderColor = Color.FromArgb(74, 74, 74);
            this.buttonNext.FlatAppearance.BorderSize = 2;
            this.buttonNext.FlatAppearance.MouseDownBackColor = Color.Black;
            this.buttonNext.FlatAppearance.MouseOverBackColor = Color.Gray;
            this.buttonNext.FlatStyle = FlatStyle.Flat;
            this.buttonNext.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.buttonNext.ForeColor = Color.White;
            this.buttonNext.Location = new Point(409, 229);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(90, 29);
            this.buttonNext.TabIndex = 20;
            this.buttonNext.Text = "Next >";
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new EventHandler(this.buttonNext_Click);
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(12, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(487, 78);
            this.label3.TabIndex = 19;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = Color.LightGray;
            this.label2.Location = new Point(17, 28);
            this.label2.Name = "label2";
            this.label2.Size = new Size(373, 19);
            this.label2.TabIndex = 18;
            this.label2.Text = "Setup will prepare your GTA folder for the installation.";
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("Trebuchet MS", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new Size(381, 19);
            this.label1.TabIndex = 17;
            this.label1.Text = "GTA Folder Preparation";
            // 
            // radioButtonCopy
            // 
            this.radioButtonCopy.BackColor = Color.Black;
            this.radioButtonCopy.Checked = true;
            this.radioButtonCopy.ForeColor = Color.White;
            this.radioButtonCopy.Location = new Point(24, 160);
            this.radioButtonCopy.Name = "radioButtonCopy";
            this.radioButtonCopy.Size = new Size(475, 21);
            this.radioButtonCopy.TabIndex = 23;
            this.radioButtonCopy.TabStop = true;
            this.radioButtonCopy.Text = "Copy my existing GTA folder and prepare the copy";
            this.radioButtonCopy.UseVisualStyleBackColor = false;
            // 
            // radioButtonPrepare
            // 
            this.radioButtonPrepare.BackColor = Color.Black;
            this.radioButtonPrepare.ForeColor = Color.White;
            this.radioButtonPrepare.Location = new Point(24, 187);
            this.radioButtonPrepare.Name = "radioButtonPrepare";
            this.radioButtonPrepare.Size = new Size(475, 21);
            this.radioButtonPrepare.TabIndex = 24;
            this.radioButtonPrepare.Text = "I already have a copied folder which can be prepared";
            this.radioButtonPrepare.UseVisualStyleBackColor = false;
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.pictureBoxLogo.BackColor = Color.Transparent;
            this.pictureBoxLogo.Image = ((Image)(resources.GetObject("pictureBoxLogo.Image")));
            this.pictureBoxLogo.Location = new Point(379, 3);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new Size(129, 60);
            this.pictureBoxLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBoxLogo.TabIndex = 25;
            this.pictureBoxLogo.TabStop = false;
            // 
            // frmStep1
            // 
            this.AutoScaleDimensions = new SizeF(7F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(511, 330);
            this.Controls.Add(this.pictureBoxLogo);
            this.Controls.Add(this.radioButtonPrepare);
            this.Controls.Add(this.radioButtonCopy);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonBack);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "frmStep1";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GTA IV: San Andreas Setup";
            this.FormClosing += new FormClosingEventHandler(this.frmStep1_FormClosing);
            this.Load += new EventHandler(this.frmStep1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.ResumeLayout(false);
        }

        //Events
        private void buttonBack_Click(object sender, EventArgs e)
        {
            frmMain oMain = (frmMain)clsHandlers.GetForm("frmMain");
            oMain.Show();
            // Hiding instead of closing avoids FormClosing, which would cancel the close and open
            // the cancel prompt, and keeps this form and its choice for a later Back.
            this.Hide();
        }

        /// <summary>
        /// Step 2a or 2b must already be open, possibly hidden, because GetForm only searches
        /// Application.OpenForms.
        /// </summary>
        private void buttonNext_Click(object sender, EventArgs e)
        {
            // Copy starts checked, so Next with no change goes to step 2a.
            if (radioButtonCopy.Checked)
            {
                frmStep2a oStep2a = (frmStep2a)clsHandlers.GetForm("frmStep2a");
                oStep2a.Show();
                this.Hide();
            }
            else
            {
                frmStep2b oStep2b = (frmStep2b)clsHandlers.GetForm("frmStep2b");
                oStep2b.Show();
                this.Hide();
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            clsHandlers.cancelSetup();
        }

        private void frmStep1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only cancelSetup sets closing, just before Application.Exit, so those closes go
            // through. Any other close is cancelled and turned into the cancel prompt.
            if (clsHandlers.closing) e.Cancel = false;
            else
            {
                e.Cancel = true;
                clsHandlers.cancelSetup();
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The bitmap is stretched over the whole client area, and base is not called, so no
            // BackColor fill is drawn first.
            Rectangle oRectangle = new Rectangle(Point.Empty, this.ClientSize);
            using (Bitmap oBackground = IVSASetup.Properties.Resources.Background)
                e.Graphics.DrawImage(oBackground, oRectangle);
        }

        /// <summary>
        /// Texts come from FPL, keyed by form name plus control name. A failed lookup leaves the
        /// designer text in place. Only direct children of the form are visited.
        /// </summary>
        private void frmStep1_Load(object sender, EventArgs e)
        {
            this.Text = FPL.Get(this.Name);

            // Set form texts
            foreach (Control oControl in this.Controls)
            {
                // Controls whose names start with textBox keep their text; for label1 the lookup
                // key is "frmStep1label1".
                if (oControl.Text != null && (!oControl.Name.StartsWith("textBox")))
                {
                    try { oControl.Text = FPL.Get(this.Name + oControl.Name); }
                    catch { }
                }
            }
        }
    }
}
