/*
 * A resizable window that collects messages in a read-only multiline text box filling the form.
 * Publicar appends one line each time. Closing by the user is turned into hiding, so the instance
 * and its accumulated text survive.
 */
using System;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Janela de mensagens das operações. Fechar só esconde, para o Menu mostrar de novo.
    /// </summary>
    public class Resultado : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox txtMensagem;

        public Resultado()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.txtMensagem = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtMensagem
            // 
            this.txtMensagem.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMensagem.Multiline = true;
            this.txtMensagem.Name = "txtMensagem";
            this.txtMensagem.ReadOnly = true;
            this.txtMensagem.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMensagem.TabIndex = 0;
            // 
            // Resultado
            // 
            this.ClientSize = new System.Drawing.Size(600, 350);
            this.Controls.Add(this.txtMensagem);
            this.Name = "Resultado";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Resultado";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Resultado_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Acrescenta uma linha e a mostra na hora.
        /// </summary>
        public void Publicar(string texto)
        {
            txtMensagem.AppendText(texto + Environment.NewLine);
            // Refresh repaints the box synchronously, so each line appears even while the caller
            // keeps the UI thread busy between calls.
            txtMensagem.Refresh();
        }

        private void Resultado_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only user closes are cancelled; other close reasons, such as application exit, pass
            // through, so shutdown is not blocked.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
