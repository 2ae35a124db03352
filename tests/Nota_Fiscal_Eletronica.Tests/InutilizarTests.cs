/*
 * Exercises the number-voiding window. Preenche fills its text boxes in screen order and confirms.
 * Each test opens the menu with that callback, clicks btInutilizar, and then checks the messages
 * shown and the rows in the voided-range table. The main test runs three rounds on one database
 * and clears the shared Mensagens list between rounds, so row counts accumulate across the rounds.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Nota_Fiscal_Eletronica.Tests.Ambiente;

namespace Nota_Fiscal_Eletronica.Tests
{
    public class InutilizarTests
    {
        /// <summary>
        /// Preenche a janela Inutilizar com os campos dados (na ordem da tela) e confirma.
        /// </summary>
        static Action<Form> Preenche(params string[] valores)
        {
            return janela =>
            {
                string[] campos = { "txtCNPJ", "txtUF", "txtModelo", "txtSerie", "txtNFInicial", "txtNFFinal", "txtJustificativa" };
                for (int i = 0; i < valores.Length; i++)
                    Campo<TextBox>(janela, campos[i]).Text = valores[i];
                janela.AcceptButton.PerformClick();
            };
        }

        [Fact]
        public void Inutiliza_faixa_registra_protocolo_e_cancela_a_nota()
        {
            // Note 651000007 and its stock movement 90 are the records expected to change.
            // Movement 91 belongs to note 551000001 and must keep its values.
            NovoBanco("INSERT INTO Faturamento_NotaFiscal (Código, Nome, DataEmissao, NFe_Chave, NFe_ArquivoXML) VALUES (651000007, 'X', '" + Hoje + "', 'k', 'a.xml')",
                "INSERT INTO Estoque_Movimento VALUES (90, 3, 5, 15), (91, 1, 2, 2)",
                "INSERT INTO Faturamento_NotaFiscal_movimento (NotaFiscal, ESTOQUE) VALUES (651000007, 90), (551000001, 91)");
            Tela(() =>
            {
                Menu menu = AbreMenu(Preenche("12345678000195", "35", "65", "1", "7", "9", "Numeracao pulada pelo sistema"));
                Clica(menu, "btInutilizar");
                Assert.Equal(new[] { "Nota fiscal eletrônica inutilizada com sucesso!" }, Mensagens);
                // The single listed row is expected in the cancelled colour once its number has
                // been voided.
                Assert.Equal(Color(menu), System.Drawing.Color.FromArgb(255, 255, 128));
            });
            Assert.Equal("65|1|7|9", Sql("SELECT Modelo || '|' || Serie || '|' || NumeroInicial || '|' || NumeroFinal FROM Faturamento_NotaFiscal_Inutilizada"));
            // A successful round stores a 15-digit protocol together with a non-empty DtHora.
            Assert.Matches("^[0-9]{15}$", (string)Sql("SELECT Protocolo FROM Faturamento_NotaFiscal_Inutilizada WHERE DtHora <> ''"));
            Assert.Equal(true, Sql("SELECT Cancelado FROM Faturamento_NotaFiscal WHERE Código = 651000007"));
            // Movement 90 has quantity, unit value and total zeroed, while 91 keeps 1|2|2. Replace
            // drops the ".0" suffix so real-typed values compare as integers, for example "0.0"
            // becomes "0".
            Assert.Equal("0|0|0 1|2|2", Sql("SELECT group_concat(Quantidade || '|' || Valor_Unitario || '|' || Valor_Total, ' ') FROM (SELECT * FROM Estoque_Movimento ORDER BY Movimento)").ToString().Replace(".0", ""));

            Mensagens.Clear();
            Tela(() =>
            {
                // Second round: model 55, a single number 20 and an empty justification still
                // succeed.
                Menu menu = AbreMenu(Preenche("12345678000195", "35", "55", "1", "20", "20", ""));
                Clica(menu, "btInutilizar");
                Assert.Equal(new[] { "Nota fiscal eletrônica inutilizada com sucesso!" }, Mensagens);
            });
            // One row per round so far, one for model 65 and one for model 55.
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM Faturamento_NotaFiscal_Inutilizada WHERE Modelo = '55' OR Modelo = '65'"));

            // O SCAN (contingência) não tem serviço de inutilização: a falha é mostrada
            Mensagens.Clear();
            // The third round switches NFE_AMBIENTE to '1' and opens the menu with server SCAN.
            // Only the error prefix is asserted, and the row count staying at two shows the
            // failure wrote nothing.
            Sql("UPDATE CD_Configura SET NFE_AMBIENTE = '1'");
            Tela(() =>
            {
                Menu menu = AbreMenu(Preenche("12345678000195", "35", "55", "1", "30", "30", ""), "SCAN");
                Clica(menu, "btInutilizar");
                Assert.StartsWith("Ocorreu o erro ao inutilizar Nota Fiscal: ", Assert.Single(Mensagens));
            });
            Assert.Equal(2L, Sql("SELECT COUNT(*) FROM Faturamento_NotaFiscal_Inutilizada"));
        }

        static System.Drawing.Color Color(Menu menu)
        {
            return Campo<DataGridView>(menu, "listNota").Rows[0].Cells[0].Style.BackColor;
        }

        [Fact]
        public void Dados_invalidos_param_antes_do_envio()
        {
            // Each case breaks one rule in turn: empty UF, model 57 (only 55 or 65 are accepted),
            // initial number 0, and a final number below the initial one (9 then 7). The
            // justification is omitted, so only six fields are filled.
            string[][] casos =
            {
                new[] { "12345678000195", "", "65", "1", "7", "9" },
                new[] { "12345678000195", "35", "57", "1", "7", "9" },
                new[] { "12345678000195", "35", "65", "1", "0", "9" },
                new[] { "12345678000195", "35", "65", "1", "9", "7" },
            };
            NovoBanco();
            foreach (string[] caso in casos)
            {
                Tela(() =>
                {
                    Menu menu = AbreMenu(Preenche(caso));
                    Clica(menu, "btInutilizar");
                });
            }
            // One message per case, in case order. Nothing reaches the NFe folder or the table.
            Assert.Equal(new[] { "Código da UF invalida!", "Modelo invalido! Informe 55 para NFe ou 65 para NFC-e.", "NF inicial invalida!", "NF final invalida!" }, Mensagens);
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(Pasta, "NFe")));
            Assert.Equal(0L, Sql("SELECT COUNT(*) FROM Faturamento_NotaFiscal_Inutilizada"));
        }
    }
}
