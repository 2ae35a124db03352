/*
 * Dialog that picks the transmission server and, when TipoCert is 1, a certificate from the
 * current user's personal store. The caller sets sServ, iAmb and TipoCert before showing it; on
 * load the server list is filled for iAmb and sServ is preselected. OK copies the chosen texts
 * into sServ and CerfOut, and any other way of closing clears both.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Escolha do servidor de transmissão e, com TipoCert 1, do certificado do repositório.
    /// Cancelando, sServ e CerfOut voltam vazios.
    /// </summary>
    public class Escolhe_Certificado : System.Windows.Forms.Form
    {
        #region Definição dos campos

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cboServidor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboCertificado;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Button cmdCancelar;

        public string sServ = "";
        public int iAmb = 2;
        public int TipoCert = 1;
        public string CerfOut = "";

        public Escolhe_Certificado()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.cboServidor = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboCertificado = new System.Windows.Forms.ComboBox();
            this.cmdOK = new System.Windows.Forms.Button();
            this.cmdCancelar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Servidor:";
            // 
            // cboServidor
            // 
            this.cboServidor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboServidor.Location = new System.Drawing.Point(85, 12);
            this.cboServidor.Name = "cboServidor";
            this.cboServidor.Size = new System.Drawing.Size(150, 21);
            this.cboServidor.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Text = "Certificado:";
            // 
            // cboCertificado
            // 
            this.cboCertificado.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCertificado.Location = new System.Drawing.Point(85, 42);
            this.cboCertificado.Name = "cboCertificado";
            this.cboCertificado.Size = new System.Drawing.Size(380, 21);
            this.cboCertificado.TabIndex = 1;
            // 
            // cmdOK
            // 
            this.cmdOK.Location = new System.Drawing.Point(309, 78);
            this.cmdOK.Name = "cmdOK";
            this.cmdOK.Size = new System.Drawing.Size(75, 25);
            this.cmdOK.TabIndex = 2;
            this.cmdOK.Text = "OK";
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // cmdCancelar
            // 
            this.cmdCancelar.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancelar.Location = new System.Drawing.Point(390, 78);
            this.cmdCancelar.Name = "cmdCancelar";
            this.cmdCancelar.Size = new System.Drawing.Size(75, 25);
            this.cmdCancelar.TabIndex = 3;
            this.cmdCancelar.Text = "Cancelar";
            // 
            // Escolhe_Certificado
            // 
            this.AcceptButton = this.cmdOK;
            this.CancelButton = this.cmdCancelar;
            this.ClientSize = new System.Drawing.Size(477, 115);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboServidor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboCertificado);
            this.Controls.Add(this.cmdOK);
            this.Controls.Add(this.cmdCancelar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Escolhe_Certificado";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Servidor e Certificado Digital";
            this.Load += new System.EventHandler(this.Escolhe_Certificado_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Escolhe_Certificado_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private void Escolhe_Certificado_Load(object sender, EventArgs e)
        {
            Servidores pServidores = new Servidores();
            pServidores.PopulaItems(cboServidor.Items, iAmb);
            cboServidor.SelectedItem = sServ;

            // With any other TipoCert the certificate list stays empty and disabled, so CerfOut
            // comes back empty.
            cboCertificado.Enabled = (TipoCert == 1);
            if (TipoCert == 1)
            {
                X509Store oX509Store = new X509Store("My", StoreLocation.CurrentUser);
                try
                {
                    oX509Store.Open(OpenFlags.ReadOnly);
                    foreach (X509Certificate2 Cert in oX509Store.Certificates)
                    {
                        // Only the Subject text is listed, so CerfOut returns that text rather
                        // than a certificate object.
                        cboCertificado.Items.Add(Cert.Subject);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Não foi possivel ler os certificados: " + ex.Message);
                }
                finally
                {
                    // Runs even when Open throws, after the error message.
                    oX509Store.Close();
                }
                if (cboCertificado.Items.Count > 0)
                    cboCertificado.SelectedIndex = 0;
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // Text is empty when nothing is selected.
            sServ = cboServidor.Text;
            CerfOut = cboCertificado.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Catches Cancel, Esc and the window's close box alike; only the OK path keeps the values.
        /// </summary>
        private void Escolhe_Certificado_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                sServ = "";
                CerfOut = "";
            }
        }
    }
}
