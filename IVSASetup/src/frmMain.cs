/*
 * Shows the setup's first page on a painted background and passes control to the next page.
 * Loading fills the texts from the language file and opens the later pages hidden, so they can be
 * found by name. Next shows the step-one page and hides this one. Cancel and the window's close
 * button both go to clsHandlers.cancelSetup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace IVSASetup
{

    /// <summary>
    /// The welcome page, and the form the program runs.
    /// </summary>
    public class frmMain : Form
    {
        private Button buttonCancel;
        private Button buttonNext;
        private Label label3;
        private Label label2;
        private Label label1;

        public frmMain()
        {
            Icon = IVSASetup.Properties.Resources.IVSA3_Icon;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.buttonCancel = new Button();
            this.buttonNext = new Button();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = Color.FromArgb(39, 39, 39);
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
            // buttonNext
            // 
            this.buttonNext.BackColor = Color.FromArgb(39, 39, 39);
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
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(12, 77);
            this.label3.Name = "label3";
            this.label3.Size = new Size(487, 78);
            this.label3.TabIndex = 19;
            this.label3.Text = "Click Next to continue, or Cancel to leave Setup.";
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label2.BackColor = Color.Transparent;
            this.label2.ForeColor = Color.LightGray;
            this.label2.Location = new Point(17, 28);
            this.label2.Name = "label2";
            this.label2.Size = new Size(373, 19);
            this.label2.TabIndex = 18;
            this.label2.Text = "Setup will guide you through the installation.";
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
            this.label1.Text = "Welcome";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new SizeF(7F, 18F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(511, 330);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            this.Font = new Font("Trebuchet MS", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "GTA IV: San Andreas Setup";
            this.FormClosing += new FormClosingEventHandler(this.frmMain_FormClosing);
            this.Load += new EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
        }

        //Events
        private void buttonNext_Click(object sender, EventArgs e)
        {
            frmStep1 oStep1 = (frmStep1)clsHandlers.GetForm("frmStep1");
            oStep1.Show();
            // Hiding rather than closing keeps the main form, and with it Application.Run's
            // message loop, alive while the other pages are shown.
            this.Hide();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            clsHandlers.cancelSetup();
        }

        private void frmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // As in frmStep1: only the close that cancelSetup starts goes through.
            e.Cancel = !clsHandlers.closing;
            if (e.Cancel) clsHandlers.cancelSetup();
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Stretches the resource bitmap over the whole client area on every background paint,
            // and the using disposes the bitmap fetched for this paint.
            using (Bitmap oBackground = IVSASetup.Properties.Resources.Background)
                e.Graphics.DrawImage(oBackground, new Rectangle(Point.Empty, this.ClientSize));
        }

        /// <summary>
        /// The other pages are opened hidden here, since GetForm only finds forms in
        /// Application.OpenForms, and Mono lists a form there only once it has been shown.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            FPL.SetTexts(this);

            foreach (Form oForm in new Form[] { new frmStep1(), new frmStep2a(), new frmStep2b() })
            {
                oForm.Show();
                oForm.Hide();
            }
        }
    }
}
