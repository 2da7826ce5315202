/*
 * Sends SQL text to a remote HTTP endpoint and turns the reply into objects. Each request URL is
 * built from the static AppEndPoint and DatabaseName, so DatabaseName must be set before any call.
 * A reply is read as key=value text: an error key becomes DataAccessException for OleDbException
 * messages or a plain Exception otherwise, and the JSON after "&json=" is deserialized;
 * ExecuteNonQuery parses the result key as an int instead. Timeouts surface as TimeoutException.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Text;

namespace BraneVia
{
    public static class aDatabase
    { 
        public static string AppEndPoint = "www.app.example:5050";
        /// <summary>
        /// Shared by every request; while it is null, the databaseName parameter is sent empty.
        /// </summary>
        public static string DatabaseName;

        public static string GetData(string sql)
        {
            try
            {
                using var client = new ExtendedWebClient();
                // The SQL is percent-encoded so that '&', '=' and spaces in it cannot break the
                // query string.
                byte[] response = client.DownloadData(String.Format("http://{0}/SolveDex/ReqGetData?databaseName={1}&sql={2}", AppEndPoint, DatabaseName, Uri.EscapeDataString(sql)));
                var ret = Encoding.UTF8.GetString(response);

                return ret;
            }
            catch (WebException wex)
            {
                // Timeouts from ExtendedWebClient become TimeoutException; other web errors keep
                // only their message.
                if (wex.Status == WebExceptionStatus.Timeout)
                    throw new TimeoutException();
                else
                    throw new Exception(wex.Message);
            }
        }

        /// <summary>
        /// Deserializes against o as an anonymous-type template; the Type argument only lets the
        /// compiler infer T.
        /// </summary>
        public static T GetData<T>(string sql, object o, T Type)
        {
            try
            {
                var ret = GetData(sql);
                var error = ret.QueryString("error");

                if (error.Contains("OleDbException"))
                    throw new DataAccessException(error.Replace("OleDbException: ", ""));
                else if (error != String.Empty)
                    throw new Exception(error);

                return JsonConvert.DeserializeAnonymousType(ret.AllStringAfter("&json="), (T)o);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static T GetData<T>(string sql)
        {
            try
            {
                var ret = GetData(sql);
                var error = ret.QueryString("error");

                if (error.Contains("OleDbException"))
                    throw new DataAccessException(error.Replace("OleDbException: ", ""));
                else if (error != String.Empty)
                    throw new Exception(error);

                ret = ret.AllStringAfter("&json=");

                // When T is not a list, array or interface, the reply's first and last characters
                // are stripped, so "[{...}]" becomes "{...}" for a single object.
                if (!typeof(T).IsGenericList() && !typeof(T).IsArray && !typeof(T).IsInterface)
                    ret = ret.Substring(1, ret.Length - 2);

                return JsonConvert.DeserializeObject<T>(ret);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public static int ExecuteNonQuery(string sql)
        {
            try
            {
                using var client = new ExtendedWebClient();
                byte[] response = client.DownloadData(String.Format("http://{0}/SolveDex/ReqExecuteNonQuery?databaseName={1}&sql={2}", AppEndPoint, DatabaseName, Uri.EscapeDataString(sql)));

                var ret = Encoding.UTF8.GetString(response);

                var error = ret.QueryString("error");

                if (error.Contains("OleDbException"))
                    throw new DataAccessException(error.Replace("OleDbException: ", ""));
                else if (error != String.Empty)
                    throw new Exception(error);

                // A missing result key yields an empty string, which int.Parse rejects with a
                // FormatException.
                return int.Parse(ret.QueryString("result"));
            }
            catch (WebException wex)
            {
                if (wex.Status == WebExceptionStatus.Timeout)
                    throw new TimeoutException();
                else
                    throw new Exception(wex.Message);
            }
        }

    }
}
