/*
 * Drives printing end to end through the Menu, as a user would. Each test builds a fresh database
 * and unsent notes with Ambiente, authorizes them against the local SEFAZ server that Ambiente
 * starts, and then presses cmdEmitir. It then checks the e-mails received by a local SMTP server,
 * the PDF attached to them and the database flags, or, in old mode, that the eDanfe process keeps
 * running. Message boxes are answered through RespostaMensagem.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using UglyToad.PdfPig;
using Xunit;
using static Nota_Fiscal_Eletronica.Tests.Ambiente;

namespace Nota_Fiscal_Eletronica.Tests
{
    public class EmissaoTests
    {
        /// <summary>
        /// O anexo PDF da mensagem, decodificado do base64 da sua parte MIME.
        /// </summary>
        static byte[] AnexoPdf(string texto)
        {
            // The PDF part's header is matched without regard to case, followed by a lazy skip to
            // the first blank line, which ends that part's headers. The captured run of base64
            // characters and line breaks stops at the first other character, such as the leading
            // dash of the next boundary.
            Match parte = Regex.Match(texto, @"(?i:content-type: application/pdf).*?\r?\n\r?\n([A-Za-z0-9+/=\r\n]+)", RegexOptions.Singleline);
            return Convert.FromBase64String(parte.Groups[1].Value.Replace("\r", "").Replace("\n", ""));
        }

        [Fact]
        public void Imprimir_envia_email_com_XML_e_PDF_e_abre_o_DANFE()
        {
            ServidorSmtp smtp = new ServidorSmtp();
            NovoBanco("INSERT INTO CD_CONFIG_DEFINE VALUES (17, '127.0.0.1'), (18, '" + smtp.Porta + "'), (19, 'nfe@empresa.example'), (20, 'senha'), (32, '0')",
                "INSERT INTO Cad_Cliente VALUES (1, 'CLIENTE EXEMPLO', 'cliente@exemplo.example'), (2, 'SEM EMAIL', '')");
            NovaNota(551000014);
            NovaNota(551000015);
            // Client 2 has an empty e-mail, so this note's message is expected to carry only the
            // second recipient, as checked further down.
            Sql("UPDATE Faturamento_NotaFiscal SET Cliente = 2 WHERE Código = 551000015");
            int abas = 0;
            Tela(() =>
            {
                Menu menu = AbreMenu(janela =>
                {
                    // Any modal window other than a message box or the certificate choice arrives
                    // here; the tab count of the last one seen must be 2.
                    abas = janela.Controls.OfType<TabControl>().Single().TabCount;
                    janela.Close();
                });
                Autoriza(menu, 551000014);
                Autoriza(menu, 551000015);
                RespostaMensagem = DialogResult.Yes;
                Seleciona(menu, 551000014, 551000015);
                Clica(menu, "cmdEmitir");
            });
            Assert.Equal(2, abas);
            // Only this question may appear: transmitting, consulting and printing must show no
            // other message box.
            Assert.Equal(new[] { "Deseja enviar o arquivo XML da NFe e o DANFE em PDF para o e-mail dos clientes agora?" }, Mensagens);
            ServidorSmtp.Mensagem cliente = smtp.Recebidas.Single(m => m.Para.Contains("cliente@exemplo.example"));
            Assert.Equal(new[] { "cliente@exemplo.example", "backup@nfe-empresa.example" }, cliente.Para);
            Assert.Equal(new[] { "backup@nfe-empresa.example" }, smtp.Recebidas.Single(m => m != cliente).Para);
            Assert.Contains("content-type: application/octet-stream", cliente.Texto);
            using (PdfDocument pdf = PdfDocument.Open(AnexoPdf(cliente.Texto)))
            {
                string pagina = string.Join(" ", pdf.GetPages().Select(p => p.Text));
                Assert.Contains(Chave(551000014), pagina.Replace(" ", ""));
                Assert.Contains("10.00", pagina);
            }
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM Faturamento_NotaFiscal WHERE chkEmitir AND NFe_stDanfe"));
        }

        [Fact]
        public void Impressao_modo_antigo_abre_o_eDanfe()
        {
            NovoBanco();
            NovaNota(551000016);
            Tela(() =>
            {
                Menu menu = AbreMenu();
                Autoriza(menu, 551000016);
                RespostaMensagem = DialogResult.No;
                Campo<CheckBox>(menu, "chkAntigo").Checked = true;
                Seleciona(menu, 551000016);
                Clica(menu, "cmdEmitir");
                Process eDanfe = Campo<Process>(menu, "eDanfe");
                System.Threading.Thread.Sleep(1000);
                // The process must still be running a second later, so the program it started
                // stays open until it is killed here.
                Assert.False(eDanfe.HasExited);
                eDanfe.Kill();
            });
            Assert.Single(Mensagens);
        }
    }
}
