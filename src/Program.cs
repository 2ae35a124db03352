using System;
using System.Windows.Forms;

namespace Nota_Fiscal_Eletronica
{
    static class Program
    {
        /// <summary>
        /// Inicia o gerenciador; com o argumento "auto" o envio automático começa ao carregar.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Menu(args.Length > 0 && args[0] == "auto"));
        }
    }
}
