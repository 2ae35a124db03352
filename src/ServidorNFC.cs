/*
 * Routes Brazilian NFC-e web-service calls to one regional SEFAZ endpoint, chosen from a state
 * code and an environment flag. The caller sets iAmbiente and iEstado, calls DefineEstado to store
 * a ServUF value in Servidor, and calls Certifica to keep the client certificate. The service
 * methods then read all three. Each one parses an XML string, builds a new generated SOAP proxy
 * for the matching server, attaches the certificate and a header carrying iEstado and a version
 * string, and returns the response's OuterXml. Recepcao and Retorno rethrow failures; Status,
 * Consulta, Inutiliza and Evento show a MessageBox and return an empty string.
 */
using System;
using System.Threading;
using System.Xml;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates; 

namespace Nota_Fiscal_Eletronica
{
    /// <summary>
    /// The routing state lives in mutable instance fields, so one instance targets one server at a
    /// time, and calling DefineEstado again retargets every later call. Nothing in the class
    /// synchronizes access, so concurrent calls on one instance share Servidor, iEstado and the
    /// certificate. Each service method creates its own proxy and XmlDocument per call, so those
    /// objects are never reused between calls.
    /// </summary>
    class ServidorNFC
    {
        /// <summary>
        /// The selected endpoint, written only by DefineEstado. Until that call it holds the enum's
        /// zero default. Every service method tests it with a chain of independent if statements,
        /// and it holds one value, so at most one block runs. A value that no block matches makes
        /// the method return an empty string without contacting any server.
        /// </summary>
        private ServUF Servidor;
        /// <summary>
        /// The client certificate added to every proxy's ClientCertificates collection. Certifica
        /// writes it and each service call reads it when it builds a proxy, so Certifica has to run
        /// before the first request for the certificate to be sent.
        /// </summary>
        private X509Certificate2 oCertificado;
        /// <summary>
        /// Copied unchanged into the cUF field of every request header, for every server and every
        /// operation. It is set separately from the code passed to DefineEstado, and nothing here
        /// derives one from the other, so routing and the header value can differ if the caller
        /// sets them inconsistently.
        /// </summary>
        public string iEstado;
        /// <summary>
        /// Read only inside DefineEstado. A value of 2 selects the test (homologação) table; any
        /// other value, including the default 0, selects production. Set it before calling
        /// DefineEstado: changing it afterwards does not re-route anything until DefineEstado runs
        /// again.
        /// </summary>
        public int iAmbiente;
        /// <summary>
        /// Maps a state code to a ServUF endpoint and stores it in Servidor. With iAmbiente = 2,
        /// "BA" gives SVRSTeste and "SP" gives SPTeste. With iAmbiente = 1, "BA" gives SVRS and
        /// "SP" gives SP. Matching is exact and case-sensitive, so a code missing from the active
        /// switch, such as "MG" or lowercase "sp", matches no case and leaves the previous Servidor
        /// in place.
        /// </summary>
        public void DefineEstado(string Estado)
        {
            try
            {
                // The environment is tested once, here, so every state appears in two separate
                // switches. A state added to only one of them is routed in that environment only
                // and keeps the old Servidor in the other.
                if (iAmbiente == 2) //Homologação
                {
                    // In the test table, every listed code except AM, SP, PR, RS and MT is sent to
                    // the shared SVRSTeste server. Those five each have their own test endpoint.
                    switch (Estado)
                    {
                        //Ambientes SEFAZ em Homologação
                        case "SV-RS": Servidor = ServUF.SVRSTeste; break;
                        // From RO through GO, each code maps to the same shared server as "SV-RS".
                        // All of them end up using the same proxy classes, and requests from
                        // different states are told apart only by the caller-supplied iEstado in
                        // the header.
                        case "RO": Servidor = ServUF.SVRSTeste; break;
                        case "AC": Servidor = ServUF.SVRSTeste; break;
                        case "AP": Servidor = ServUF.SVRSTeste; break;
                        case "RR": Servidor = ServUF.SVRSTeste; break;
                        case "PA": Servidor = ServUF.SVRSTeste; break;
                        case "MA": Servidor = ServUF.SVRSTeste; break;
                        case "PI": Servidor = ServUF.SVRSTeste; break;
                        case "RN": Servidor = ServUF.SVRSTeste; break;
                        case "PB": Servidor = ServUF.SVRSTeste; break;
                        case "SE": Servidor = ServUF.SVRSTeste; break;
                        case "RJ": Servidor = ServUF.SVRSTeste; break;
                        case "DF": Servidor = ServUF.SVRSTeste; break;
                        case "TO": Servidor = ServUF.SVRSTeste; break;
                        case "AL": Servidor = ServUF.SVRSTeste; break;
                        case "BA": Servidor = ServUF.SVRSTeste; break;
                        case "ES": Servidor = ServUF.SVRSTeste; break;
                        case "GO": Servidor = ServUF.SVRSTeste; break;
                        // These five are the only states with dedicated test endpoints. Each one
                        // has its own block in every service method.
                        case "AM": Servidor = ServUF.AMTeste; break;
                        case "SP": Servidor = ServUF.SPTeste; break;
                        case "PR": Servidor = ServUF.PRTeste; break;
                        case "RS": Servidor = ServUF.RSTeste; break;
                        case "MT": Servidor = ServUF.MTTeste; break;
                    }
                }
                else
                {
                    // The production table, used for every iAmbiente other than 2. Its
                    // shared-server list matches the test table entry for entry, but points to
                    // SVRS instead of SVRSTeste.
                    switch (Estado)
                    {
                        //Ambientes SEFAZ em Produção                    
                        case "SV-RS": Servidor = ServUF.SVRS; break;
                        case "RO": Servidor = ServUF.SVRS; break;
                        case "AC": Servidor = ServUF.SVRS; break;
                        case "AP": Servidor = ServUF.SVRS; break;
                        case "RR": Servidor = ServUF.SVRS; break;
                        case "PA": Servidor = ServUF.SVRS; break;
                        case "MA": Servidor = ServUF.SVRS; break;
                        case "PI": Servidor = ServUF.SVRS; break;
                        case "RN": Servidor = ServUF.SVRS; break;
                        case "PB": Servidor = ServUF.SVRS; break;
                        case "SE": Servidor = ServUF.SVRS; break;
                        case "RJ": Servidor = ServUF.SVRS; break;
                        case "DF": Servidor = ServUF.SVRS; break;
                        case "TO": Servidor = ServUF.SVRS; break;
                        case "AL": Servidor = ServUF.SVRS; break;
                        case "BA": Servidor = ServUF.SVRS; break;
                        case "ES": Servidor = ServUF.SVRS; break;
                        case "GO": Servidor = ServUF.SVRS; break;
                        case "AM": Servidor = ServUF.AM; break;
                        // The -Teste aliases exist only in this production switch. They route to
                        // the PR, SP or RS test servers even though iAmbiente is not 2, so an
                        // instance set up for production can reach those test endpoints by code
                        // alone. AM and MT have no such alias.
                        case "PR-Teste": Servidor = ServUF.PRTeste; break;
                        case "SP": Servidor = ServUF.SP; break;
                        case "SP-Teste": Servidor = ServUF.SPTeste; break;
                        case "PR": Servidor = ServUF.PR; break;
                        case "RS": Servidor = ServUF.RS; break;
                        case "RS-Teste": Servidor = ServUF.RSTeste; break;
                        case "MT": Servidor = ServUF.MT; break;
                    }
                }
                
            }
            catch
            {
            }
        }
        /// <summary>
        /// Stores the certificate reference for proxies built later. It does no validation of its
        /// own, such as checking for a private key or expiry, so the certificate is first used when
        /// a service call opens its connection.
        /// </summary>
        public void Certifica(X509Certificate2 Cert)
        {
            try
            {
                oCertificado = Cert;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the enum member name of the current server. For example, DefineEstado("GO") with
        /// iAmbiente = 2 makes this return "SVRSTeste". If Servidor holds a value with no named
        /// member, such as the zero default when zero is unnamed, ToString gives the number as
        /// text.
        /// </summary>
        public string RetornaServ()
        {
            return Servidor.ToString();
        }
        
        /// <summary>
        /// Sends an authorization batch through nfeAutorizacaoLote to the selected server and
        /// returns the response XML. Unlike the other service methods, it reads Mensagem with
        /// XmlDocument.Load, which treats the string as a file path or URI to read from rather than
        /// as XML text. Failures are rethrown, not shown, so the caller must catch them.
        /// </summary>
        public string Recepcao(string Mensagem)
        {
            // Stays empty when Servidor matches none of the blocks below. In that case the method
            // returns "" without any network call.
            string sRetorno = "";
            try
            {
                // ServicePointManager.SecurityProtocol is static and process-wide. Setting it
                // before the proxy connects enables TLS 1.2, 1.1 and 1.0 for this call, and the
                // same setting also applies to any other HTTPS connection the process opens
                // afterwards. Each service method repeats this assignment, so it is in effect
                // whichever method runs first.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                // Load opens and parses the resource named by Mensagem. A missing file,
                // unreachable URI or malformed content throws here, before any proxy is built, and
                // the catch below wraps the exception.
                document.Load(Mensagem);
                // The root element itself is passed as the SOAP body, so the loaded document must
                // be the complete data message under its own root, not a fragment.
                XmlNode nfeDadosMsg = document.DocumentElement;
                                
                //SP
                if (Servidor == ServUF.SP)
                {
                    // Every server block in the service methods follows the same steps: create a
                    // new proxy, set its timeout, add the certificate, fill a new header with cUF
                    // and a version, call the operation, and take OuterXml. Only the generated
                    // namespace differs, and for PR the proxy class and method names differ too.
                    br.gov.sp.fazenda.nfce.autorizacao.NfeAutorizacao ws = new br.gov.sp.fazenda.nfce.autorizacao.NfeAutorizacao();
                    // The call waits indefinitely, so a server that never answers blocks the
                    // calling UI thread.
                    ws.Timeout = Timeout.Infinite;
                    // A new proxy is created on every call, so the certificate is attached again
                    // each time, and nothing carries over from earlier requests.
                    ws.ClientCertificates.Add(oCertificado);
                    // The header object is created here and assigned to nfeCabecMsgValue before
                    // its fields are filled, because the two lines below write through that
                    // property.
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // Authorization, status, inutilização and retorno calls send "3.10" in the
                    // header. Consulta sends "2.00" and Evento sends "1.00", so each operation
                    // carries its own version string.
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    // If the service returns a null node, reading OuterXml throws a
                    // NullReferenceException, and the catch below reports it as a reception error.
                    sRetorno = retorno.OuterXml; 
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    // The test counterpart of the SP block: the same steps against the homologação
                    // proxy namespace, selected by SPTeste. DefineEstado sets SPTeste either
                    // through the test table or through the "SP-Teste" alias in production.
                    br.gov.sp.fazenda.nfce.homologacao.autorizacao.NfeAutorizacao ws = new br.gov.sp.fazenda.nfce.homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml; 
                }

                //MT
                if (Servidor == ServUF.MT)
                {
                    // MT production proxy. It is reached only when DefineEstado gets "MT" with
                    // iAmbiente other than 2.
                    br.gov.mt.sefaz.nfce.autorizacao.NfeAutorizacao ws = new br.gov.mt.sefaz.nfce.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT (Homologação)
                if (Servidor == ServUF.MTTeste)
                {
                    // MT test proxy, selected only through the test table, since the production
                    // switch has no MT alias.
                    br.gov.mt.sefaz.nfce.homologacao.autorizacao.NfeAutorizacao ws = new br.gov.mt.sefaz.nfce.homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS
                if (Servidor == ServUF.RS)
                {
                    // RS uses its own sefazrs namespace, separate from the svrs namespace used by
                    // the states routed to the shared server.
                    br.gov.rs.sefazrs.nfce.autorizacao.NfeAutorizacao ws = new br.gov.rs.sefazrs.nfce.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS (Homologação)
                if (Servidor == ServUF.RSTeste)
                {
                    // RS test proxy, in the nfce_homologacao namespace. It is reachable through
                    // iAmbiente = 2 or through the "RS-Teste" alias.
                    br.gov.rs.sefazrs.nfce_homologacao.autorizacao.NfeAutorizacao ws = new br.gov.rs.sefazrs.nfce_homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce_homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS
                if (Servidor == ServUF.SVRS)
                {
                    // The shared production server for every state that DefineEstado routes to
                    // SVRS. One proxy class serves all of them, and cUF from iEstado is the only
                    // per-state value in the request.
                    br.gov.rs.svrs.nfce.autorizacao.NfeAutorizacao ws = new br.gov.rs.svrs.nfce.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS (Homologação)
                if (Servidor == ServUF.SVRSTeste)
                {
                    // The shared test server, used when DefineEstado picked SVRSTeste for any of
                    // the states it routes to the shared server with iAmbiente = 2.
                    br.gov.rs.svrs.nfce_homologacao.autorizacao.NfeAutorizacao ws = new br.gov.rs.svrs.nfce_homologacao.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce_homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM
                if (Servidor == ServUF.AM)
                {
                    // AM production proxy.
                    br.gov.am.sefaz.nfce.autorizacao.NfeAutorizacao ws = new br.gov.am.sefaz.nfce.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM (Homologação)
                if (Servidor == ServUF.AMTeste)
                {
                    // AM test proxy. It lives in a separate homnfce namespace rather than under an
                    // nfce homologacao path.
                    br.gov.am.sefaz.homnfce.autorizacao.NfeAutorizacao ws = new br.gov.am.sefaz.homnfce.autorizacao.NfeAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.homnfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR
                if (Servidor == ServUF.PR)
                {
                    // PR's generated proxy class is NfeAutorizacao3 instead of NfeAutorizacao. The
                    // SOAP method called is still nfeAutorizacaoLote, so request and response
                    // handling match the other servers.
                    br.gov.pr.fazenda.nfce.autorizacao.NfeAutorizacao3 ws = new br.gov.pr.fazenda.nfce.autorizacao.NfeAutorizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR (Homologação)
                if (Servidor == ServUF.PRTeste)
                {
                    // PR test proxy, reached through iAmbiente = 2 or the "PR-Teste" alias. It
                    // uses the same NfeAutorizacao3 class name as PR production.
                    br.gov.pr.fazenda.nfce.homologacao.autorizacao.NfeAutorizacao3 ws = new br.gov.pr.fazenda.nfce.homologacao.autorizacao.NfeAutorizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.homologacao.autorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }
            }
            catch (Exception ex)
            {
                // Only the message text is kept. The original exception is not set as
                // InnerException, so its type and stack trace do not reach the caller. For
                // example, a parse failure surfaces as this prefix followed by the XmlException's
                // message.
                throw new Exception( "Erro na recepção da NFCe: " + ex.Message);
            }
            // Reached after a successful call or when no block matched. The caller gets the
            // response XML in the first case and an empty string in the second.
            return sRetorno;
        }
        /// <summary>
        /// Asks the selected server for its service status and returns the response XML. The SOAP
        /// method is nfeStatusServicoNF2, or nfeStatusServicoNF for PR. Mensagem is parsed as XML
        /// text. Errors are shown in a MessageBox and an empty string is returned, so the caller
        /// sees the same result for a failure as for a Servidor that matched no block.
        /// </summary>
        public string Status(string Mensagem)
        {
            string sRetorno = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                // LoadXml parses the string itself. An empty or malformed string throws
                // XmlException, which ends in the MessageBox below without any request being sent.
                document.LoadXml(Mensagem);
                XmlNode nfeDadosMsg = document.DocumentElement;

                //SP
                if (Servidor == ServUF.SP)
                {
                    // Status proxies are generated as NfeStatusServico2 for every server here
                    // except PR, whose class is NfeStatusServico3.
                    br.gov.sp.fazenda.nfce.status.NfeStatusServico2 ws = new br.gov.sp.fazenda.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    br.gov.sp.fazenda.nfce.homologacao.status.NfeStatusServico2 ws = new br.gov.sp.fazenda.nfce.homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT
                if (Servidor == ServUF.MT)
                {
                    br.gov.mt.sefaz.nfce.status.NfeStatusServico2 ws = new br.gov.mt.sefaz.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT (Homologação)
                if (Servidor == ServUF.MTTeste)
                {
                    br.gov.mt.sefaz.nfce.status.NfeStatusServico2 ws = new br.gov.mt.sefaz.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS
                if (Servidor == ServUF.RS)
                {
                    // RS status proxy, in the sefazrs namespace like RS's other operations.
                    br.gov.rs.sefazrs.nfce.status.NfeStatusServico2 ws = new br.gov.rs.sefazrs.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS (Homologação)
                if (Servidor == ServUF.RSTeste)
                {
                    br.gov.rs.sefazrs.nfce_homologacao.status.NfeStatusServico2 ws = new br.gov.rs.sefazrs.nfce_homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce_homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS
                if (Servidor == ServUF.SVRS)
                {
                    // Shared production status proxy. A status check from any state routed to SVRS
                    // queries this one server, with cUF naming the state.
                    br.gov.rs.svrs.nfce.status.NfeStatusServico2 ws = new br.gov.rs.svrs.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS (Homologação)
                if (Servidor == ServUF.SVRSTeste)
                {
                    br.gov.rs.svrs.nfce_homologacao.status.NfeStatusServico2 ws = new br.gov.rs.svrs.nfce_homologacao.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce_homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM
                if (Servidor == ServUF.AM)
                {
                    br.gov.am.sefaz.nfce.status.NfeStatusServico2 ws = new br.gov.am.sefaz.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM (Homologação)
                if (Servidor == ServUF.AMTeste)
                {
                    br.gov.am.sefaz.nfce.status.NfeStatusServico2 ws = new br.gov.am.sefaz.nfce.status.NfeStatusServico2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR
                if (Servidor == ServUF.PR)
                {
                    // PR's status proxy exposes nfeStatusServicoNF rather than
                    // nfeStatusServicoNF2. The request and header are built exactly as for the
                    // other servers.
                    br.gov.pr.fazenda.nfce.status.NfeStatusServico3 ws = new br.gov.pr.fazenda.nfce.status.NfeStatusServico3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR (Homologação)
                if (Servidor == ServUF.PRTeste)
                {
                    // PR test status proxy. It uses the same NfeStatusServico3 naming and
                    // nfeStatusServicoNF method as PR production.
                    br.gov.pr.fazenda.nfce.homologacao.status.NfeStatusServico3 ws = new br.gov.pr.fazenda.nfce.homologacao.status.NfeStatusServico3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.homologacao.status.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeStatusServicoNF(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }
            }
            catch (Exception ex)
            {
                // MessageBox.Show blocks the calling thread until the user dismisses the dialog.
                // Execution then falls through, and the method returns the still-empty sRetorno.
                MessageBox.Show("Erro na consulta de Status: " + ex.Message);
            }
            return sRetorno;
        }
        /// <summary>
        /// Consulta queries a single invoice. Only SP and SP test are handled, so every other
        /// server returns an empty string. Errors are shown in a MessageBox and the method returns
        /// an empty string.
        /// </summary>
        public string Consulta(string Mensagem)
        {
            string sRetorno = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                document.LoadXml(Mensagem);
                XmlNode nfeDadosMsg = document.DocumentElement;

                //SP
                if (Servidor == ServUF.SP)
                {
                    // Consulta uses the nfe proxy namespaces rather than nfce, with the
                    // NfeConsulta2 class, the nfeConsultaNF2 method and header version "2.00".
                    br.gov.sp.fazenda.nfe.consulta.NfeConsulta2 ws = new br.gov.sp.fazenda.nfe.consulta.NfeConsulta2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfe.consulta.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "2.00";
                    XmlNode retorno = ws.nfeConsultaNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    // SP test counterpart of the lookup, in the nfe homologacao namespace. It is
                    // selected by SPTeste from either the test table or the "SP-Teste" alias.
                    br.gov.sp.fazenda.nfe.homologacao.consulta.NfeConsulta2 ws = new br.gov.sp.fazenda.nfe.homologacao.consulta.NfeConsulta2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfe.homologacao.consulta.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "2.00";
                    XmlNode retorno = ws.nfeConsultaNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro na consulta da NFe: " + ex.Message);
            }
            return sRetorno;
        }
        /// <summary>
        /// Sends an inutilização request and returns the response XML. The method is
        /// nfeInutilizacaoNF2, or nfeInutilizacaoNF on PR's NfeInutilizacao3 proxy. Mensagem is
        /// parsed as XML text. Errors follow the same pattern as Status: a MessageBox, then an
        /// empty string.
        /// </summary>
        public string Inutiliza(string Mensagem)
        {
            string sRetorno = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                document.LoadXml(Mensagem);
                XmlNode nfeDadosMsg = document.DocumentElement;
                                
                //SP
                if (Servidor == ServUF.SP)
                {
                    // SP inutilização proxy. It uses the same 3.10 header as authorization, unlike
                    // Consulta's 2.00.
                    br.gov.sp.fazenda.nfce.inutiliza.NfeInutilizacao2 ws = new br.gov.sp.fazenda.nfce.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    br.gov.sp.fazenda.nfce.homologacao.inutiliza.NfeInutilizacao2 ws = new br.gov.sp.fazenda.nfce.homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT
                if (Servidor == ServUF.MT)
                {
                    // MT inutilização proxy. MT has separate production and test namespaces for
                    // this operation.
                    br.gov.mt.sefaz.nfce.inutiliza.NfeInutilizacao2 ws = new br.gov.mt.sefaz.nfce.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT (Homologação)
                if (Servidor == ServUF.MTTeste)
                {
                    br.gov.mt.sefaz.nfce.homologacao.inutiliza.NfeInutilizacao2 ws = new br.gov.mt.sefaz.nfce.homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS
                if (Servidor == ServUF.RS)
                {
                    // RS inutilização proxy, in the sefazrs namespace.
                    br.gov.rs.sefazrs.nfce.inutiliza.NfeInutilizacao2 ws = new br.gov.rs.sefazrs.nfce.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS (Homologação)
                if (Servidor == ServUF.RSTeste)
                {
                    br.gov.rs.sefazrs.nfce_homologacao.inutiliza.NfeInutilizacao2 ws = new br.gov.rs.sefazrs.nfce_homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce_homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS
                if (Servidor == ServUF.SVRS)
                {
                    // Shared production inutilização proxy, serving every state that DefineEstado
                    // routes to SVRS.
                    br.gov.rs.svrs.nfce.inutiliza.NfeInutilizacao2 ws = new br.gov.rs.svrs.nfce.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS (Homologação)
                if (Servidor == ServUF.SVRSTeste)
                {
                    br.gov.rs.svrs.nfce_homologacao.inutiliza.NfeInutilizacao2 ws = new br.gov.rs.svrs.nfce_homologacao.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce_homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM
                if (Servidor == ServUF.AM)
                {
                    // AM production inutilização proxy.
                    br.gov.am.sefaz.nfce.inutiliza.NfeInutilizacao2 ws = new br.gov.am.sefaz.nfce.inutiliza.NfeInutilizacao2();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF2(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM (Homologação)
                if (Servidor == ServUF.AMTeste)
                {

                }

                //PR
                if (Servidor == ServUF.PR)
                {
                    // PR again differs in naming: the class is NfeInutilizacao3 and the method is
                    // nfeInutilizacaoNF, without the 2 suffix the other servers use.
                    br.gov.pr.fazenda.nfce.inutiliza.NfeInutilizacao3 ws = new br.gov.pr.fazenda.nfce.inutiliza.NfeInutilizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR (Homologação)
                if (Servidor == ServUF.PRTeste)
                {
                    // PR test inutilização proxy, with the same PR-specific class and method
                    // names.
                    br.gov.pr.fazenda.nfce.homologacao.inutiliza.NfeInutilizacao3 ws = new br.gov.pr.fazenda.nfce.homologacao.inutiliza.NfeInutilizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.homologacao.inutiliza.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeInutilizacaoNF(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }
            }
            catch (Exception ex)
            {
                // After the dialog closes, control falls through and the method returns an empty
                // string.
                MessageBox.Show("Erro na inutilização da NFe: " + ex.Message);
            }
            return sRetorno;
        }
        /// <summary>
        /// Calls nfeRetAutorizacaoLote, or nfeRetAutorizacao on PR's NfeRetAutorizacao3 proxy, with
        /// the given XML and returns the response. Like Recepcao, it rethrows failures instead of
        /// showing a MessageBox, so a caller running both steps handles errors from either one as
        /// exceptions. Mensagem is parsed as XML text here, not read as a path.
        /// </summary>
        public string Retorno(string Mensagem)
        {
            string sRetorno = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                document.LoadXml(Mensagem);
                // As in the other methods, the root element is the SOAP body, so the whole request
                // must be wrapped in a single root element.
                XmlNode nfeDadosMsg = document.DocumentElement;

                //SP
                if (Servidor == ServUF.SP)
                {
                    // SP retorno proxy, generated as NfeRetAutorizacao with the
                    // nfeRetAutorizacaoLote method.
                    br.gov.sp.fazenda.nfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.sp.fazenda.nfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    br.gov.sp.fazenda.nfce.homologacao.retautorizacao.NfeRetAutorizacao ws = new br.gov.sp.fazenda.nfce.homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT
                if (Servidor == ServUF.MT)
                {
                    br.gov.mt.sefaz.nfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.mt.sefaz.nfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT (Homologação)
                if (Servidor == ServUF.MTTeste)
                {
                    br.gov.mt.sefaz.nfce.homologacao.retautorizacao.NfeRetAutorizacao ws = new br.gov.mt.sefaz.nfce.homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS
                if (Servidor == ServUF.RS)
                {
                    // RS retorno proxy, in the sefazrs namespace.
                    br.gov.rs.sefazrs.nfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.rs.sefazrs.nfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS (Homologação)
                if (Servidor == ServUF.RSTeste)
                {
                    br.gov.rs.sefazrs.nfce_homologacao.retautorizacao.NfeRetAutorizacao ws = new br.gov.rs.sefazrs.nfce_homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce_homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS
                if (Servidor == ServUF.SVRS)
                {
                    // Shared production retorno proxy for the states routed to SVRS.
                    br.gov.rs.svrs.nfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.rs.svrs.nfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS (Homologação)
                if (Servidor == ServUF.SVRSTeste)
                {
                    br.gov.rs.svrs.nfce_homologacao.retautorizacao.NfeRetAutorizacao ws = new br.gov.rs.svrs.nfce_homologacao.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce_homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM
                if (Servidor == ServUF.AM)
                {
                    // AM production retorno proxy.
                    br.gov.am.sefaz.nfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.am.sefaz.nfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM (Homologação)
                if (Servidor == ServUF.AMTeste)
                {
                    // AM test retorno proxy, in the homnfce namespace like AM's test authorization
                    // proxy.
                    br.gov.am.sefaz.homnfce.retautorizacao.NfeRetAutorizacao ws = new br.gov.am.sefaz.homnfce.retautorizacao.NfeRetAutorizacao();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.homnfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacaoLote(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR
                if (Servidor == ServUF.PR)
                {
                    // PR's retorno proxy is NfeRetAutorizacao3, and its method is
                    // nfeRetAutorizacao without the Lote suffix. The header and result handling
                    // are the same as for the other servers.
                    br.gov.pr.fazenda.nfce.retautorizacao.NfeRetAutorizacao3 ws = new br.gov.pr.fazenda.nfce.retautorizacao.NfeRetAutorizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacao(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR (Homologação)
                if (Servidor == ServUF.PRTeste)
                {
                    br.gov.pr.fazenda.nfce.homologacao.retautorizacao.NfeRetAutorizacao3 ws = new br.gov.pr.fazenda.nfce.homologacao.retautorizacao.NfeRetAutorizacao3();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.homologacao.retautorizacao.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "3.10";
                    XmlNode retorno = ws.nfeRetAutorizacao(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }
            }
            catch (Exception ex)
            {
                // Same wrapping as in Recepcao: only the message text is kept, with no
                // InnerException, and the exception propagates to the caller.
                throw new Exception( "Erro na retorno da NFCe: " + ex.Message);
            }
            return sRetorno;
        }
        /// <summary>
        /// Sends an event message through nfeRecepcaoEvento, with header version "1.00", and
        /// returns the response XML. PR uses the same RecepcaoEvento class and method name as the
        /// other servers here, so this operation has no PR-specific naming. Errors are shown in a
        /// MessageBox, and then an empty string is returned.
        /// </summary>
        public string Evento(string Mensagem)
        {
            string sRetorno = "";
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls;
                XmlDocument document = new XmlDocument();
                document.LoadXml(Mensagem);
                XmlNode nfeDadosMsg = document.DocumentElement;

                //SP
                if (Servidor == ServUF.SP)
                {
                    // SP event proxy. Event proxies are named RecepcaoEvento in every namespace
                    // this method uses.
                    br.gov.sp.fazenda.nfce.evento.RecepcaoEvento ws = new br.gov.sp.fazenda.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    // Events send "1.00" in the header, unlike the "3.10" used by the batch,
                    // status and inutilização calls.
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SP (Homologação)
                if (Servidor == ServUF.SPTeste)
                {
                    br.gov.sp.fazenda.nfce.homologacao.evento.RecepcaoEvento ws = new br.gov.sp.fazenda.nfce.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.sp.fazenda.nfce.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT
                if (Servidor == ServUF.MT)
                {
                    br.gov.mt.sefaz.nfce.evento.RecepcaoEvento ws = new br.gov.mt.sefaz.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //MT (Homologação)
                if (Servidor == ServUF.MTTeste)
                {
                    br.gov.mt.sefaz.nfce.homologacao.evento.RecepcaoEvento ws = new br.gov.mt.sefaz.nfce.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.mt.sefaz.nfce.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS
                if (Servidor == ServUF.RS)
                {
                    // RS event proxy, in the sefazrs namespace.
                    br.gov.rs.sefazrs.nfce.evento.RecepcaoEvento ws = new br.gov.rs.sefazrs.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //RS (Homologação)
                if (Servidor == ServUF.RSTeste)
                {
                    br.gov.rs.sefazrs.nfce_homologacao.evento.RecepcaoEvento ws = new br.gov.rs.sefazrs.nfce_homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.sefazrs.nfce_homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS
                if (Servidor == ServUF.SVRS)
                {
                    // Shared production event proxy for every state routed to SVRS.
                    br.gov.rs.svrs.nfce.evento.RecepcaoEvento ws = new br.gov.rs.svrs.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //SVRS (Homologação)
                if (Servidor == ServUF.SVRSTeste)
                {
                    br.gov.rs.svrs.nfce_homologacao.evento.RecepcaoEvento ws = new br.gov.rs.svrs.nfce_homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.rs.svrs.nfce_homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM
                if (Servidor == ServUF.AM)
                {
                    br.gov.am.sefaz.nfce.evento.RecepcaoEvento ws = new br.gov.am.sefaz.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.am.sefaz.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //AM (Homologação)
                if (Servidor == ServUF.AMTeste)
                {
                }

                //PR
                if (Servidor == ServUF.PR)
                {
                    // PR event proxy. Unlike PR's other operations, it uses the same class and
                    // method names as the other servers.
                    br.gov.pr.fazenda.nfce.evento.RecepcaoEvento ws = new br.gov.pr.fazenda.nfce.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }

                //PR (Homologação)
                if (Servidor == ServUF.PRTeste)
                {
                    // PR test event proxy, reachable through iAmbiente = 2 or the "PR-Teste"
                    // alias.
                    br.gov.pr.fazenda.nfce.homologacao.evento.RecepcaoEvento ws = new br.gov.pr.fazenda.nfce.homologacao.evento.RecepcaoEvento();
                    ws.Timeout = Timeout.Infinite;
                    ws.ClientCertificates.Add(oCertificado);
                    ws.nfeCabecMsgValue = new br.gov.pr.fazenda.nfce.homologacao.evento.nfeCabecMsg();
                    ws.nfeCabecMsgValue.cUF = iEstado;
                    ws.nfeCabecMsgValue.versaoDados = "1.00";
                    XmlNode retorno = ws.nfeRecepcaoEvento(nfeDadosMsg);
                    sRetorno = retorno.OuterXml;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erro na inutilização da NFe: " + ex.Message);
            }
            // Returns the response XML, or an empty string after an error or when Servidor matched
            // no block.
            return sRetorno;
        }
    }
}
