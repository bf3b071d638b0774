/*
 * A SOAP client for the statistics web service. Each public method wraps one document-literal
 * operation and passes its arguments in order through SoapHttpClientProtocol.Invoke, returning the
 * first result. The static constructor reads the service address once per process, and every
 * instance copies it into Url.
 */
using System.Configuration;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Interview.StatisticsWebWSDL
{
    /// <summary>
    /// 统计服务 SyvoniaWSDL.asmx 的客户端，地址取程序配置 appSettings 的 StatisticsWebWSDL
    /// </summary>
    [WebServiceBinding(Name = "SyvoniaWSDLSoap", Namespace = "http://tempuri.org/")]
    public class SyvoniaWSDL : SoapHttpClientProtocol
    {
        /// <summary>
        /// Read once and shared by all instances, so a changed config value takes effect only after
        /// a restart.
        /// </summary>
        private static readonly string _Url;

        /// <summary>
        /// 服务地址在基类构造之前读取：Mono 的 Web 服务基类一经构造，程序配置的 appSettings 便读不到了
        /// </summary>
        static SyvoniaWSDL()
        {
            // Without a StatisticsWebWSDL key, the client falls back to a fixed local address on
            // port 8081.
            _Url = ConfigurationManager.AppSettings["StatisticsWebWSDL"] ?? "http://127.0.0.1:8081/SyvoniaWSDL.asmx";
        }

        public SyvoniaWSDL()
        {
            // Every new client is pointed at the address read in the static constructor.
            Url = _Url;
        }

        /// <summary>
        /// 安装统计，成功返回 "1"
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/intjAdd", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string intjAdd(string UID, string IP, string Ditch, string Version, string SystemVersion, string Address)
        {
            // Invoke returns the response values as an object array; element 0 is the operation's
            // return value, cast here to string.
            return (string)Invoke("intjAdd", new object[] { UID, IP, Ditch, Version, SystemVersion, Address })[0];
        }

        /// <summary>
        /// 使用统计（启动、升级、退出）
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/BrowseAdd", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string BrowseAdd(string UID, string Version, string Type)
        {
            return (string)Invoke("BrowseAdd", new object[] { UID, Version, Type })[0];
        }

        /// <summary>
        /// 异常日志
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/SyvoNiaError", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string SyvoNiaError(string UID, string ErrorText, string ErrorMethod, string Errormethod1)
        {
            // The four strings go out unchanged, so any encoding of ErrorText is up to the caller.
            return (string)Invoke("SyvoNiaError", new object[] { UID, ErrorText, ErrorMethod, Errormethod1 })[0];
        }

        /// <summary>
        /// 皮肤：type "0" 列出全部（"id,缩略图"），type "1" 取该皮肤的各项
        /// </summary>
        [SoapDocumentMethod("http://tempuri.org/HaoIebg", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public object[] HaoIebg(string id, string type)
        {
            // The first result is cast to object[], so an answer of another shape throws
            // InvalidCastException; the caller unpacks each element itself.
            return (object[])Invoke("HaoIebg", new object[] { id, type })[0];
        }
    }
}
