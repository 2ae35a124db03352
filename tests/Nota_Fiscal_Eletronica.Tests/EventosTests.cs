/*
 * Drives the note event window through UI helpers and checks both what is shown and what is
 * stored. Eventos builds a callback that, for each type/text pair, picks the correction or
 * cancellation option, types the text and sends it, recording the return label each time. It then
 * queries the note and closes the window. Each test prepares a fresh database and note, authorizes
 * and selects it in the menu, and opens the event window with cmdEvento. The callback passed to
 * AbreMenu handles that window and fills the shared retornos list, which the assertions read after
 * Tela returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Nota_Fiscal_Eletronica.Tests.Ambiente;

namespace Nota_Fiscal_Eletronica.Tests
{
    public class EventosTests
    {
        /// <summary>
        /// Na janela de eventos, envia cada evento (tipo, texto) e depois consulta a nota;
        /// guarda o retorno mostrado após cada um.
        /// </summary>
        static Action<Form> Eventos(List<string> retornos, params string[] eventos)
        {
            return janela =>
            {
                for (int i = 0; i < eventos.Length; i += 2)
                {
                    Campo<RadioButton>(janela, eventos[i] == "110110" ? "optCorrecao" : "optCancelamento").Checked = true;
                    Campo<TextBox>(janela, "txtTexto").Text = eventos[i + 1];
                    Clica(janela, "cmdEnviar");
                    retornos.Add(Campo<Label>(janela, "lblRetorno").Text);
                }
                // The query runs after all events, so the last recorded return reflects the note's
                // final state.
                Clica(janela, "cmdConsultar");
                retornos.Add(Campo<Label>(janela, "lblRetorno").Text);
                janela.Close();
            };
        }

        [Fact]
        public void Carta_de_correcao_cancelamento_e_consulta()
        {
            NovoBanco();
            NovaNota(551000010);
            List<string> retornos = new List<string>();
            Tela(() =>
            {
                // One correction then one cancellation, so three returns are expected: two for the
                // events and one for the query.
                Menu menu = AbreMenu(Eventos(retornos, "110110", "Corrige o endereco do destinatario", "110111", "Cliente desistiu da compra"));
                Autoriza(menu, 551000010);
                Seleciona(menu, 551000010);
                Clica(menu, "cmdEvento");
                Clica(menu, "btLocalizar");
                // After the cancellation and a new search, the row is expected in (255, 255, 128),
                // the colour ListaTests also expects for a cancelled note.
                Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 128), Campo<DataGridView>(menu, "listNota").Rows[0].Cells[0].Style.BackColor);
            });
            Assert.Equal(new[] { "135 Evento registrado e vinculado a NF-e", "135 Evento registrado e vinculado a NF-e", "101 Cancelamento de NF-e homologado" }, retornos);
            Assert.Empty(Mensagens);
            // Each event is stored once with sequence 1 and authorized flag 1, formatted as
            // type|sequence|authorized and joined by spaces.
            Assert.Equal("110110|1|1 110111|1|1", Sql("SELECT group_concat(TIPO_EVENTO || '|' || SEQUENCIA || '|' || AUTORIZADO, ' ') FROM FATURAMENTO_EVENTO WHERE CHAVE_NFE = '" + Chave(551000010) + "'"));
            Assert.Equal(true, Sql("SELECT Cancelado FROM Faturamento_NotaFiscal WHERE Código = 551000010"));
        }

        [Fact]
        public void Texto_vazio_e_recusado_antes_do_envio()
        {
            NovoBanco();
            NovaNota(551000011);
            List<string> retornos = new List<string>();
            Tela(() =>
            {
                // A single space and an empty string both count as missing text, so both sends are
                // refused with a message and no event row is written.
                Menu menu = AbreMenu(Eventos(retornos, "110110", " ", "110111", ""));
                Autoriza(menu, 551000011);
                Seleciona(menu, 551000011);
                Clica(menu, "cmdEvento");
            });
            Assert.Equal(new[] { "Informe o texto da correção!", "Informe a justificativa do cancelamento!" }, Mensagens);
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM FATURAMENTO_EVENTO"));
            // Only the last return is checked: after the refused sends, the query still reports
            // the note as plainly authorized.
            Assert.Equal("100 Autorizado o uso da NF-e", retornos.Last());
        }
    
        [Fact]
        public void Exportar_todos_XML_grava_notas_e_eventos_autorizados()
        {
            NovoBanco();
            NovaNota(551000012);
            NovaNota(551000013);
            string destino = Path.Combine(Pasta, "NFe", "exportados");
            Directory.CreateDirectory(destino);
            Tela(() =>
            {
                Menu menu = AbreMenu(janela =>
                {
                    // The callback branches on window type: the event window gets one correction,
                    // and any other window is confirmed through its accept button.
                    if (janela is CCe_Consulta)
                        Eventos(new List<string>(), "110110", "Corrige o endereco do destinatario")(janela);
                    else
                        janela.AcceptButton.PerformClick();
                });
                Autoriza(menu, 551000012);
                Seleciona(menu, 551000012);
                Clica(menu, "cmdEvento");
                // The destination is preset on the folder dialog field before button1 starts the
                // export, and the exported files are then looked for in that folder.
                Campo<FolderBrowserDialog>(menu, "Diretorio").SelectedPath = destino;
                Clica(menu, "button1");
            });
            string chave = Chave(551000012);
            // Only the authorized note 551000012 yields files; 551000013 was created but never
            // authorized and yields none. The event file name is the key plus 1101101, that is
            // type 110110 followed by sequence 1. Ordinal ordering makes the array order stable.
            Assert.Equal(new[] { chave + "-procNFe.xml", chave + "1101101-procEventoNFe.xml" }, Directory.GetFiles(destino).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal).ToArray());
            Assert.Contains("Operação concluida com sucesso!", Mensagens);
            System.Xml.XmlDocument proc = new System.Xml.XmlDocument();
            proc.Load(Path.Combine(destino, chave + "1101101-procEventoNFe.xml"));
            // The event process file must hold exactly evento followed by retEvento under its root
            // element.
            Assert.Equal(new[] { "evento", "retEvento" }, proc.DocumentElement.ChildNodes.Cast<System.Xml.XmlNode>().Select(n => n.LocalName).ToArray());
        }
    }
}
