/*
 * Fetches a URL with an HTTP GET and returns the response body as text, or null on any failure.
 */
using System;
using System.IO;
using System.Net;

namespace CollectorPro.Code
{
    public class Network
    {
        private Message message = new Message();
        #region JSON格式网络访问
        public string JSON(string u)
        {
            string JSONstr = null;
            try
            {
                WebRequest hpwebRequest = WebRequest.Create(u);
                hpwebRequest.Method = "GET";
                // The timeout is five seconds, in milliseconds. A timeout, an unreachable host or
                // an error status raises an exception that is caught below, leaving JSONstr null.
                hpwebRequest.Timeout = 5000;
                hpwebRequest.Credentials = CredentialCache.DefaultCredentials;
                WebResponse hpresponse = hpwebRequest.GetResponse();
                Stream responses = hpresponse.GetResponseStream();
                // StreamReader decodes as UTF-8 unless a byte-order mark says otherwise. The body
                // is not parsed, so callers receive raw text.
                StreamReader reader = new StreamReader(responses);
                JSONstr = reader.ReadToEnd();

                reader.Close();
                responses.Close();
                hpresponse.Close();
            }
            catch (Exception ex)
            {
                message.DebugOut(ex.Message);//输出调试数据
            }
            return JSONstr;
        }
        #endregion
    }
}
