/*
 * Runs a minimal SMTP server on loopback for tests. The constructor binds to port 0 so the system
 * picks a free port, publishes it in Porta and starts a background thread that serves one
 * connection at a time. Each DATA block becomes a Mensagem holding the recipients gathered since
 * the previous block, and is appended to Recebidas under a lock on that list, so readers on other
 * threads can lock the same list.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Nota_Fiscal_Eletronica.Tests
{
    /// <summary>
    /// Servidor SMTP mínimo em 127.0.0.1 que guarda as mensagens recebidas (destinatários e texto).
    /// </summary>
    class ServidorSmtp
    {
        public class Mensagem { public List<string> Para = new List<string>(); public string Texto = ""; }

        public List<Mensagem> Recebidas = new List<Mensagem>();
        public int Porta;
        /// <summary>
        /// Port 0 lets the system assign a free port, which is read back after Start.
        /// </summary>
        TcpListener Ouvinte = new TcpListener(IPAddress.Loopback, 0);

        public ServidorSmtp()
        {
            Ouvinte.Start();
            Porta = ((IPEndPoint)Ouvinte.LocalEndpoint).Port;
            // As a background thread it does not keep the test process alive once the tests
            // finish.
            new Thread(Atende) { IsBackground = true }.Start();
        }

        void Atende()
        {
            while (true)
            {
                // Clients are served one after another, so a second connection waits until the
                // first one closes.
                using (TcpClient cliente = Ouvinte.AcceptTcpClient())
                using (StreamReader leitor = new StreamReader(cliente.GetStream(), Encoding.ASCII))
                using (StreamWriter escritor = new StreamWriter(cliente.GetStream(), Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
                {
                    Mensagem atual = new Mensagem();
                    escritor.WriteLine("220 teste");
                    string linha;
                    while ((linha = leitor.ReadLine()) != null)
                    {
                        // Commands are matched on an uppercased copy, while the address is cut
                        // from the original line after the eight characters of "RCPT TO:" and
                        // stripped of spaces and angle brackets, so "RCPT TO:<x>" gives "x".
                        string comando = linha.ToUpperInvariant();
                        if (comando.StartsWith("EHLO")) { escritor.WriteLine("250-teste"); escritor.WriteLine("250 OK"); }
                        else if (comando.StartsWith("RCPT TO:")) { atual.Para.Add(linha.Substring(8).Trim(' ', '<', '>')); escritor.WriteLine("250 OK"); }
                        else if (comando == "DATA")
                        {
                            escritor.WriteLine("354 fim com .");
                            StringBuilder texto = new StringBuilder();
                            while ((linha = leitor.ReadLine()) != null && linha != ".") texto.AppendLine(linha);
                            atual.Texto = texto.ToString();
                            lock (Recebidas) Recebidas.Add(atual);
                            // A fresh Mensagem makes the next message start with no recipients.
                            atual = new Mensagem();
                            escritor.WriteLine("250 OK");
                        }
                        else if (comando == "QUIT") { escritor.WriteLine("221 tchau"); break; }
                        else escritor.WriteLine("250 OK");
                    }
                }
            }
        }
    }
}
