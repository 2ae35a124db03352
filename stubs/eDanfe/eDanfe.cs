// Substituto do eDanfe.exe, o programa à parte que imprime o DANFE no "modo antigo" e que não
// está disponível aqui: só abre e diz o que é, para o modo antigo do gerenciador rodar.
using System;
using System.Windows.Forms;

namespace eDanfe
{
    static class Programa
    {
        [STAThread]
        static void Main()
        {
            Form janela = new Form();
            janela.Text = "eDanfe";
            janela.ClientSize = new System.Drawing.Size(420, 80);
            janela.StartPosition = FormStartPosition.CenterScreen;
            Label aviso = new Label();
            aviso.Dock = DockStyle.Fill;
            aviso.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            aviso.Text = "eDanfe (substituto): a impressão do DANFE no modo antigo não está disponível nesta instalação.";
            janela.Controls.Add(aviso);
            Application.Run(janela);
        }
    }
}
