// Substituto dos web services da SEFAZ (autorização, retorno, status, consulta, inutilização e
// eventos), que não se alcançam daqui. Escuta em 127.0.0.1 na porta dada e responde pelo formato
// SOAP 1.2 dos web services a qualquer endereço: confere a assinatura de cada documento, dá
// recibos e protocolos e guarda as notas e eventos aceitos, respondendo a partir deles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

namespace Sefaz
{
    public class ServidorSefaz
    {
        const string NS = "http://www.portalfiscal.inf.br/nfe";

        class Nota { public string nProt, digVal, dhRecbto; public bool Cancelada; }

        HttpListener Ouvinte = new HttpListener();
        Dictionary<string, string> Recibos = new Dictionary<string, string>();   // nRec -> protNFe do lote
        Dictionary<string, Nota> Notas = new Dictionary<string, Nota>();         // chave -> nota autorizada
        HashSet<string> Eventos = new HashSet<string>();                         // chave + tipo + sequência
        long Sequencia;
        string cUF;

        public static void Main(string[] args)
        {
            int porta = args.Length > 0 ? int.Parse(args[0]) : 8085;
            new ServidorSefaz().Inicia(porta);
            Console.WriteLine("Substituto da SEFAZ em http://127.0.0.1:" + porta + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Inicia(int porta)
        {
            // Plain HTTP on the loopback address only, with no client certificate; the SEFAZ web
            // services are reached over HTTPS and require the emitter's certificate on the TLS
            // connection.
            Ouvinte.Prefixes.Add("http://127.0.0.1:" + porta + "/");
            Ouvinte.Start();
            new Thread(Atende) { IsBackground = true }.Start();
        }

        void Atende()
        {
            while (Ouvinte.IsListening)
            {
                HttpListenerContext contexto;
                try { contexto = Ouvinte.GetContext(); }
                catch (HttpListenerException) { return; }
                // Every path is served and the message is routed by the root element inside
                // nfeDadosMsg; the SEFAZ has a separate address per service. The SOAP action from
                // the Content-Type only names the Result element.
                string metodo = Regex.Match(contexto.Request.ContentType ?? "", "action=\"?[^\"]*/([^/\"]+)\"?").Groups[1].Value;
                string corpo;
                try
                {
                    XmlDocument pedido = new XmlDocument();
                    pedido.PreserveWhitespace = true;
                    pedido.Load(contexto.Request.InputStream);
                    XmlElement dados = (XmlElement)pedido.GetElementsByTagName("nfeDadosMsg")[0];
                    XmlNodeList uf = pedido.GetElementsByTagName("cUF", dados.NamespaceURI);
                    string resposta;
                    lock (this)
                    {
                        cUF = uf.Count > 0 ? uf[0].InnerText : "35";
                        resposta = Processa((XmlElement)dados.SelectSingleNode("*"));
                    }
                    corpo = "<soap12:Body><" + metodo + "Result xmlns=\"" + dados.NamespaceURI + "\">" + resposta + "</" + metodo + "Result></soap12:Body>";
                }
                catch (Exception e)
                {
                    contexto.Response.StatusCode = 500;
                    corpo = "<soap12:Body><soap12:Fault><soap12:Code><soap12:Value>soap12:Sender</soap12:Value></soap12:Code><soap12:Reason><soap12:Text xml:lang=\"pt\">"
                        + System.Security.SecurityElement.Escape(e.Message) + "</soap12:Text></soap12:Reason></soap12:Fault></soap12:Body>";
                }
                byte[] saida = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap12:Envelope xmlns:soap12=\"http://www.w3.org/2003/05/soap-envelope\">" + corpo + "</soap12:Envelope>");
                contexto.Response.ContentType = "application/soap+xml; charset=utf-8";
                contexto.Response.OutputStream.Write(saida, 0, saida.Length);
                contexto.Response.Close();
            }
        }

        string Processa(XmlElement msg)
        {
            string tpAmb = Campo(msg, "tpAmb", "2");
            string cabecalho = E("tpAmb", tpAmb) + E("verAplic", "SEFAZ-SUBSTITUTO");
            // No message is validated against the schema here, unlike the SEFAZ, which rejects XML
            // outside the layout before looking at its content.
            switch (msg.LocalName)
            {
                case "consStatServ":
                    return Raiz("retConsStatServ", "3.10", cabecalho + E("cStat", "107") + E("xMotivo", "Servico em Operacao") + E("cUF", cUF) + E("dhRecbto", Agora()));

                case "enviNFe":
                    // O lote todo é recusado quando uma nota é de outra UF que a do web service
                    foreach (XmlElement nfe in msg.GetElementsByTagName("NFe", NS))
                        if (Campo(nfe, "cUF", cUF) != cUF)
                            return Raiz("retEnviNFe", "3.10", cabecalho + E("cStat", "226") + E("xMotivo", "Rejeicao: Codigo da UF do Emitente diverge da UF autorizadora") + E("cUF", cUF) + E("dhRecbto", Agora()));
                    string protocolos = "";
                    foreach (XmlElement nfe in msg.GetElementsByTagName("NFe", NS))
                    {
                        string chave = ((XmlElement)nfe.GetElementsByTagName("infNFe", NS)[0]).GetAttribute("Id").Substring(3);
                        string digVal = Campo(nfe, "DigestValue", "");
                        if (!AssinaturaValida(nfe))
                            protocolos += Protocolo(tpAmb, chave, Agora(), null, digVal, "297", "Rejeicao: Assinatura difere do calculado");
                        else if (Notas.ContainsKey(chave))
                            protocolos += Protocolo(tpAmb, chave, Agora(), null, digVal, "204", "Rejeicao: Duplicidade de NF-e");
                        else
                        {
                            Nota nota = new Nota { nProt = Numero("1"), digVal = digVal, dhRecbto = Agora() };
                            Notas[chave] = nota;
                            protocolos += Protocolo(tpAmb, chave, nota.dhRecbto, nota.nProt, digVal, "100", "Autorizado o uso da NF-e");
                        }
                    }
                    // Each note is judged as soon as the batch arrives, so a receipt looked up
                    // later is already processed; the SEFAZ processes batches afterwards and can
                    // answer that a batch is still being processed.
                    string nRec = Numero(cUF);
                    Recibos[nRec] = protocolos;
                    return Raiz("retEnviNFe", "3.10", cabecalho + E("cStat", "103") + E("xMotivo", "Lote recebido com sucesso") + E("cUF", cUF) + E("dhRecbto", Agora())
                        + E("infRec", E("nRec", nRec) + E("tMed", "1")));

                case "consReciNFe":
                    string recibo = Campo(msg, "nRec", "");
                    if (!Recibos.ContainsKey(recibo))
                        return Raiz("retConsReciNFe", "3.10", cabecalho + E("nRec", recibo) + E("cStat", "106") + E("xMotivo", "Rejeicao: Lote nao localizado") + E("cUF", cUF) + E("dhRecbto", Agora()));
                    return Raiz("retConsReciNFe", "3.10", cabecalho + E("nRec", recibo) + E("cStat", "104") + E("xMotivo", "Lote processado") + E("cUF", cUF) + E("dhRecbto", Agora()) + Recibos[recibo]);

                case "consSitNFe":
                    string chNFe = Campo(msg, "chNFe", "");
                    Nota situacao;
                    if (!Notas.TryGetValue(chNFe, out situacao))
                        return Raiz("retConsSitNFe", "3.10", cabecalho + E("cStat", "217") + E("xMotivo", "Rejeicao: NF-e nao consta na base de dados da SEFAZ") + E("cUF", cUF) + E("dhRecbto", Agora()) + E("chNFe", chNFe));
                    return Raiz("retConsSitNFe", "3.10", cabecalho + (situacao.Cancelada ? E("cStat", "101") + E("xMotivo", "Cancelamento de NF-e homologado") : E("cStat", "100") + E("xMotivo", "Autorizado o uso da NF-e"))
                        + E("cUF", cUF) + E("dhRecbto", Agora()) + E("chNFe", chNFe) + Protocolo(tpAmb, chNFe, situacao.dhRecbto, situacao.nProt, situacao.digVal, "100", "Autorizado o uso da NF-e"));

                case "inutNFe":
                    bool valida = AssinaturaValida(msg);
                    string inut = cabecalho + (valida ? E("cStat", "102") + E("xMotivo", "Inutilizacao de numero homologado") : E("cStat", "297") + E("xMotivo", "Rejeicao: Assinatura difere do calculado"))
                        + E("cUF", Campo(msg, "cUF", cUF)) + E("ano", Campo(msg, "ano", "")) + E("CNPJ", Campo(msg, "CNPJ", "")) + E("mod", Campo(msg, "mod", "")) + E("serie", Campo(msg, "serie", ""))
                        + E("nNFIni", Campo(msg, "nNFIni", "")) + E("nNFFin", Campo(msg, "nNFFin", "")) + E("dhRecbto", Agora()) + (valida ? E("nProt", Numero("1")) : "");
                    return Raiz("retInutNFe", "3.10", E("infInut", inut));

                case "envEvento":
                    string retornos = "";
                    foreach (XmlElement evento in msg.GetElementsByTagName("evento", NS))
                        retornos += Evento(evento, tpAmb);
                    return Raiz("retEnvEvento", "1.00", E("idLote", Campo(msg, "idLote", "")) + cabecalho + E("cOrgao", cUF) + E("cStat", "128") + E("xMotivo", "Lote de Evento Processado") + retornos);
            }
            throw new InvalidOperationException("Mensagem desconhecida: " + msg.LocalName);
        }

        string Evento(XmlElement evento, string tpAmb)
        {
            string chave = Campo(evento, "chNFe", ""), tipo = Campo(evento, "tpEvento", ""), seq = Campo(evento, "nSeqEvento", "");
            Nota nota;
            Notas.TryGetValue(chave, out nota);
            string cStat, xMotivo, nProt = null;
            if (!AssinaturaValida(evento)) { cStat = "297"; xMotivo = "Rejeicao: Assinatura difere do calculado"; }
            else if (nota == null) { cStat = "217"; xMotivo = "Rejeicao: NF-e nao consta na base de dados da SEFAZ"; }
            else if (nota.Cancelada) { cStat = "218"; xMotivo = "Rejeicao: NF-e ja esta cancelada na base de dados da SEFAZ"; }
            else if (tipo == "110111" && Campo(evento, "nProt", "") != nota.nProt) { cStat = "222"; xMotivo = "Rejeicao: Protocolo de Autorizacao de Uso difere do cadastrado"; }
            else if (!Eventos.Add(chave + tipo + seq)) { cStat = "573"; xMotivo = "Rejeicao: Duplicidade de Evento"; }
            else
            {
                cStat = "135"; xMotivo = "Evento registrado e vinculado a NF-e"; nProt = Numero("1");
                nota.Cancelada = (tipo == "110111");
            }
            return Raiz("retEvento", "1.00", E("infEvento", E("tpAmb", tpAmb) + E("verAplic", "SEFAZ-SUBSTITUTO") + E("cOrgao", cUF) + E("cStat", cStat) + E("xMotivo", xMotivo)
                + E("chNFe", chave) + E("tpEvento", tipo) + E("xEvento", Campo(evento, "descEvento", "")) + E("nSeqEvento", seq) + E("dhRegEvento", Agora()) + (nProt != null ? E("nProt", nProt) : "")));
        }

        /// <summary>
        /// Confere a assinatura do documento com a chave pública do certificado que a acompanha.
        /// </summary>
        static bool AssinaturaValida(XmlElement assinado)
        {
            XmlDocument documento = new XmlDocument();
            documento.PreserveWhitespace = true;
            documento.LoadXml(assinado.OuterXml);
            XmlNodeList assinatura = documento.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (assinatura.Count == 0) return false;
            // Only the signature is checked, against the key of the certificate it carries; the
            // SEFAZ also checks the certificate itself, such as its issuer chain, validity,
            // revocation and whether it belongs to the emitter.
            SignedXml verificacao = new SignedXml(documento);
            verificacao.LoadXml((XmlElement)assinatura[0]);
            try { return verificacao.CheckSignature(); }
            catch (Exception) { return false; }
        }

        static string Protocolo(string tpAmb, string chave, string dhRecbto, string nProt, string digVal, string cStat, string xMotivo)
        {
            return Raiz("protNFe", "3.10", E("infProt", E("tpAmb", tpAmb) + E("verAplic", "SEFAZ-SUBSTITUTO") + E("chNFe", chave) + E("dhRecbto", dhRecbto)
                + (nProt != null ? E("nProt", nProt) : "") + E("digVal", digVal) + E("cStat", cStat) + E("xMotivo", xMotivo)));
        }

        string Numero(string prefixo)
        {
            return prefixo + cUF + DateTime.Now.ToString("yy") + (++Sequencia).ToString("D" + (11 - prefixo.Length));
        }

        static string Campo(XmlElement elemento, string nome, string padrao)
        {
            XmlNodeList nos = elemento.GetElementsByTagName(nome, nome == "DigestValue" ? SignedXml.XmlDsigNamespaceUrl : NS);
            return System.Security.SecurityElement.Escape(nos.Count > 0 ? nos[0].InnerText : padrao);
        }

        static string Agora() { return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:sszzz"); }
        static string E(string nome, string conteudo) { return "<" + nome + ">" + conteudo + "</" + nome + ">"; }
        static string Raiz(string nome, string versao, string conteudo) { return "<" + nome + " xmlns=\"" + NS + "\" versao=\"" + versao + "\">" + conteudo + "</" + nome + ">"; }
    }
}
