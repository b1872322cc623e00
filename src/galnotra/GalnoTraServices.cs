/*
 * A SOAP RPC client of the GalnoTra web service: each method sends its arguments under
 * urn:RSService and casts the first returned value to the method's type. Service faults and
 * network errors come back as exceptions, which the add-to-pack, login and scan code catch and
 * show in a message box.
 */
namespace talnenor.galnotra
{
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <summary>
    /// SOAP client proxy of the GalnoTra web service, RSService.php.
    /// </summary>
    [WebServiceBinding(Name = "RSServiceBinding", Namespace = "urn:RSService")]
    public class GalnoTraServices : SoapHttpClientProtocol
    {
        public GalnoTraServices()
        {
            // The address is read from settings each time a proxy is built, so a changed
            // ServiceUrl takes effect with the next new proxy.
            this.Url = RSSettings.Current.ServiceUrl;
        }

        [SoapRpcMethod("urn:RSService#register_forgotpassword", RequestNamespace = "urn:RSService", ResponseNamespace = "urn:RSService")]
        [return: SoapElement("return")]
        public string register_forgotpassword(string email)
        {
            // Invoke returns the response parts in order, and element 0 is the single return
            // value.
            return (string)this.Invoke("register_forgotpassword", new object[] { email })[0];
        }

        [SoapRpcMethod("urn:RSService#RecommendGalnoTra2008", RequestNamespace = "urn:RSService", ResponseNamespace = "urn:RSService")]
        [return: SoapElement("return")]
        public int RecommendGalnoTra2008(string from, string to, string comments, string user, string password)
        {
            return (int)this.Invoke("RecommendGalnoTra2008", new object[] { from, to, comments, user, password })[0];
        }

        [SoapRpcMethod("urn:RSService#register_login", RequestNamespace = "urn:RSService", ResponseNamespace = "urn:RSService")]
        [return: SoapElement("return")]
        public string register_login(string email, string password)
        {
            // The answer is a string; LoginRS treats only "1" as a successful login.
            return (string)this.Invoke("register_login", new object[] { email, password })[0];
        }

        [SoapRpcMethod("urn:RSService#GetScanResults", RequestNamespace = "urn:RSService", ResponseNamespace = "urn:RSService")]
        [return: SoapElement("return")]
        public string GetScanResults()
        {
            return (string)this.Invoke("GetScanResults", new object[0])[0];
        }

        [SoapRpcMethod("urn:RSService#AddToPack", RequestNamespace = "urn:RSService", ResponseNamespace = "urn:RSService")]
        [return: SoapElement("return")]
        public int AddToPack(string email, string password, int itemid)
        {
            // The returned int counts as added in the add-to-pack form only when it is 1.
            return (int)this.Invoke("AddToPack", new object[] { email, password, itemid })[0];
        }
    }
}
