// Clientes dos web services da SEFAZ, um namespace por endereço, como os chamam Servidores
// e ServidorNFC. O trabalho comum (envelope SOAP 1.2, endereço, resposta) fica em ClienteSefaz.
using System.Xml;

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.homnfce.autorizacao
{
    /// <summary>
    /// This class declares no members, so everything this header carries comes from CabecalhoSefaz.
    /// It exists only to be a distinct type for the generic argument on the next line.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// nfeAutorizacaoLote hands the given node to the inherited Enviar untouched and returns
    /// Enviar's node as is. It does no checks of its own, so null input and failures behave as
    /// Enviar makes them.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.homnfce.retautorizacao
{
    /// <summary>
    /// This nfeCabecMsg is a separate class from the one in the namespace above.
    /// ClienteSefaz&lt;nfeCabecMsg&gt; here is therefore a different closed generic type, and any
    /// static members of ClienteSefaz&lt;T&gt; are kept apart per type.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The simple name NfeRetAutorizacao repeats across many namespaces. Importing two of them with
    /// using directives makes it ambiguous, so refer to it by full namespace or an alias.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfce.autorizacao
{
    /// <summary>
    /// This declaration is identical to the homnfce header but is still a different type; merging
    /// the two would give both clients one shared closed base.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Same pass-through shape as the homnfce client. Only the enclosing namespace tells the two
    /// NfeAutorizacao classes apart.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfce.evento
{
    /// <summary>
    /// A fresh empty header again, so this event client's generic base differs from every
    /// autorizacao client's.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// nfeRecepcaoEvento neither wraps nor inspects the event node, so any building or checking
    /// must happen before the call.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Named NfeInutilizacao2 with method nfeInutilizacaoNF2. The ba and pr namespaces use
    /// NfeInutilizacao or NfeInutilizacao3 instead, so moving a call between those namespaces also
    /// changes the call itself.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The returned XmlNode is whatever Enviar produced; a caller reading the reply depends on
    /// Enviar, not on this class.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Most namespaces name the status call nfeStatusServicoNF2, but the ba and pr.fazenda nfe and
    /// nfce clients use nfeStatusServicoNF. Code that chooses by state must branch on the method
    /// name as well as the namespace.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.autorizacao
{
    /// <summary>
    /// The nfe namespaces get header types separate from the nfce ones above, so nfe and nfce
    /// clients never share a closed ClienteSefaz base.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The nfe counterpart of the nfce client above; both forward to Enviar identically, so the
    /// namespace the caller names picks the endpoint.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// This method only exposes the inherited Enviar under the event service's public name and
    /// returns its result unchanged.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Same class and method names as the nfce inutiliza client; the nfe versus nfce segment of the
    /// namespace is the only difference.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// This class declares no fields; any state kept between calls belongs to ClienteSefaz.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.am.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for the am nfe namespace. It returns the reply node without interpreting it,
    /// so reading the status from it is up to the caller.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Keeps the common NfeAutorizacao and nfeAutorizacaoLote names, although the ba inutiliza and
    /// status clients below drop the 2 suffix.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.inutiliza
{
    /// <summary>
    /// This header is separate again, so this ba client and the other inutiliza clients never share
    /// a closed ClienteSefaz base.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Named NfeInutilizacao with method nfeInutilizacaoNF, without the 2 suffix most inutiliza
    /// clients carry. Code written against NfeInutilizacao2 will not compile against this class.
    /// </summary>
    public class NfeInutilizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Keeps the nfeRetAutorizacaoLote method name, unlike the pr.fazenda clients further down,
    /// which expose nfeRetAutorizacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ba.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeStatusServico with nfeStatusServicoNF, again without the 2 suffix; a caller picking the
    /// status client for ba must use these names.
    /// </summary>
    public class NfeStatusServico : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Like every NfeAutorizacao class here, this is a pass-through to Enviar; only the ce
    /// namespace selects it.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.evento
{
    /// <summary>
    /// The header is declared anew in each namespace rather than reused, which keeps each client's
    /// generic base type separate.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Every RecepcaoEvento class uses the same nfeRecepcaoEvento name, so moving an event call
    /// between namespaces changes only the qualified class name.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Uses the 2-suffix names, matching the am clients rather than ba.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Forwards to Enviar and returns the node it gets back. No overload takes a string, so callers
    /// must build an XmlNode first.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ce.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for ce, using the nfeStatusServicoNF2 name that most namespaces share.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.autorizacao
{
    /// <summary>
    /// Using the same header name in every namespace lets each client line read identically while
    /// still binding to a different type.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Its declaration matches the state clients, so the choice between sefazvirtual and a state
    /// endpoint rests entirely on the caller's namespace.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Sends the event node to Enviar unchanged and returns Enviar's reply node.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Has the same shape and names as the state clients called NfeInutilizacao2.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The result is an untyped XmlNode; turning it into objects is left to the caller.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.sefazvirtual.www.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for sefazvirtual; the node passes through to Enviar untouched.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.autorizacao
{
    /// <summary>
    /// This header type is separate from sefazvirtual's, so the svc.an clients get their own closed
    /// ClienteSefaz bases.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The svc.an clients use the same class and method names as the sefazvirtual ones, so the two
    /// sets differ only by namespace and header type.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for svc.an; it adds nothing to Enviar beyond the public method name.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// svc.an keeps the nfeRetAutorizacaoLote name used outside pr.fazenda.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.fazenda.svc.an.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for svc.an; it returns Enviar's reply node as is.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// No constructor is declared here, so construction depends entirely on what ClienteSefaz
    /// provides.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The go event client forwards the node unchanged and returns the reply node unchanged.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// go follows the 2-suffix naming for inutiliza.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Its method takes exactly one XmlNode and returns one; any extra parameters must be carried
    /// inside that node.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.go.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status call for go under the nfeStatusServicoNF2 name.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.autorizacao
{
    /// <summary>
    /// This header stays empty; adding members here would affect only this one namespace's client.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Forwards the node to Enviar unchanged; any validation of the batch has to happen in the
    /// caller or in Enviar.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The mg event client has the same shape as every other RecepcaoEvento.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// 2-suffix inutiliza names, the same as the go and ms clients.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Returns Enviar's node without reading it, so errors reported inside a reply are not detected
    /// here.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mg.fazenda.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for mg.fazenda.nfe.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The ms.fazenda clients share names with the ms.nfe.homologacao ones, so code that names both
    /// must qualify them.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event call forwarded unchanged to Enviar.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza client with the 2-suffix class and method names.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Pass-through retautorizacao call; the reply node comes back as Enviar returns it.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.fazenda.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for the ms.fazenda namespace.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.autorizacao
{
    /// <summary>
    /// A separate header type, so this client's base differs from the ms.fazenda autorizacao
    /// client's even though the source lines match.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Only the ms.nfe.homologacao namespace distinguishes this autorizacao client from the
    /// ms.fazenda one.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for ms.nfe.homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Same 2-suffix naming as its ms.fazenda sibling.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Forwards to Enviar; the class declares no state.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.ms.nfe.homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for ms.nfe.homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The mt nfce clients are declared in two runs, split by the nested homologacao namespace;
    /// source order has no effect on how they compile.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for mt.sefaz.nfce, forwarding unchanged to Enviar.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.homologacao.autorizacao
{
    /// <summary>
    /// homologacao is nested inside mt.sefaz.nfce, so code within that namespace can reach this
    /// header as homologacao.autorizacao.nfeCabecMsg.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// From inside mt.sefaz.nfce, this class can be named as
    /// homologacao.autorizacao.NfeAutorizacao, but outside that namespace it needs full
    /// qualification.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under the nested mt homologacao namespace.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// 2-suffix inutiliza names under mt homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under mt homologacao; its reply node is returned unread.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The second mt nfce run continues here with inutiliza.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for mt.sefaz.nfce, passing the node straight through.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for mt.sefaz.nfce.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for mt.sefaz.nfe, separate from the nfce client of the same name.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event call forwarded unchanged.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza with the 2-suffix names.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Returns Enviar's reply node unchanged.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.mt.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for mt.sefaz.nfe.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The pe clients are spread over pe.sefaz.nfe, its nested homologa namespace, and the sibling
    /// nfehomolog namespace, so the right client depends on which of the three the caller names.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for pe.sefaz.nfe.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.evento
{
    /// <summary>
    /// homologa is nested under pe.sefaz.nfe, while nfehomolog further down is a sibling of nfe,
    /// not a child; only the nested one can be reached from inside pe.sefaz.nfe by a short name.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under pe.sefaz.nfe.homologa.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza under homologa, using the 2-suffix names.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.homologa.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under homologa, named nfeStatusServicoNF2.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for pe.sefaz.nfe itself, declared after the nested namespace; order does not
    /// matter to the compiler.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for pe.sefaz.nfe, passing the node through unchanged.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for pe.sefaz.nfe.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.autorizacao
{
    /// <summary>
    /// The header for the nfehomolog namespace, a sibling of pe.sefaz.nfe rather than part of it.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The autorizacao client for nfehomolog; it needs its full namespace, because it is not nested
    /// under pe.sefaz.nfe.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pe.sefaz.nfehomolog.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for nfehomolog, forwarding unchanged to Enviar.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.autorizacao
{
    /// <summary>
    /// pr.fazenda headers are also empty; the different class names below come from the client
    /// declarations, not from the headers.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The class is named NfeAutorizacao3, but its method keeps the usual nfeAutorizacaoLote name,
    /// so only the type name changes for pr.fazenda callers.
    /// </summary>
    public class NfeAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// pr.fazenda event clients keep the common RecepcaoEvento and nfeRecepcaoEvento names.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeAutorizacao3 under the nested nfce.homologacao namespace, with the same method name as
    /// everywhere else.
    /// </summary>
    public class NfeAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under pr.fazenda.nfce.homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeInutilizacao3 exposes nfeInutilizacaoNF, with no suffix on the method, unlike both
    /// NfeInutilizacao2 and ba's NfeInutilizacao class name.
    /// </summary>
    public class NfeInutilizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeRetAutorizacao3 exposes nfeRetAutorizacao, not nfeRetAutorizacaoLote, so retautorizacao
    /// calls shared with other states need a separate branch for pr.fazenda.
    /// </summary>
    public class NfeRetAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacao(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeStatusServico3 with method nfeStatusServicoNF; the version suffix sits on the class but
    /// not on the method.
    /// </summary>
    public class NfeStatusServico3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Same NfeInutilizacao3 names as the nfce homologacao client.
    /// </summary>
    public class NfeInutilizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeRetAutorizacao3 with nfeRetAutorizacao, matching the nfce homologacao client.
    /// </summary>
    public class NfeRetAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacao(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for pr.fazenda.nfce using the 3-suffix class.
    /// </summary>
    public class NfeStatusServico3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// pr.fazenda.nfe also uses NfeAutorizacao3 with nfeAutorizacaoLote.
    /// </summary>
    public class NfeAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for pr.fazenda.nfe.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeAutorizacao3 under pr.fazenda.nfe.homologacao, forwarding unchanged to Enviar.
    /// </summary>
    public class NfeAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The retautorizacao client here also uses the 3-suffix names.
    /// </summary>
    public class NfeRetAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacao(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeInutilizacao3 for pr.fazenda.nfe.
    /// </summary>
    public class NfeInutilizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeRetAutorizacao3 with nfeRetAutorizacao for pr.fazenda.nfe.
    /// </summary>
    public class NfeRetAutorizacao3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacao(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeStatusServico3 with nfeStatusServicoNF for pr.fazenda.nfe.
    /// </summary>
    public class NfeStatusServico3 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.evento
{
    /// <summary>
    /// nfe2.homologacao is a separate namespace from nfe.homologacao, so these clients share
    /// nothing with the 3-suffix ones above.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under pr.fazenda.nfe2.homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Unlike the other pr.fazenda inutiliza clients, this one uses NfeInutilizacao2 and
    /// nfeInutilizacaoNF2, so pr.fazenda code must branch by namespace here too.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.pr.fazenda.nfe2.homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// This status client is named NfeStatusServico2 with nfeStatusServicoNF2, again differing from
    /// the 3-suffix pr.fazenda status clients.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce.autorizacao
{
    /// <summary>
    /// The rs namespaces use underscore segments such as nfce_homologacao, so those are siblings of
    /// nfce, not nested inside it.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for rs.sefazrs.nfce, forwarding unchanged to Enviar.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for rs.sefazrs.nfce.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for rs.sefazrs.nfce with the 2-suffix names.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for rs.sefazrs.nfce, returning the reply node unread.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for rs.sefazrs.nfce.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce_homologacao.autorizacao
{
    /// <summary>
    /// nfce_homologacao is one identifier, not a nested namespace, so it cannot be reached as
    /// nfce.homologacao the way the sp and mt clients can.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under rs.sefazrs.nfce_homologacao.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce_homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under rs.sefazrs.nfce_homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce_homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// 2-suffix inutiliza under nfce_homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce_homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under nfce_homologacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfce_homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under nfce_homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for rs.sefazrs.nfe.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for rs.sefazrs.nfe.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for rs.sefazrs.nfe.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for rs.sefazrs.nfe.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for rs.sefazrs.nfe.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under rs.sefazrs.nfe_homologacao.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under rs.sefazrs.nfe_homologacao, passing the node through.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.sefazrs.nfe_homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under rs.sefazrs.nfe_homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce.autorizacao
{
    /// <summary>
    /// The svrs headers are separate types from the sefazrs ones, even though both sit under the rs
    /// namespace.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// This and the sefazrs autorizacao client share names and differ only in the svrs versus
    /// sefazrs segment.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for rs.svrs.nfce.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for rs.svrs.nfce.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for rs.svrs.nfce.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for rs.svrs.nfce.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce_homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under rs.svrs.nfce_homologacao.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce_homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under rs.svrs.nfce_homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce_homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza under rs.svrs.nfce_homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce_homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under rs.svrs.nfce_homologacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfce_homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under rs.svrs.nfce_homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for rs.svrs.nfe.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for rs.svrs.nfe.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for rs.svrs.nfe.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for rs.svrs.nfe.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for rs.svrs.nfe.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under rs.svrs.nfe_homologacao.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under rs.svrs.nfe_homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza under rs.svrs.nfe_homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under rs.svrs.nfe_homologacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.rs.svrs.nfe_homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under rs.svrs.nfe_homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.autorizacao
{
    /// <summary>
    /// The sp clients also use nested homologacao namespaces, so code inside sp.fazenda.nfce can
    /// reach them by the short name homologacao.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for sp.fazenda.nfce, forwarding unchanged to Enviar.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for sp.fazenda.nfce.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under the nested sp.fazenda.nfce.homologacao namespace.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under sp nfce homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza under sp nfce homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under sp nfce homologacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under sp nfce homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for sp.fazenda.nfce.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for sp.fazenda.nfce.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfce.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for sp.fazenda.nfce.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao for sp.fazenda.nfe.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.consulta
{
    /// <summary>
    /// The consulta header, like all the others, is empty and serves only as the generic argument.
    /// </summary>
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// NfeConsulta2 with nfeConsultaNF2 appears only in the sp namespaces; it forwards the query
    /// node to Enviar and returns the reply unchanged.
    /// </summary>
    public class NfeConsulta2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeConsultaNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client for sp.fazenda.nfe.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.autorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Autorizacao under sp.fazenda.nfe.homologacao.
    /// </summary>
    public class NfeAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.consulta
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// The homologacao consulta client has the same names as the sp.fazenda.nfe one.
    /// </summary>
    public class NfeConsulta2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeConsultaNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.evento
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Event client under sp nfe homologacao.
    /// </summary>
    public class RecepcaoEvento : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRecepcaoEvento(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza under sp nfe homologacao.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao under sp nfe homologacao.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.homologacao.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status under sp nfe homologacao.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.inutiliza
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Inutiliza for sp.fazenda.nfe, using the 2-suffix names.
    /// </summary>
    public class NfeInutilizacao2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeInutilizacaoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.retautorizacao
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Retautorizacao for sp.fazenda.nfe, returning Enviar's node as is.
    /// </summary>
    public class NfeRetAutorizacao : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeRetAutorizacaoLote(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}

namespace Nota_Fiscal_Eletronica.br.gov.sp.fazenda.nfe.status
{
    public class nfeCabecMsg : CabecalhoSefaz { }
    /// <summary>
    /// Status client for sp.fazenda.nfe; like every client here, it passes the node through
    /// unchanged.
    /// </summary>
    public class NfeStatusServico2 : ClienteSefaz<nfeCabecMsg> { public XmlNode nfeStatusServicoNF2(XmlNode nfeDadosMsg) { return Enviar(nfeDadosMsg); } }
}
