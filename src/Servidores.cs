/*
 * Picks one of several electronic-invoice SOAP endpoints and sends XML messages to it with a
 * client certificate attached. A caller fills a combo box with PopulaItems and passes the chosen
 * entry or a state code to DefineEstado, which stores a ServUF value in Servidor. The caller also
 * supplies the certificate through Certifica and sets iEstado, and the service methods read those
 * three fields on every call. Each service method parses its input into an XmlDocument and runs
 * the one if-block whose ServUF value equals Servidor: a new generated proxy with no timeout, the
 * certificate and a header carrying iEstado and a version string. It returns the response
 * element's OuterXml, or an empty string when no block matches or the call fails.
 * SerializeObjectToXmlNode is a standalone static helper that uses none of the instance fields.
 */
using System;
using System.Net;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace Nota_Fiscal_Eletronica
{
    class Servidores
    {
        /// <summary>
        /// Selected endpoint, written by DefineEstado and read by every service method to choose
        /// which proxy block runs. Before DefineEstado has matched any code it holds the enum's
        /// default value, and a code that matches no case leaves the earlier value in place.
        /// Because the field is public, callers can also assign it directly and skip the string
        /// mapping.
        /// </summary>
        public ServUF Servidor;
        /// <summary>
        /// Client certificate added to each proxy's ClientCertificates before every call. It is
        /// written only by Certifica, so Certifica has to run before any service method for the
        /// certificate to be attached to the request.
        /// </summary>
        private X509Certificate2 oCertificado;

        /// <summary>
        /// Copied into the cUF field of every SOAP header the service methods build. Nothing in
        /// this class derives it from Servidor or from the string given to DefineEstado, so the
        /// caller sets it separately. A shared endpoint such as SVRS therefore receives whatever
        /// value is stored here at the time of the call.
        /// </summary>
        public string iEstado;

        /// <summary>
        /// Fills a combo box with endpoint names. Tipo 2 gives the six test entries, and any other
        /// value gives the fourteen production entries. The method returns items.Count after
        /// filling, for example 6 for Tipo 2 and 14 otherwise. If Clear or Add throws, the
        /// exception is swallowed and the count reflects only what was added.
        /// </summary>
        public int PopulaItems(ComboBox.ObjectCollection items, int Tipo)
        {
            // Every entry added in either branch has a matching case label in DefineEstado, so the
            // combo's selected text can be passed to it unchanged; for example "SCAN" becomes
            // ServUF.SVCAN and "SP-Teste" becomes ServUF.SPTeste.
            if (Tipo == 2)
            {
                try
                {
                    // Clear runs first so that a second call, for example after switching Tipo,
                    // replaces the list instead of appending a second set of entries.
                    items.Clear();
                    items.Add("SP-Teste");
                    items.Add("SVRS-Teste");
                    items.Add("MS-Teste");
                    items.Add("PR-Teste");
                    items.Add("PE-Teste");
                    items.Add("RS-Teste");
                }
                catch (Exception) { /* Erro */ }
            }
            else
            {
                try
                {
                    // Clearing first makes the result independent of what an earlier call left in
                    // the list, so switching from Tipo 2 to another value yields exactly these
                    // fourteen entries.
                    items.Clear();
                    items.Add("AM");
                    items.Add("BA");
                    items.Add("CE");
                    items.Add("GO");
                    items.Add("MG");
                    items.Add("MS");
                    items.Add("MT");
                    items.Add("PE");
                    items.Add("PR");
                    items.Add("RS");
                    items.Add("SP");
                    // "SCAN" is the one combo text whose enum member has a different name:
                    // DefineEstado maps it to ServUF.SVCAN, and RetornaServ then reports "SVCAN",
                    // not "SCAN".
                    items.Add("SCAN");
                    items.Add("SVAN");
                    items.Add("SVRS");
                }
                catch (Exception) { /* Erro */ }
            }

            return items.Count;
        }

        /// <summary>
        /// Maps a combo entry or a two-letter state code to a ServUF value by exact, case-sensitive
        /// string comparison, so "sp" or " SP" match nothing. A string that matches no case,
        /// including null, falls through the switch, which has no default branch, and leaves
        /// Servidor as it was; the previously selected endpoint then keeps being used by the
        /// service methods. Production codes and "-Teste" entries map to separate enum members, and
        /// that choice alone decides whether the service methods use the production or the
        /// homologacao proxy classes.
        /// </summary>
        public void DefineEstado(string Estado)
        {
            try
            {
                // Case order does not matter: C# rejects duplicate case labels at compile time, so
                // each string maps to exactly one ServUF value no matter where its case sits.
                switch (Estado)
                {
                    case "BA":
                        this.Servidor = ServUF.BA;
                        break;

                    case "GO":
                        this.Servidor = ServUF.GO;
                        break;

                    case "MT":
                        this.Servidor = ServUF.MT;
                        break;

                    case "MG":
                        this.Servidor = ServUF.MG;
                        break;

                    case "RS":
                        this.Servidor = ServUF.RS;
                        break;

                    // Test entries select their own enum members, for example "RS-Teste" gives
                    // ServUF.RSTeste. Each service method has separate blocks for those members,
                    // built on proxy types from homologacao namespaces.
                    case "RS-Teste":
                        this.Servidor = ServUF.RSTeste;
                        break;

                    case "SP":
                        this.Servidor = ServUF.SP;
                        break;
 
                    case "SP-Teste":
                        this.Servidor = ServUF.SPTeste;
                        break;

                    case "MS":
                        this.Servidor = ServUF.MS;
                        break;

                    // These codes, the combo entry "SVRS" and the hyphenated "SV-RS", go to the
                    // shared SVRS endpoint.
                    case "SVRS":
                    case "SV-RS":
                    case "AC":
                    case "AL":
                    case "AP":
                    case "DF":
                    case "ES":
                    case "PB":
                    case "RJ":
                    case "RO":
                    case "RR":
                    case "SC":
                    case "SE":
                    case "RN":
                    case "TO":
                        this.Servidor = ServUF.SVRS;
                        break;

                    // These codes, the combo entry "SVAN" and the hyphenated "SV-AN", share the
                    // SVAN endpoint.
                    case "MA":
                    case "PA":
                    case "PI":
                    case "SVAN":
                    case "SV-AN":
                        this.Servidor = ServUF.SVAN;
                        break;

                    // The combo text "SCAN" is the only string that selects ServUF.SVCAN; its
                    // blocks in the service methods use the proxies under the svc.an namespaces.
                    case "SCAN":
                        this.Servidor = ServUF.SVCAN;
                        break;

                    case "SVRS-Teste":
                        this.Servidor = ServUF.SVRSTeste;
                        break;

                    case "MS-Teste":
                        this.Servidor = ServUF.MSTeste;
                        break;

                    // PR selects ServUF.PR. Its blocks in Recepcao, Status, Inutiliza and Retorno
                    // use proxy classes whose names end in 3, and in the last three of those the
                    // called method names also differ from the ones most other servers use.
                    case "PR":
                        this.Servidor = ServUF.PR;
                        break;

                    case "PE":
                        this.Servidor = ServUF.PE;
                        break;

                    case "CE":
                        this.Servidor = ServUF.CE;
                        break;

                    case "AM":
                        this.Servidor = ServUF.AM;
                        break;

                    case "PR-Teste":
                        this.Servidor = ServUF.PRTeste;
                        break;

                    case "PE-Teste":
                        this.Servidor = ServUF.PETeste;
                        break;
                }
            }
            catch (Exception) { /* Erro */ }
        }

        /// <summary>
        /// Stores the certificate reference for later service calls. No check is made on it here,
        /// and the same object reference is added to each proxy created afterwards. A later call
        /// replaces the stored certificate for all subsequent requests.
        /// </summary>
        public void Certifica(X509Certificate2 Cert)
        {
            try
            {
                this.oCertificado = Cert;
            }
            catch (Exception) { /* Erro */ }
        }

        /// <summary>
        /// Returns the enum member's name through Enum.ToString, for example "SVCAN" after
        /// DefineEstado("SCAN") or "SVRS" after DefineEstado("SC"), so the result is often not the
        /// string that was passed in. A value with no named member would come back as its number.
        /// </summary>
        public string RetornaServ()
        {
            return Servidor.ToString();
        }

        /// <summary>
        /// Serializes any object with an XmlSerializer built for its runtime type, then reparses
        /// the written bytes into a new XmlDocument and returns that document's root element. The
        /// returned node still belongs to that new document, so inserting it into a different
        /// XmlDocument requires ImportNode first.
        /// </summary>
        public static XmlNode SerializeObjectToXmlNode(object obj)
        {
            // A null object has no runtime type to build a serializer from, so it is rejected here
            // before obj.GetType() would throw a NullReferenceException.
            if (obj == null) throw new ArgumentNullException("Argument cannot be null");
            XmlNode xmlnode = null;
            // The XmlSerializer(Type) constructor caches its generated serialization code per
            // type, so creating one on each call does not regenerate it every time. An exception
            // thrown by this constructor, for a type it cannot handle, is outside the try below
            // and reaches the caller.
            XmlSerializer serializer = new XmlSerializer(obj.GetType());
            using (MemoryStream memStream = new MemoryStream())
            {
                // XmlSerializer wraps errors raised while writing the object in
                // InvalidOperationException; that case makes the method return null instead of a
                // node, so callers must check for null. Exceptions of other types are not caught
                // and propagate.
                try { serializer.Serialize(memStream, obj); }
                catch (InvalidOperationException) { return null; }
                // Serialize leaves the stream positioned after the last byte written. Without
                // rewinding, Load would start reading at the end, find no root element and throw.
                memStream.Position = 0;
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(memStream);
                // DocumentElement skips the XML declaration the serializer writes, so the result
                // is the element that represents the object itself. The stream can be disposed
                // after Load because the document keeps its own node tree.
                xmlnode = xmldoc.DocumentElement;
            }
            return xmlnode;
        }

        /// <summary>
        /// Sends a batch authorization request through nfeAutorizacaoLote to the endpoint in
        /// Servidor and returns the response element as XML text. Unlike the other service methods,
        /// it passes Mensagem to XmlDocument.Load, which treats the string as a file path or URI
        /// and reads the document from that location, not as XML markup. Each of the twenty ServUF
        /// members that DefineEstado can assign has a block here.
        /// </summary>
        public string Recepcao(string Mensagem)
        {
            // Starts empty and is overwritten only after a proxy call has returned, so an empty
            // result means either that no block matched Servidor or that the call failed.
            string Retorno = "";

            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this assignment also
                // governs every later HTTPS connection the application opens. It runs before the
                // proxy connects so that TLS 1.0, 1.1 and 1.2 are all offered during negotiation.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced inside the input are not
                // fetched while the document is parsed.
                doc.XmlResolver = null;

                // Load reads from the location named by Mensagem. A string holding XML markup
                // would be taken as a path and fail to load, which lands in the catch below with a
                // message box and an empty result.
                doc.Load(Mensagem);

                // The root element, with everything beneath it, is the message argument each proxy
                // call receives, so the loaded document's root must already be the element the
                // service expects.
                XmlNode nfeDadosMsg = doc.DocumentElement;
         
                // The blocks are separate if statements rather than an else-if chain, but Servidor
                // holds one value for the whole call, so at most one block runs. Each block
                // creates a new proxy instance, so no proxy settings carry over from one call to
                // the next.
                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.autorizacao.NfeAutorizacao();
                    // With no time limit, the call blocks the calling thread
                    // until the server replies or the connection drops, and a Windows Forms window
                    // stops repainting meanwhile if this runs on its UI thread.
                    ws.Timeout = Timeout.Infinite;

                    // Adds the certificate supplied through Certifica to this proxy so it is
                    // available for client authentication when the HTTPS connection is set up.
                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.autorizacao.nfeCabecMsg();
                    // cUF is taken from iEstado as set by the caller; nothing here derives it from
                    // Servidor, so the SP block does not fill in a value for SP on its own.
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // "3.10" is the header version sent by every block in Recepcao, Status,
                    // Inutiliza and Retorno; Consulta sends "2.00" and Evento sends "1.00".
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    // The call is synchronous and returns only once the reply has arrived; a SOAP
                    // fault or transport error throws and is handled by the catch at the end of
                    // the method, leaving Retorno empty.
                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    // If the proxy returned null, reading OuterXml throws a
                    // NullReferenceException, which the catch turns into a message box and an
                    // empty result.
                    Retorno = oRetorno.OuterXml;
                }

                // Test members use proxy types from separate homologacao namespaces. Apart from
                // those types, the block repeats the production SP block above step by step.
                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // Each block repeats the same five steps with its own proxy namespace: create the
                // proxy, set an unlimited timeout, attach the certificate, fill the header with
                // cUF and version, then call nfeAutorizacaoLote.
                if (Servidor == ServUF.BA)
                {
                    Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // ServUF.SVCAN is what DefineEstado assigns for the combo text "SCAN"; the proxy
                // comes from the svc.an namespace.
                if (Servidor == ServUF.SVCAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // Reached for MA, PA, PI, "SVAN" and "SV-AN", since DefineEstado maps all five
                // strings to ServUF.SVAN. The cUF header still comes from iEstado, not from
                // whichever of those codes was passed in.
                if (Servidor == ServUF.SVAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
             
                if (Servidor == ServUF.GO)
                {
                    Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MG)
                {
                    Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MT)
                {
                    Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // RS and the shared SVRS endpoint are separate members with separate proxies: "RS"
                // selects the sefazrs namespace here, while codes such as "SC" select the svrs
                // namespace further down.
                if (Servidor == ServUF.RS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // RSTeste gets a block in this method, in Status and in Retorno, but not in
                // Inutiliza or Evento.
                if (Servidor == ServUF.RSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // All fifteen strings in DefineEstado's SVRS group land here, from "AC" to "TO"
                // plus "SVRS" and "SV-RS". They share this one proxy, and only iEstado
                // distinguishes them in the header.
                if (Servidor == ServUF.SVRS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // SVRSTeste, chosen by the combo entry "SVRS-Teste", uses the svrs.nfe_homologacao
                // proxy; the RS test member above uses sefazrs.nfe_homologacao instead.
                if (Servidor == ServUF.SVRSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MS)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // The MS test proxy sits under ms.nfe.homologacao, while production MS above uses
                // ms.fazenda.nfe, so the two namespaces do not differ only by a homologacao
                // segment.
                if (Servidor == ServUF.MSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.AM)
                {
                    Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.CE)
                {
                    Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PE)
                {
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PR)
                {
                    // PR's proxy class is NfeAutorizacao3 instead of NfeAutorizacao, but the
                    // header and the nfeAutorizacaoLote call are the same as in the other blocks.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.autorizacao.NfeAutorizacao3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.autorizacao.NfeAutorizacao3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PRTeste)
                {
                    // The PR test proxy for authorization is under pr.fazenda.nfe.homologacao, as
                    // is the one in Retorno, while Status, Inutiliza and Evento use
                    // pr.fazenda.nfe2.homologacao; replacing one of these namespaces does not
                    // update the others.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.autorizacao.NfeAutorizacao3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.autorizacao.NfeAutorizacao3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PETeste)
                {
                    // Recepcao and Retorno use pe.sefaz.nfehomolog proxies for the PE test server,
                    // while Status, Inutiliza and Evento use pe.sefaz.nfe.homologa.
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.autorizacao.NfeAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // Every exception is reported in a Windows Forms message box, which waits for the
                // user to close it. Execution then falls through to return the empty Retorno, so
                // the caller receives no exception.
                MessageBox.Show("Erro na recepção da NFe: " + e.Message);
            }

            return Retorno;
        }

        /// <summary>
        /// Queries the service status of the endpoint in Servidor through nfeStatusServicoNF2, or
        /// nfeStatusServicoNF for BA and PR. Mensagem is parsed with LoadXml, so here it must
        /// contain XML markup, not a path. Each of the twenty ServUF members that DefineEstado can
        /// assign has a block.
        /// </summary>
        public string Status(string Mensagem)
        {
            string Retorno = "";

            try
            {
                // The same process-wide TLS setting as in Recepcao, applied before this method's
                // proxy opens its connection.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                // As in Recepcao, external DTDs and entities referenced in the message are not
                // resolved while parsing.
                doc.XmlResolver = null;

                // LoadXml throws XmlException for malformed or empty text; that exception goes to
                // the catch, which shows a message box and returns an empty string.
                doc.LoadXml(Mensagem);

                XmlNode nfeDadosMsg = doc.DocumentElement;

                // The block order matches Recepcao's, and at most one block runs, because Servidor
                // is compared for equality in each and holds a single value.
                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.BA)
                {
                    // BA's status proxy is NfeStatusServico and its method is nfeStatusServicoNF,
                    // without the 2 suffix most other servers use.
                    Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.status.NfeStatusServico ws = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.status.NfeStatusServico();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVCAN)
                {
                    // The SVCAN status proxy comes from svc.an.status; like the other SVCAN
                    // blocks, it is reached only when DefineEstado received "SCAN".
                    Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVAN)
                {
                    // MA, PA, PI and both SVAN spellings all reach this block, just as they do in
                    // Recepcao.
                    Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.GO)
                {
                    Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MG)
                {
                    Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MT)
                {
                    Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.RS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.RSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRS)
                {
                    // The fifteen strings mapped to ServUF.SVRS all query this one status proxy.
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MS)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.AM)
                {
                    Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.CE)
                {
                    Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PE)
                {
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    // The status reply is returned as the root element's OuterXml, unchanged, just
                    // as in the other blocks.
                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg); 
                    
                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PR)
                {
                    // PR uses NfeStatusServico3 and calls nfeStatusServicoNF, while the PR test
                    // block below uses NfeStatusServico2 with nfeStatusServicoNF2.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.status.NfeStatusServico3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.status.NfeStatusServico3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PRTeste)
                {
                    // The PR test status proxy is under pr.fazenda.nfe2.homologacao, not the
                    // pr.fazenda.nfe.homologacao namespace used in Recepcao.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PETeste)
                {
                    // The PE test status proxy is under pe.sefaz.nfe.homologa, not the nfehomolog
                    // namespace Recepcao uses for the same server.
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.status.NfeStatusServico2 ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeStatusServicoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // The message is shown and the method returns the empty Retorno, so an empty
                // string means failure or no matching block.
                MessageBox.Show("Erro na consulta de Status: " + e.Message);
            }

            return Retorno;
        }

        /// <summary>
        /// Sends Mensagem to the nfeConsultaNF2 query service. ServUF.SP and ServUF.SPTeste are the
        /// two members with a block here. For any other Servidor value the input is still parsed,
        /// but the method returns an empty string with no network call and no message box.
        /// </summary>
        public string Consulta(string Mensagem)
        {
            string Retorno = "";

            try
            {
                // Same process-wide TLS setting as the other service methods, applied even when
                // Servidor has no block here.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // Mensagem is XML text here, as in every method except Recepcao.
                doc.LoadXml(Mensagem);

                XmlNode nfeDadosMsg = doc.DocumentElement;

                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.consulta.NfeConsulta2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.consulta.NfeConsulta2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.consulta.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // This header carries version "2.00" instead of the "3.10" sent by the other
                    // request types.
                    ws.nfeCabecMsgValue.versaoDados = "2.00";

                    // NfeConsulta2 exposes nfeConsultaNF2 in both the production and the
                    // homologacao namespaces.
                    XmlNode oRetorno = ws.nfeConsultaNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.consulta.NfeConsulta2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.consulta.NfeConsulta2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.consulta.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // The test block sends the same "2.00" version as the production SP block.
                    ws.nfeCabecMsgValue.versaoDados = "2.00";

                    XmlNode oRetorno = ws.nfeConsultaNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // A failure shows this message and leaves Retorno empty.
                MessageBox.Show("Erro na consulta da NFe: " + e.Message);
            }
            
            // Callers get an empty string both for servers without a block here and for failures;
            // only a failure also shows a message box.
            return Retorno;
        }

        /// <summary>
        /// Sends Mensagem to the inutiliza service of the endpoint in Servidor. DefineEstado can
        /// assign twenty ServUF members, and all of them except SVCAN and RSTeste have a block
        /// here. With "SCAN" or "RS-Teste" selected, the method returns an empty string without
        /// contacting a server or showing a message.
        /// </summary>
        public string Inutiliza(string Mensagem)
        {
            string Retorno = "";

            try
            {
                // Applied before any proxy is created, as in the other service methods.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // Malformed input throws here, before any endpoint is chosen, so the message box
                // appears even when Servidor has no block below.
                doc.LoadXml(Mensagem);

                XmlNode nfeDadosMsg = doc.DocumentElement;

                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.BA)
                {
                    // BA uses NfeInutilizacao and nfeInutilizacaoNF, without the 2 suffix used by
                    // most other servers here.
                    Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.inutiliza.NfeInutilizacao ws = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.inutiliza.NfeInutilizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // There is a SVAN block in this method but no SVCAN block, so only the svc.an
                // selection is left without a proxy here.
                if (Servidor == ServUF.SVAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
             
                if (Servidor == ServUF.GO)
                {
                    Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MG)
                {
                    Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MT)
                {
                    Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.RS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRS)
                {
                    // All fifteen strings DefineEstado maps to ServUF.SVRS send their requests
                    // through this one proxy, told apart only by iEstado in cUF.
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MS)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MSTeste)
                {
                    // The MS test proxy here is under ms.nfe.homologacao.inutiliza, matching the
                    // pattern used for MS tests in the other methods.
                    Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.AM)
                {
                    Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.CE)
                {
                    Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PE)
                {
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PR)
                {
                    // PR uses NfeInutilizacao3 and calls nfeInutilizacaoNF, while the PR test
                    // block below uses NfeInutilizacao2 with nfeInutilizacaoNF2.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.inutiliza.NfeInutilizacao3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.inutiliza.NfeInutilizacao3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PRTeste)
                {
                    // The PR test proxy comes from pr.fazenda.nfe2.homologacao, the same namespace
                    // family as the PR test status block.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PETeste)
                {
                    // The PE test proxy here is under pe.sefaz.nfe.homologa, matching Status but
                    // not Recepcao.
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.inutiliza.NfeInutilizacao2 ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // Any failure, including a null reply, shows this message and the method returns
                // an empty string.
                MessageBox.Show("Erro na inutilização da NFe: " + e.Message);
            }

            return Retorno;
        }

        /// <summary>
        /// Calls the return service, nfeRetAutorizacaoLote or nfeRetAutorizacao for PR, for the
        /// endpoint in Servidor. Unlike Recepcao, it reads Mensagem as XML text with LoadXml. Each
        /// of the twenty ServUF members that DefineEstado can assign has a block. The local
        /// variable Retorno shares the method's name; inside the body that identifier refers to the
        /// string.
        /// </summary>
        public string Retorno(string Mensagem)
        {
            string Retorno = "";

            try
            {
                // Same process-wide TLS setting as in Recepcao.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // Empty or malformed text throws XmlException, which ends in the catch with a
                // message box.
                doc.LoadXml(Mensagem);

                XmlNode nfeDadosMsg = doc.DocumentElement;

                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.BA)
                {
                    Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // SVCAN has a block here, as in Recepcao and Status, even though Inutiliza has
                // none for it.
                if (Servidor == ServUF.SVCAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // The five strings mapped to ServUF.SVAN, among them MA, PA and PI, all reach this
                // proxy.
                if (Servidor == ServUF.SVAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.GO)
                {
                    Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MG)
                {
                    Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MT)
                {
                    Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.RS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // The RS test member is served here through the sefazrs.nfe_homologacao namespace,
                // as in Recepcao and Status.
                if (Servidor == ServUF.RSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRS)
                {
                    // Every code in DefineEstado's SVRS group uses this one return proxy.
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MS)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.AM)
                {
                    Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.CE)
                {
                    Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PE)
                {
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    // The PE reply is handled like every other block: OuterXml of the returned
                    // node, or an exception if it is null.
                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg); 

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PR)
                {
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.retautorizacao.NfeRetAutorizacao3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.retautorizacao.NfeRetAutorizacao3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    // PR's NfeRetAutorizacao3 exposes nfeRetAutorizacao, not
                    // nfeRetAutorizacaoLote; the PR test block below calls the same method name.
                    XmlNode oRetorno = ws.nfeRetAutorizacao(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PRTeste)
                {
                    // The PR test proxy for this service is under pr.fazenda.nfe.homologacao, the
                    // same family Recepcao uses for PR tests, not the nfe2 family used by Status,
                    // Inutiliza and Evento.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.retautorizacao.NfeRetAutorizacao3 ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.retautorizacao.NfeRetAutorizacao3();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacao(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PETeste)
                {
                    // The PE test proxy is under pe.sefaz.nfehomolog, the same namespace family
                    // Recepcao uses.
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.retautorizacao.NfeRetAutorizacao ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";

                    XmlNode oRetorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // A failure shows this message and the method returns an empty string.
                MessageBox.Show("Erro no retorno da NFe: " + e.Message);
            }

            return Retorno;
        }

        /// <summary>
        /// Sends an event message to the endpoint in Servidor through nfeRecepcaoEvento, with
        /// Mensagem parsed as XML text. Every block sets the header version to "1.00". There is no
        /// block for BA or RSTeste, so with "BA" or "RS-Teste" selected the method returns an empty
        /// string without a network call.
        /// </summary>
        public string Evento(string Mensagem)
        {
            string Retorno = "";

            try
            {
                // Same process-wide TLS setting as the other service methods.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;

                // A parse failure here shows the message box below even when Servidor has no block
                // in this method.
                doc.LoadXml(Mensagem);

                XmlNode nfeDadosMsg = doc.DocumentElement;

                if (Servidor == ServUF.SP)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // "1.00" is the version every event header in this method carries, unlike the
                    // "3.10" used by the authorization and status services.
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SPTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // SVCAN, selected by "SCAN", has an event block even though the Inutiliza method
                // has none for it.
                if (Servidor == ServUF.SVCAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVAN)
                {
                    Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.GO)
                {
                    Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MG)
                {
                    Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MT)
                {
                    Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.RS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                // All fifteen SVRS-group strings send their events through this one proxy, with
                // cUF from iEstado.
                if (Servidor == ServUF.SVRS)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.SVRSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MS)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.MSTeste)
                {
                    Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.AM)
                {
                    Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.CE)
                {
                    Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PE)
                {
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PR)
                {
                    // PR events use the regular RecepcaoEvento class and nfeRecepcaoEvento, unlike
                    // PR's other services, which use classes ending in 3.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PRTeste)
                {
                    // The PR test event proxy comes from pr.fazenda.nfe2.homologacao, like the PR
                    // test status and inutiliza blocks.
                    Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }

                if (Servidor == ServUF.PETeste)
                {
                    // The PE test event proxy is under pe.sefaz.nfe.homologa, the family shared
                    // with Status and Inutiliza.
                    Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.evento.RecepcaoEvento ws = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;

                    ws.ClientCertificates.Add(oCertificado);

                    ws.nfeCabecMsgValue = new Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";

                    XmlNode oRetorno = ws.nfeRecepcaoEvento(nfeDadosMsg);

                    Retorno = oRetorno.OuterXml;
                }
            }
            catch (Exception e)
            {
                // A failure shows this message box and leaves Retorno empty.
                MessageBox.Show("Erro na inutilização da NFe: " + e.Message);
            }

            // An empty string is returned both on failure and when Servidor has no block in this
            // method.
            return Retorno;
        }
    }
}
