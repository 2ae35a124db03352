/*
 * A fixed-size dialog that shows a failure message, a link label holding the support address and
 * an OK button. Enter presses OK through AcceptButton. Clicking the link opens the label's own
 * text.
 */
using System;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Aviso de falha no e-mail ou no DANFE, com o endereço do site para suporte.
    /// </summary>
    public class Link : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.LinkLabel linkSite;
        private System.Windows.Forms.Button cmdOK;

        public Link()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.linkSite = new System.Windows.Forms.LinkLabel();
            this.cmdOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(330, 30);
            this.label1.Text = "Não foi possivel concluir a operação. Para suporte, acesse:";
            // 
            // linkSite
            // 
            this.linkSite.AutoSize = true;
            this.linkSite.Location = new System.Drawing.Point(12, 45);
            this.linkSite.Name = "linkSite";
            this.linkSite.Text = "http://www.nfe-empresa.example";
            this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSite_LinkClicked);
            // 
            // cmdOK
            // 
            this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdOK.Location = new System.Drawing.Point(267, 72);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.Text = "OK";
            // 
            // Link
            // 
            this.AcceptButton = this.cmdOK;
            this.ClientSize = new System.Drawing.Size(354, 109);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.linkSite);
            this.Controls.Add(this.cmdOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Link";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Exemplar Software";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void linkSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The label's Text is the target, so editing the shown address also changes what
                // opens; any failure is reported in a message box and does not propagate.
                System.Diagnostics.Process.Start(linkSite.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Não foi possivel abrir o site: " + ex.Message);
            }
        }
    }
}
