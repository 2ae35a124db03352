/*
 * Sends signed correction-letter and cancellation events for one invoice to SEFAZ and queries the
 * invoice's status there. It uses the Access database siem.mdb for invoice data and event history.
 * On load, the invoice code from the constructor yields the access key and protocol, which every
 * later query, event and request relies on, and the recorded events fill the grid. Sending builds
 * the event XML, signs it with oCertificado, wraps it into a batch file through Lote, posts it to
 * the server picked from the code's prefix, then saves the response and records the event.
 */
using System;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// Eventos de uma nota autorizada: carta de correção (110110), cancelamento (110111) e
    /// consulta da situação da nota na SEFAZ.
    /// </summary>
    public class CCe_Consulta : System.Windows.Forms.Form
    {
        #region Definição dos campos

        private System.Windows.Forms.Label lblNota;
        private System.Windows.Forms.Label lblChave;
        private System.Windows.Forms.Label lblProtocolo;
        private System.Windows.Forms.DataGridView listEventos;
        private System.Windows.Forms.RadioButton optCorrecao;
        private System.Windows.Forms.RadioButton optCancelamento;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtTexto;
        private System.Windows.Forms.Button cmdEnviar;
        private System.Windows.Forms.Button cmdConsultar;
        private System.Windows.Forms.Label lblRetorno;

        /// <summary>
        /// Written into the event XML as tpAmb and cOrgao and handed to the server clients built in
        /// Servidores_Configurado and ServidorNFC_Configurado.
        /// </summary>
        public int iAmbiente = 2;
        public int iEstado = 35;
        public X509Certificate2 oCertificado;
        public string sEstado = "";
        public ServUF nServidor;

        /// <summary>
        /// pChave and pProtocolo stay empty until the load step reads them; the key then feeds the
        /// XML, the file names and every event query.
        /// </summary>
        private string pNota = "";
        private string pChave = "";
        private string pProtocolo = "";
        /// <summary>
        /// Dados fills {0} with the application's startup folder, so the database file is looked
        /// for next to the executable.
        /// </summary>
        private const string strConexao = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source='{0}\\siem.mdb';Persist Security Info=True;Jet OLEDB:Database Password=DB_PASSWORD";

        /// <param name="nota">Código da nota; vazio quando ela não está autorizada nem cancelada.</param>
        public CCe_Consulta(string nota)
        {
            InitializeComponent();
            pNota = nota;
        }

        private void InitializeComponent()
        {
            this.lblNota = new System.Windows.Forms.Label();
            this.lblChave = new System.Windows.Forms.Label();
            this.lblProtocolo = new System.Windows.Forms.Label();
            this.listEventos = new System.Windows.Forms.DataGridView();
            this.optCorrecao = new System.Windows.Forms.RadioButton();
            this.optCancelamento = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.txtTexto = new System.Windows.Forms.TextBox();
            this.cmdEnviar = new System.Windows.Forms.Button();
            this.cmdConsultar = new System.Windows.Forms.Button();
            this.lblRetorno = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.listEventos)).BeginInit();
            this.SuspendLayout();
            // 
            // lblNota, lblChave, lblProtocolo
            // 
            this.lblNota.AutoSize = true;
            this.lblNota.Location = new System.Drawing.Point(12, 12);
            this.lblNota.Name = "lblNota";
            this.lblChave.AutoSize = true;
            this.lblChave.Location = new System.Drawing.Point(12, 32);
            this.lblChave.Name = "lblChave";
            this.lblProtocolo.AutoSize = true;
            this.lblProtocolo.Location = new System.Drawing.Point(12, 52);
            this.lblProtocolo.Name = "lblProtocolo";
            // 
            // listEventos
            // 
            this.listEventos.AllowUserToAddRows = false;
            this.listEventos.AllowUserToDeleteRows = false;
            this.listEventos.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.listEventos.Location = new System.Drawing.Point(12, 75);
            this.listEventos.Name = "listEventos";
            this.listEventos.ReadOnly = true;
            this.listEventos.Size = new System.Drawing.Size(520, 110);
            this.listEventos.TabIndex = 0;
            // 
            // optCorrecao
            // 
            this.optCorrecao.AutoSize = true;
            this.optCorrecao.Checked = true;
            this.optCorrecao.Location = new System.Drawing.Point(12, 195);
            this.optCorrecao.Name = "optCorrecao";
            this.optCorrecao.TabIndex = 1;
            this.optCorrecao.Text = "Carta de correção";
            // 
            // optCancelamento
            // 
            this.optCancelamento.AutoSize = true;
            this.optCancelamento.Location = new System.Drawing.Point(180, 195);
            this.optCancelamento.Name = "optCancelamento";
            this.optCancelamento.TabIndex = 2;
            this.optCancelamento.Text = "Cancelamento";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 222);
            this.label1.Name = "label1";
            this.label1.Text = "Correção / justificativa:";
            // 
            // txtTexto
            // 
            this.txtTexto.Location = new System.Drawing.Point(12, 240);
            this.txtTexto.Multiline = true;
            this.txtTexto.Name = "txtTexto";
            this.txtTexto.Size = new System.Drawing.Size(520, 60);
            this.txtTexto.TabIndex = 3;
            // 
            // cmdEnviar
            // 
            this.cmdEnviar.Location = new System.Drawing.Point(276, 310);
            this.cmdEnviar.Name = "cmdEnviar";
            this.cmdEnviar.Size = new System.Drawing.Size(125, 30);
            this.cmdEnviar.TabIndex = 4;
            this.cmdEnviar.Text = "Enviar evento";
            this.cmdEnviar.Click += new System.EventHandler(this.cmdEnviar_Click);
            // 
            // cmdConsultar
            // 
            this.cmdConsultar.Location = new System.Drawing.Point(407, 310);
            this.cmdConsultar.Name = "cmdConsultar";
            this.cmdConsultar.Size = new System.Drawing.Size(125, 30);
            this.cmdConsultar.TabIndex = 5;
            this.cmdConsultar.Text = "Consultar situação";
            this.cmdConsultar.Click += new System.EventHandler(this.cmdConsultar_Click);
            // 
            // lblRetorno
            // 
            this.lblRetorno.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblRetorno.Location = new System.Drawing.Point(12, 350);
            this.lblRetorno.Name = "lblRetorno";
            this.lblRetorno.Size = new System.Drawing.Size(520, 40);
            // 
            // CCe_Consulta
            // 
            this.ClientSize = new System.Drawing.Size(544, 402);
            this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblNota, this.lblChave, this.lblProtocolo, this.listEventos,
                this.optCorrecao, this.optCancelamento, this.label1, this.txtTexto, this.cmdEnviar, this.cmdConsultar, this.lblRetorno });
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "CCe_Consulta";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Evento (CCe/Canc) e Consulta da NFe";
            this.Load += new System.EventHandler(this.CCe_Consulta_Load);
            ((System.ComponentModel.ISupportInitialize)(this.listEventos)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Builds a fresh DadosAccess per statement, binding the ? placeholders in sql to valores
        /// by position; the caller then runs Get_DS, Exec_SQL or Exec_MAX on it.
        /// </summary>
        private DadosAccess Dados(string sql, params object[] valores)
        {
            DadosAccess pAccessDados = new DadosAccess();
            pAccessDados.strConexao = string.Format(strConexao, Application.StartupPath);
            pAccessDados.strSelecao = sql;
            pAccessDados.Parametros = valores;
            return pAccessDados;
        }

        private void CCe_Consulta_Load(object sender, EventArgs e)
        {
            // An empty code disables both actions and skips reading the database.
            if (pNota.Length == 0)
            {
                lblNota.Text = "Selecione uma nota autorizada ou cancelada.";
                cmdEnviar.Enabled = false;
                cmdConsultar.Enabled = false;
                return;
            }
            try
            {
                // If no row matches, Rows[0] throws and the catch leaves pChave and pProtocolo
                // empty, yet the labels and grid are still filled below.
                DataTable pNotaTable = Dados("SELECT NFe_Chave, NFe_Protocolo FROM Faturamento_NotaFiscal WHERE Código = ?", pNota).Get_DS().Tables[0];
                pChave = pNotaTable.Rows[0]["NFe_Chave"].ToString();
                pProtocolo = pNotaTable.Rows[0]["NFe_Protocolo"].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Não foi possivel ler a nota: " + ex.Message);
            }
            lblNota.Text = "Nota: " + pNota;
            lblChave.Text = "Chave de acesso: " + pChave;
            lblProtocolo.Text = "Protocolo: " + pProtocolo;
            ListaEventos();
        }

        private void ListaEventos()
        {
            // Rows appear in insertion order and include rejected events, since AUTORIZADO is
            // shown as a column, not used as a filter.
            DataSet pDataSet = Dados("SELECT TIPO_EVENTO, SEQUENCIA, AUTORIZADO, arqCC FROM FATURAMENTO_EVENTO WHERE CHAVE_NFE = ? ORDER BY ID", pChave).Get_DS();
            if (pDataSet.Tables.Count > 0)
                listEventos.DataSource = pDataSet.Tables[0];
        }

        #region Envio do evento

        private void cmdEnviar_Click(object sender, EventArgs e)
        {
            string pTexto = txtTexto.Text.Trim();
            // Correction sends event type 110110 and cancellation sends 110111.
            string tpEvento = optCorrecao.Checked ? "110110" : "110111";
            if (pTexto.Length == 0)
            {
                MessageBox.Show(optCorrecao.Checked ? "Informe o texto da correção!" : "Informe a justificativa do cancelamento!");
                return;
            }
            // Re-enabled after both the success and the error path, so the button is off only
            // while the send runs.
            cmdEnviar.Enabled = false;
            try
            {
                lblRetorno.Text = EnviarEvento(tpEvento, pTexto);
                ListaEventos();
            }
            catch (Exception ex)
            {
                lblRetorno.Text = "Ocorreu um erro no envio do evento: " + ex.Message;
            }
            cmdEnviar.Enabled = true;
        }

        /// <summary>
        /// Returns the text shown in lblRetorno: a message when it stops early, or cStat plus
        /// xMotivo. Exceptions from XML, signing, files or the web call propagate to
        /// cmdEnviar_Click.
        /// </summary>
        private string EnviarEvento(string tpEvento, string pTexto)
        {
            // Próxima sequência deste tipo de evento para a nota
            long nSeqEvento = Dados("SELECT MAX(SEQUENCIA) FROM FATURAMENTO_EVENTO WHERE CHAVE_NFE = ? AND TIPO_EVENTO = ? AND AUTORIZADO = true", pChave, tpEvento).Exec_MAX() + 1;
            // Only authorized events of the same type count, so a rejected attempt reuses its
            // sequence. For example, with authorized sequences 1 and 2 the next is 3 and the Id
            // becomes ID110110 + key + 03; PadLeft gives at least two digits, so 10 stays 10.
            string Id = "ID" + tpEvento + pChave + nSeqEvento.ToString().PadLeft(2, '0');

            string detEvento;
            if (tpEvento == "110110")
            {
                // The user text is escaped because the event is assembled as a string; the fixed
                // xCondUso text accompanies every correction.
                detEvento = "<descEvento>Carta de Correcao</descEvento><xCorrecao>" + System.Security.SecurityElement.Escape(pTexto) + "</xCorrecao>"
                    + "<xCondUso>A Carta de Correcao e disciplinada pelo paragrafo 1o-A do art. 7o do Convenio S/N, de 15 de dezembro de 1970 e pode ser utilizada para regularizacao de erro ocorrido na emissao de documento fiscal, desde que o erro nao esteja relacionado com: I - as variaveis que determinam o valor do imposto tais como: base de calculo, aliquota, diferenca de preco, quantidade, valor da operacao ou da prestacao; II - a correcao de dados cadastrais que implique mudanca do remetente ou do destinatario; III - a data de emissao ou de saida.</xCondUso>";
            }
            else
            {
                detEvento = "<descEvento>Cancelamento</descEvento><nProt>" + pProtocolo + "</nProt><xJust>" + System.Security.SecurityElement.Escape(pTexto) + "</xJust>";
            }

            // The CNPJ is cut from the access key itself, 14 characters from index 6.
            string pEvento = "<evento xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"1.00\"><infEvento Id=\"" + Id + "\">"
                + "<cOrgao>" + iEstado + "</cOrgao><tpAmb>" + iAmbiente + "</tpAmb><CNPJ>" + pChave.Substring(6, 14) + "</CNPJ><chNFe>" + pChave + "</chNFe>"
                + "<dhEvento>" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz") + "</dhEvento><tpEvento>" + tpEvento + "</tpEvento>"
                + "<nSeqEvento>" + nSeqEvento + "</nSeqEvento><verEvento>1.00</verEvento>"
                + "<detEvento versao=\"1.00\">" + detEvento + "</detEvento></infEvento></evento>";

            XmlDocument pDoc = new XmlDocument();
            pDoc.LoadXml(pEvento);

            // Assinatura do XML
            Reference pRef = new Reference();
            // The reference targets the infEvento Id attribute, so only that element is digested;
            // the enveloped transform leaves out the Signature appended later.
            pRef.Uri = "#" + Id;
            pRef.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            pRef.AddTransform(new XmlDsigC14NTransform());
            // Assinatura da NF-e: RSA-SHA1 com resumo SHA1 (o padrão do framework atual é SHA256)
            pRef.DigestMethod = SignedXml.XmlDsigSHA1Url;

            SignedXml pXml = new SignedXml(pDoc);
            // The certificate's private key signs, and the certificate itself goes into KeyInfo
            // with the signature.
            pXml.SigningKey = oCertificado.PrivateKey;
            pXml.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            pXml.AddReference(pRef);
            pXml.ComputeSignature();

            KeyInfo pKeyInfo = new KeyInfo();
            pKeyInfo.AddClause(new KeyInfoX509Data(oCertificado));
            pXml.KeyInfo = pKeyInfo;

            // ImportNode brings the Signature element into pDoc, where it becomes the last child
            // of evento.
            pDoc.DocumentElement.AppendChild(pDoc.ImportNode(pXml.GetXml(), true));

            // Files go to NFe\<code>\ under the startup folder; names join key, event type and the
            // unpadded sequence, e.g. key + 110110 + 3 + -ass-eve.xml.
            string pPasta = Application.StartupPath + "\\NFe\\" + pNota + "\\";
            string arqEvento = pPasta + pChave + tpEvento + nSeqEvento + "-ass-eve.xml";
            string arqRetorno = pPasta + pChave + tpEvento + nSeqEvento + "-ret-eve.xml";
            if (!System.IO.Directory.Exists(pPasta)) System.IO.Directory.CreateDirectory(pPasta);
            XmlTextWriter txtWriter = new XmlTextWriter(arqEvento, new System.Text.UTF8Encoding(false));
            pDoc.WriteTo(txtWriter);
            txtWriter.Close();

            string arqLote = Lote.EnvelopaCCe(arqEvento, pNota, pChave);
            // A missing batch file stops the send before anything is recorded.
            if (!System.IO.File.Exists(arqLote))
                return "Não foi possivel gerar o lote do evento!";
            XmlDocument pLote = new XmlDocument();
            pLote.Load(arqLote);

            string pRetorno = "";
            // Codes starting with 55 go through Servidores with nServidor; any other code goes
            // through ServidorNFC with sEstado.
            if (pNota.StartsWith("55"))
                pRetorno = Servidores_Configurado().Evento(pLote.OuterXml);
            else
                pRetorno = ServidorNFC_Configurado().Evento(pLote.OuterXml);
            if (pRetorno.Length == 0)
                return "Não foi possivel obter a resposta! (retorno em branco)";
            // The raw response is saved before parsing, so it stays on disk even if LoadXml
            // throws.
            System.IO.File.WriteAllText(arqRetorno, pRetorno);

            XmlDocument pRet = new XmlDocument();
            pRet.LoadXml(pRetorno);
            XmlNodeList pInf = pRet.GetElementsByTagName("infEvento", "http://www.portalfiscal.inf.br/nfe");
            // The first infEvento in the NFe namespace holds the result; without one, cStat and
            // xMotivo are searched from the root.
            XmlElement pResposta = pInf.Count > 0 ? (XmlElement)pInf[0] : pRet.DocumentElement;
            string cStat = Texto(pResposta, "cStat");
            // Any other cStat, including an empty one, records the event as not authorized.
            bool bAutorizado = (cStat == "135" || cStat == "136");

            string sGravado = Dados("INSERT INTO FATURAMENTO_EVENTO (CHAVE_NFE, TIPO_EVENTO, SEQUENCIA, arqCC, arqPermissao, AUTORIZADO) VALUES (?, ?, ?, ?, ?, ?)",
                pChave, tpEvento, nSeqEvento, arqEvento, arqRetorno, bAutorizado).Exec_SQL();
            // A failed insert is reported, but the SEFAZ result is still returned.
            if (sGravado != "OK")
                MessageBox.Show("Não foi possivel gravar o evento no banco de dados! " + sGravado);
            // Only an authorized cancellation marks the invoice as cancelled.
            if (bAutorizado && tpEvento == "110111")
            {
                Dados("UPDATE Faturamento_NotaFiscal SET Cancelado = true WHERE Código = ?", pNota).Exec_SQL();
            }
            return cStat + " " + Texto(pResposta, "xMotivo");
        }

        #endregion

        #region Consulta da situação

        private void cmdConsultar_Click(object sender, EventArgs e)
        {
            try
            {
                string pPedido = "<consSitNFe xmlns=\"http://www.portalfiscal.inf.br/nfe\" versao=\"3.10\"><tpAmb>" + iAmbiente + "</tpAmb><xServ>CONSULTAR</xServ><chNFe>" + pChave + "</chNFe></consSitNFe>";
                string pRetorno;
                if (pNota.StartsWith("55"))
                    pRetorno = Servidores_Configurado().Consulta(pPedido);
                else
                    pRetorno = ServidorNFC_Configurado().Consulta(pPedido);
                if (pRetorno.Length == 0)
                {
                    lblRetorno.Text = "Não foi possivel obter a resposta! (retorno em branco)";
                    return;
                }
                XmlDocument pRet = new XmlDocument();
                pRet.LoadXml(pRetorno);
                lblRetorno.Text = Texto(pRet.DocumentElement, "cStat") + " " + Texto(pRet.DocumentElement, "xMotivo");
            }
            catch (Exception ex)
            {
                lblRetorno.Text = "Ocorreu um erro na consulta: " + ex.Message;
            }
        }

        #endregion

        /// <summary>
        /// Each call builds a new client with server, state code and certificate; nothing is kept
        /// between calls.
        /// </summary>
        private Servidores Servidores_Configurado()
        {
            Servidores Servidor = new Servidores();
            Servidor.Servidor = nServidor;
            Servidor.iEstado = iEstado.ToString();
            Servidor.Certifica(oCertificado);
            return Servidor;
        }

        private ServidorNFC ServidorNFC_Configurado()
        {
            ServidorNFC ServidorC = new ServidorNFC();
            ServidorC.iEstado = iEstado.ToString();
            // Como no Menu, o estado é definido antes do ambiente: assim "SP-Teste" e semelhantes
            // escolhem o servidor de homologação.
            ServidorC.DefineEstado(sEstado);
            ServidorC.iAmbiente = iAmbiente;
            ServidorC.Certifica(oCertificado);
            return ServidorC;
        }

        /// <summary>
        /// Takes the first descendant with that local name in the NFe namespace, or returns an
        /// empty string when none exists.
        /// </summary>
        private static string Texto(XmlElement pElemento, string pNome)
        {
            XmlNodeList pNos = pElemento.GetElementsByTagName(pNome, "http://www.portalfiscal.inf.br/nfe");
            return pNos.Count > 0 ? pNos[0].InnerText : "";
        }
    }
}
