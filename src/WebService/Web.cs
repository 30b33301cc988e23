/*
 * Both Invoke overloads start the Send coroutine and return at once; the result comes later
 * through the callback. Send builds either a GET query or a POST form from the parameters, waits
 * for the request, and passes on either the reply text with a null error or an error read by
 * ErrorFromReply. The generic overload then turns the text into T. A reply that fails to parse
 * becomes an invalid-response error, and on any error the callback gets default(T).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HTTP client of the game's web service: sends the parameters to Configuration.WebServiceUrl +
/// path and reads the JSON reply; a failed request's reply carries {"error": code}.
/// </summary>
public static class Web
{
	public enum RequestMethod
	{
		GET,
		POST
	}

	public static void Invoke<T>(string path, Dictionary<string, string> parameters, Action<WebError, T> callback, RequestMethod method)
	{
		Coroutines.Run(Send(path, parameters, method, (error, text) => {
			T result = default(T);
			// The text is parsed only when Send reported no error; otherwise result stays
			// default(T), for example null for a class.
			if (!error)
			{
				try
				{
					result = JSON.ToObject<T>(text);
				}
				catch (Exception e)
				{
					Debug.LogWarning(string.Format("[Web] invalid reply from {0}: {1}", path, e.Message));
					// A malformed reply is turned into an error, so the caller sees a failure
					// instead of a default result paired with no error.
					error = WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_INVALID_RESPONSE);
				}
			}
			if (callback != null)
			{
				callback(error, result);
			}
		}));
	}

	public static void Invoke(string path, Dictionary<string, string> parameters, Action<WebError> callback, RequestMethod method)
	{
		Coroutines.Run(Send(path, parameters, method, (error, text) => {
			if (callback != null)
			{
				callback(error);
			}
		}));
	}

	private static IEnumerator Send(string path, Dictionary<string, string> parameters, RequestMethod method, Action<WebError, string> onDone)
	{
		string url = Configuration.WebServiceUrl + path;
		WWW www;
		if (method == RequestMethod.GET)
		{
			List<string> query = new List<string>();
			// The parameters must not be null, because this loop and the POST loop both enumerate
			// them.
			foreach (var parameter in parameters)
			{
				// Keys and values are percent-escaped and a null value is sent as empty, so {a: "x
				// y"} gives "?a=x%20y". With no parameters the URL still ends in "?".
				query.Add(Uri.EscapeDataString(parameter.Key) + "=" + Uri.EscapeDataString(parameter.Value ?? string.Empty));
			}
			www = new WWW(url + "?" + string.Join("&", query.ToArray()));
		}
		else
		{
			WWWForm form = new WWWForm();
			foreach (var parameter in parameters)
			{
				form.AddField(parameter.Key, parameter.Value ?? string.Empty);
			}
			www = new WWW(url, form);
		}
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			onDone(null, www.text);
		}
		else
		{
			onDone(ErrorFromReply(www.text), null);
		}
	}

	/// <summary>
	/// The service's error code, or CODE_UNABLE_TO_CONNECT_TO_SERVER when no reply came.
	/// </summary>
	private static WebError ErrorFromReply(string text)
	{
		// Text that is empty, or that does not decode to a JSON object with an "error" key, is
		// treated as no reply from the server.
		Hashtable reply = string.IsNullOrEmpty(text) ? null : JSON.JsonDecode(text) as Hashtable;
		if (reply == null || !reply.ContainsKey("error"))
		{
			return WebErrorLookup.ErrorFromCode(WebErrorLookup.CODE_UNABLE_TO_CONNECT_TO_SERVER);
		}
		// Convert.ToInt32 accepts whichever numeric type the decoder produced for the code; a
		// value that is not numeric throws here.
		return WebErrorLookup.ErrorFromCode(Convert.ToInt32(reply["error"]));
	}
}

namespace WebService.Request
{
}
