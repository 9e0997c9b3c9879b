/*
 * Sends one source string to a machine translation service and returns it paired with the reply.
 * get_TUlist fills an MT_Data object, serializes it to JSON, posts it to a URL built from the
 * inherited ServiceUrl and the organization, and reads the first entry of the MT_Return reply.
 * When it returns, the list holds exactly one two-element list: the source and the translation
 * passed through escapeTarget.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace WeldaTo
{
    public class MTClient:Common
    {


    public  List<List<string>> get_TUlist(string organization, string engine,string source, string sourcelang,string targetlang)
        {
            List<List<string>> listTrans = new List<List<string>>();
            string MTreturn = "";
            // If either language code is empty, no request is sent and the translation slot is
            // filled from an empty string.
            if (sourcelang != "" && targetlang != "")
            {
                // Create a request using a URL that can receive a post. 
                string url = ServiceUrl + "/mt/" + organization + "/translate";

                if(engine == "kantanmt")
                {
                    url = ServiceUrl + "/mt/" + organization + "/get_can_translate";
                }

                MT_Data postData = new MT_Data();
                postData.Segments = new string[1] { source };
                postData.source = sourcelang;
                postData.target = targetlang;
                postData.organization = organization;
                postData.engine = engine;
                JavaScriptSerializer js = new JavaScriptSerializer();
                // The same serializer is reused for the reply at the Deserialize call, so this
                // raised limit keeps long replies from exceeding the default maximum length.
                js.MaxJsonLength = Int32.MaxValue;
                string payload = js.Serialize(postData);

                // The |= adds TLS 1.2 to the process-wide protocol set without dropping protocols
                // already enabled.
                ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;
                HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
                // Set the Method property of the request to POST.

                request.ContentType = "Application/Json";
                request.Method = "POST";

                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {

                    streamWriter.Write(payload);
                }

                // Get the response.
                string returnString;
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)request.GetResponse())
                {
                    // Get the stream containing content returned by the server.
                    using (var streamReader = new StreamReader(httpWebResponse.GetResponseStream(), System.Text.Encoding.UTF8))
                    {
                        returnString = streamReader.ReadToEnd();
                    }
                }

                MT_Return decode = js.Deserialize<MT_Return>(returnString);
                
                // Only data[0] is used; a null or empty array leaves the translation empty.
                if(decode.data != null)
                {
                    if(decode.data.Length > 0)
                    {
                        MTreturn = decode.data[0];
                    }
                }
                
            }
            //add source & MT translation to return object
            List<string> TUFinal = new List<string>();
            // Order matters: index 0 is the source and index 1 the translation, which the caller
            // reads as translation[1].
            TUFinal.Add(source);
            TUFinal.Add(escapeTarget(MTreturn));
            listTrans.Add(TUFinal);
            return listTrans;
        }
        }
}
