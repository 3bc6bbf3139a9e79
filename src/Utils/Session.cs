/*
 * Keeps one HTTP client with a cookie container for the app's JSON API, plus the logged-in user.
 * init must run before any request, since it creates the client and the device details every
 * request carries. Callers go through makeApiRequest, which returns the parsed JSON object on
 * success and a String describing the failure otherwise, so callers test the result with is
 * String.
 */
using App.Portable.Utils;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json.Linq;

namespace App.Portable.Utils
{
    public class Session
	{
		private const String apiRoot = "https://demo.zalrafen.example/";
		private const String apiLogin = "v6mobile/login.itg";
		public const String apiService = "v6mobile/service.itg";

		private static CookieContainer cookieContainer;
		private static HttpClientHandler clientHandler;
		private static HttpClient httpClient;
		public static String userId;
		private static String userPassword;
		public static JObject userInfo;

		public static void init()
		{
			userId = null;
			cookieContainer = new CookieContainer();
            // Cookies set by the login response stay in this container and are sent with later
            // service calls.
            clientHandler = new HttpClientHandler { AllowAutoRedirect = true, UseCookies = true, CookieContainer = cookieContainer };
            httpClient = new HttpClient(clientHandler);
            // The APP_API_ROOT environment variable overrides the built-in root; relative paths
            // such as apiService resolve against it.
            httpClient.BaseAddress = new Uri(Environment.GetEnvironmentVariable("APP_API_ROOT") ?? apiRoot);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.Timeout = TimeSpan.FromSeconds(60);

			Device.init();
        }
		//
		// user login
		// 
		public static void userLogin(LongTask task, String user, String password)
		{
			task.report(LongTask.CMD_SHOW_MESSAGE, "start login ...");

			JObject request = new JObject();
            request.Add("reqClass", "Admin");
            request.Add("reqMethod", "login");
            request.Add("username", user);
            request.Add("password", password);
            request.Add("initial", true);
            Object response = Session.makeApiRequest(apiLogin, request);
            if (response is String)
            {
                task.report(LongTask.CMD_LOGIN_FAILED, "login failed:" + response);
                return;
            }
            // The user details are stored only after the server accepts the login, so a failure
            // leaves the previous values.
            userId = user;
            userPassword = password;
            userInfo = (JObject)response;
            task.report(LongTask.CMD_LOGIN_OK, "login OK");
        }

		//
		// create json request & call api and return json result 
		//
		public static Object makeApiRequest(String url, JObject data)
		{
			// Device fields are added to the caller's JObject itself, so passing the same object
			// twice fails with an error for the duplicate keys.
			data.Add("deviceId", Device.deviceId);
			data.Add("device", Device.deviceInfo);

			HttpRequestMessage requestMessage;
			if (data == null)
			{
				requestMessage = new HttpRequestMessage(HttpMethod.Get, url);
			}
			else
			{
				requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
				requestMessage.Content = new StringContent(data.ToString(), Encoding.UTF8, "application/json");
			}
			String resultText = null;
			try
			{
				// Blocks until done and throws the request's own error; call only from a worker
				// thread, as LongTask does, to avoid a deadlock on the UI thread.
				HttpResponseMessage responseMessage = httpClient.SendAsync(requestMessage).GetAwaiter().GetResult();
				if (!responseMessage.IsSuccessStatusCode)
				{
					// For a 404 this returns text like (http status 404)Not Found.
					return "(http status " + (int)responseMessage.StatusCode + ")" + responseMessage.ReasonPhrase;
				}
				resultText = responseMessage.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            }
			catch (Exception ex)
			{
				return ex.Message;
			}

			// json result
			//
			JObject responseJson;
			try
			{
				responseJson = JObject.Parse(resultText);
			}
			catch (Exception e)
			{
				return "response invalid json:" + e.Message;
			}

			// check result status
			//
			int status = -1;
			try
			{
				// A missing or non-numeric resultCode fails the cast and becomes an error text; 0
				// means success, and any other value returns the server's msg, e.g. request
				// failed: bad date.
				status = (int)responseJson["resultCode"];
			}
			catch (Exception)
			{
				return "request failed: resultCode invalid";
			}
			if (status != 0)
			{
				String msg = (String)responseJson["msg"];
				return "request failed: " + msg;
			}
			return responseJson;
		}

		//
		// API test 
		//
		public static void test()
        {
        }
	}
}
