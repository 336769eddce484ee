/*
 * Sends HTTP requests through HttpWebRequest and returns results as clsHttpRequestResult objects,
 * catching exceptions from sending and reading. Headers, Basic credentials and a content type are
 * applied first. GET and HEAD read the response directly, while other methods first write the body
 * to the request stream. A non-success status makes GetResponse throw WebException, so such
 * replies come back with Exception set and StatusCode null. When SetLogWriter has opened a file,
 * each request and its outcome are appended as blocks of "##" lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml.Linq;
using IxmeLix5;

namespace SOLRIREL.UpdateManager.Serializer.Classes.General
{
	#region Classes
	public static class clsHttpHelper
	{
		private static object m_LockObject = new object();
		private static StreamWriter m_LogWriter = null;

		#region Constructors
		static clsHttpHelper()
		{
			// Sends request bodies immediately instead of waiting for a 100-Continue reply. This
			// is a process-wide setting that applies to service points created afterwards.
			ServicePointManager.Expect100Continue = false;
			PWDebug.AddDescriptorType(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType,"HttpHelper");
		}
		#endregion

		#region External Methods
		/// <summary>
		/// Closes any current log, then creates or overwrites the named file. A null or empty name
		/// just turns logging off, and a failure to open the file leaves logging off silently.
		/// </summary>
		public static void SetLogWriter(string filename)
		{
			StreamWriter olddumpwriter = m_LogWriter;
			lock (m_LockObject)
			{
				m_LogWriter = null;
				if (olddumpwriter != null)
				{
					try { olddumpwriter.Dispose(); }
					catch { }
				}
				if (!String.IsNullOrEmpty(filename))
				{
					try
					{
						m_LogWriter = new StreamWriter(filename, false);
					}
					catch { }
				}
			}
		}
		/// <summary>
		/// Adds a newline when the text lacks one and flushes every entry; write errors are
		/// swallowed.
		/// </summary>
		public static void WriteLog(string text)
		{
			try
			{
				lock (m_LockObject)
				{
					if (m_LogWriter != null)
					{
						m_LogWriter.Write(text);
						if (!text.EndsWith("\n"))
							m_LogWriter.Write("\n");
						m_LogWriter.Flush();
					}
				}
			}
			catch { }
		}
		public static clsHttpRequestResult Request(Uri url, string method, XDocument content, NetworkCredential credentials = null, Dictionary<string, object> headers = null)
		{
			return Request(url, method, content.Root, credentials, headers);
		}
		/// <summary>
		/// Sends the element's string form with content type text/xml.
		/// </summary>
		public static clsHttpRequestResult Request(Uri url, string method, XElement content, NetworkCredential credentials = null, Dictionary<string, object> headers = null)
		{
			return Request(url, method, "text/xml", content.ToString(), credentials, headers);
		}
		public static clsHttpRequestResult Request(Uri url, string method= "GET", string contenttype=null, string content=null, NetworkCredential credentials=null, Dictionary<string, object> headers = null)
		{
			clsHttpRequestResult retval = null;
			PWDebug.ShowData(0, "HTTP Request: " + url.ToString() + " METHOD: " + method);
			clsPerformanceTime mytimemeasure = new clsPerformanceTime();
			mytimemeasure.SetStart();

			try
			{
				var myrequest = (HttpWebRequest)WebRequest.Create(url);
				myrequest.Method = method.ToUpper();
				if (headers != null)
				{
					foreach(KeyValuePair<string,object> header in headers)
					{
						// User-Agent is a restricted header that HttpWebRequest accepts only
						// through its property, so it is routed there. Other values are converted
						// with Convert.ToString.
						string myvalue = System.Convert.ToString(header.Value);
						if ((header.Key != null) && (String.Equals(header.Key, "User-Agent", StringComparison.OrdinalIgnoreCase)))
							myrequest.UserAgent = myvalue;
						else
							myrequest.Headers[header.Key] = myvalue;
					}
				}
				if (credentials != null)
				{
					// Builds the Basic Authorization header directly, so credentials go out with
					// the first request rather than only after a 401 challenge.
					string autoriz = credentials.UserName + ":" + credentials.Password;
					autoriz = System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(autoriz));
					myrequest.Headers[HttpRequestHeader.Authorization] = "Basic " + autoriz;
				}
				if (contenttype != null)
					myrequest.ContentType = contenttype;

				if (m_LogWriter!=null)
				{
					string dumpstr = "## START     : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
					dumpstr += "\n## URL       : " + url.AbsoluteUri + " Method: " + method;
					if (content!=null)
						dumpstr += "## REQUEST : \n" + content;
					WriteLog(dumpstr);
				}

				// GET and HEAD never open a request stream, because HttpWebRequest refuses a body
				// for these methods.
				if ((myrequest.Method == "GET")||(myrequest.Method == "HEAD"))
				{
					try
					{
						using (HttpWebResponse response = (HttpWebResponse)myrequest.GetResponse())
						{
							using (var sr = response.GetResponseStream())
							{
								using (var r = new StreamReader(sr))
								{
									// Response Content einlesen
									string responsecontent = r.ReadToEnd();
									PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + mytimemeasure.TimeElapstMS.ToString("0") + "ms");
									if (m_LogWriter!=null)
									{
										string dumpstr = "";
										if (myrequest.Method == "HEAD")
										{
											dumpstr += "## HEAD  :\n";
											if(response.Headers!=null)
												dumpstr += response.Headers.ToString();
											else
												dumpstr += "NULL";
										}
										else
											dumpstr += "## RESPONSE  :\n" + responsecontent;
										dumpstr += "\n## END       : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz");
										WriteLog(dumpstr);
									}
									// Headers are kept so HEAD callers can read them; for HEAD the
									// response text is normally empty.
									retval = new clsHttpRequestResult(response.StatusCode, responsecontent, response.Headers);
								}
							}
						}
					}
					catch (Exception ex)
					{
						// Closing the error response frees its connection.
						if ((ex is WebException) && (((WebException)ex).Response != null)) ((WebException)ex).Response.Close();
						PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + mytimemeasure.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
						if (m_LogWriter != null)
							WriteLog("## RESPONSE  :\n## Exception: " + ex.Message + "\n## END       : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
						retval = new clsHttpRequestResult(ex);
					}
				}
				else
				{
					using (var dataStream = myrequest.GetRequestStream())
					{

						if (content != null)
						{
							// Disposing the StreamWriter also closes dataStream, which completes
							// the body before GetResponse reads the reply. When content is null,
							// no body is written.
							using (var writer = new StreamWriter(dataStream))
							{
								writer.Write(content);
							}
						}
						try
						{
							using (HttpWebResponse response = (HttpWebResponse)myrequest.GetResponse())
							{
								PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + mytimemeasure.TimeElapstMS.ToString("0") + "ms");

								using (var sr = response.GetResponseStream())
								{
									using (var r = new StreamReader(sr))
									{
										// Response Content einlesen
										string responsecontent = r.ReadToEnd();
										if (m_LogWriter != null)
											WriteLog("## RESPONSE  :\n" + responsecontent + "\n## END       : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
										retval = new clsHttpRequestResult(response.StatusCode, responsecontent, response.Headers);
									}
								}
							}
						}
						catch (Exception ex)
						{
							if ((ex is WebException) && (((WebException)ex).Response != null)) ((WebException)ex).Response.Close();
							PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + mytimemeasure.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
							if (m_LogWriter != null)
								WriteLog("## RESPONSE  :\n## Exception: " + ex.Message + "\n## END       : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
							retval = new clsHttpRequestResult(ex);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Failures outside the inner handlers, such as creating the request, setting a
				// header or opening the request stream, are logged here as a complete block.
				if (m_LogWriter != null)
					WriteLog("## START     : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz") 
						+ "\n## URL       : " + url.AbsoluteUri + " Method: " + method 
						+ "\n## RESPONSE  :\n## Exception: " + ex.Message
						+ "\n## END       : " + System.DateTime.Now.ToString("yyyy-dd-MM HH:mm:ss.ffffzzz"));
				PWDebug.ShowData(0, "HTTP Response: " + url.ToString() + " Elapsed: " + mytimemeasure.TimeElapstMS.ToString("0") + "ms EXCEPTION: " + ex.Message);
				retval = new clsHttpRequestResult(ex);
			}

			return retval;
		}
		#endregion
	}
	/// <summary>
	/// Holds either Exception, or StatusCode, Response and HeaderCol. Response starts as "", so the
	/// exception form has an empty string rather than null.
	/// </summary>
	public class clsHttpRequestResult
	{
		#region Constructors
		internal clsHttpRequestResult(Exception exception)
		{ 
			Exception = exception;
		}
		internal clsHttpRequestResult(HttpStatusCode statuscode, string response, WebHeaderCollection headercol)
		{
			StatusCode = statuscode;
			Response = response;
			HeaderCol = headercol;
		}
		#endregion

		#region Externe properties

		public readonly HttpStatusCode? StatusCode;
		public readonly WebHeaderCollection HeaderCol;
		public readonly Exception Exception;
		public readonly string Response = "";

		#endregion
	}
	#endregion
}
