// Stand-in for the app's v6mobile server: answers login and job search from the users, customers, jobs
// and vehicles in data.json, on loopback.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace ApiServer
{
    public static class Server
    {
        static JObject data;
        static readonly ConcurrentDictionary<string, JObject> sessions = new ConcurrentDictionary<string, JObject>();

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            start(url);
            Console.WriteLine("listening on " + url);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void start(string url)
        {
            data = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => answer(context));
                }
            }) { IsBackground = true }.Start();
        }

        static void answer(HttpListenerContext context)
        {
            JObject reply;
            string session = null;
            try
            {
                JObject request = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                string call = context.Request.Url.AbsolutePath + " " + request["reqClass"] + "." + request["reqMethod"];
                if (call.EndsWith("v6mobile/login.itg Admin.login"))
                {
                    reply = login(request, out session);
                }
                else if (call.EndsWith("v6mobile/service.itg Task.search"))
                {
                    reply = search(request, context.Request.Cookies["session"]?.Value);
                }
                else
                {
                    reply = failure("unknown request " + call);
                }
            }
            catch (Exception e)
            {
                reply = failure("bad request: " + e.Message);
            }
            if (session != null)
            {
                context.Response.AppendCookie(new Cookie("session", session, "/"));
            }
            byte[] body = Encoding.UTF8.GetBytes(reply.ToString());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        static JObject failure(string message)
        {
            return new JObject { ["resultCode"] = 1, ["msg"] = message };
        }

        static IEnumerable<JObject> all(string name)
        {
            return data[name].Children<JObject>();
        }

        static IEnumerable<JObject> linkedCustomers(JObject user)
        {
            return all("customers").Where(customer => user["customers"].Values<string>().Contains((string)customer["code"]));
        }

        /// <summary>
        /// A known user with that password gets the user's fields (not the password) and the linked
        /// customers, and a new session.
        /// </summary>
        static JObject login(JObject request, out string session)
        {
            session = null;
            JObject user = all("users").FirstOrDefault(u => (string)u["username"] == (string)request["username"]);
            if (user == null || (string)user["password"] != (string)request["password"])
            {
                return failure("invalid user or password");
            }
            session = Guid.NewGuid().ToString("N");
            sessions[session] = user;
            JObject reply = new JObject { ["resultCode"] = 0 };
            foreach (JProperty field in user.Properties().Where(field => field.Name != "password" && field.Name != "customers"))
            {
                reply.Add(field.Name, field.Value);
            }
            reply["linkedCustomerList"] = new JArray(linkedCustomers(user));
            return reply;
        }

        /// <summary>
        /// The customer's jobs dated on or after dateStart in that state, and of that postcode and
        /// suburb (in any case) when given; with each vehicle that carries one of them.
        /// </summary>
        static JObject search(JObject request, string session)
        {
            JObject user;
            if (session == null || !sessions.TryGetValue(session, out user))
            {
                return failure("not logged in");
            }
            string customer = (string)request["customerCode"];
            if (!linkedCustomers(user).Any(c => (string)c["code"] == customer))
            {
                return failure("customer " + customer + " is not linked to " + user["username"]);
            }
            List<JObject> jobs = all("jobs").Where(job => (string)job["customerCode"] == customer
                && string.CompareOrdinal((string)job["date"], (string)request["dateStart"]) >= 0
                && (string)job["state"] == (string)request["state"]
                && matches(job, request, "postcode") && matches(job, request, "suburb")).ToList();
            JArray vehicles = new JArray();
            foreach (JObject vehicle in all("vehicles"))
            {
                JArray carried = new JArray(jobs.Where(job => (string)job["fleetNo"] == (string)vehicle["fleetNo"]).Select(job => job["jobRefNo"]));
                if (carried.Count > 0)
                {
                    JObject found = (JObject)vehicle.DeepClone();
                    found["jobRefNoList"] = carried;
                    vehicles.Add(found);
                }
            }
            return new JObject { ["resultCode"] = 0, ["jobList"] = new JArray(jobs), ["vehicleList"] = vehicles };
        }

        static bool matches(JObject job, JObject request, string field)
        {
            string wanted = (string)request[field];
            return string.IsNullOrWhiteSpace(wanted) || string.Equals((string)job[field], wanted, StringComparison.OrdinalIgnoreCase);
        }
    }
}
