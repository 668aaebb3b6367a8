/*
 * Holds one API reply and parses it as JSON when assigned. A reply whose errorCode is "0" and that
 * carries data fills dataObj, and any other reply sets error instead.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace DeviceDecode.Network
{
    class JQHTTPResult
    {
        string _result;

        public string error { get; set; }

        public string result
        {
            get { return _result; }
            set
            {
                _result = value;
                if (_result != string.Empty && _result != null)
                {
                    resultObj = ParseResult(_result);
                    // errorCode may be the number 0 or the string "0", since both print as "0".
                    // When data is missing or the code differs, dataObj stays null.
                    if (resultObj != null && resultObj["errorCode"] != null && resultObj["errorCode"].ToString().Equals("0") && resultObj["data"] != null)
                    {
                        // The data field may be a nested object or a JSON string. ToString gives
                        // JSON text in both cases, and that text is parsed again. Data that is not
                        // a JSON object throws out of the setter.
                        dataObj = (JObject)JsonConvert.DeserializeObject(resultObj["data"].ToString());
                    }
                    else
                    {
                        error = "解析错误";
                        if (resultObj != null && resultObj["message"] != null)
                        {
                            // For example, {"errorCode":1,"message":"x"} gives error "解析错误:x".
                            error += ":" + resultObj["message"].ToString();
                        }
                    }
                }
            }
        }

        protected JObject ParseResult(String result)
        {
            if (result == null || result == string.Empty)
            {
                return null;
            }
            else
            {
                return (JObject)JsonConvert.DeserializeObject(result);
            }
        }

        protected JObject ParseData(String data)
        {
            if (data == null || data == string.Empty)
            {
                return null;
            }
            else
            {
                return (JObject)JsonConvert.DeserializeObject(data);
            }
        }

        public JObject resultObj { get; set; }

        public JObject dataObj { get; set; }

        public JQHTTPResult()
        {
            error = string.Empty;
            // An empty string skips parsing, so a new instance has no error and no parsed objects.
            result = string.Empty;
            resultObj = null;
            dataObj = null;
        }
    }
}
