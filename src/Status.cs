/*
 * A fixed-size dialog that shows the service state as a bold, centred label. The caller sets it
 * with Ativo (green background, "in operation") or Inativo (pink background, "inactive"). When the
 * form is shown as a dialog, OK or Enter closes it with DialogResult.OK.
 */
using System;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Mostra se o serviço da SEFAZ está em operação.
    /// </summary>
    public class Status : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button cmdOK;

        public Status()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.lblStatus.Location = new System.Drawing.Point(12, 12);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(300, 50);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(237, 72);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.Text = "OK";
            // 
            // Status
            // 
            this.AcceptButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(324, 109);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Status";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Status do Serviço";
            this.ResumeLayout(false);
        }

        public void Ativo()
        {
            lblStatus.BackColor = System.Drawing.Color.FromArgb(128, 255, 128);
            lblStatus.Text = "Serviço em operação";
        }

        public void Inativo()
        {
            lblStatus.BackColor = System.Drawing.Color.FromArgb(255, 192, 192);
            lblStatus.Text = "Serviço inativo";
        }
    }
}
