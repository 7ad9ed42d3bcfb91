// Replacement of the middleware server (Service Broker): HTTP/JSON routes of EldeLin.MWClient, company list and UDP discovery responder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BradeRex;
using BxServiceClientLib;
using BxServiceCommon.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace StubServer
{
	public sealed class Server : IDisposable
	{
		public WebApplication App { get; private set; }
		public Store Store { get; private set; }
		public string Url { get; private set; }
		private readonly List<UdpClient> responders = new List<UdpClient>();

		public static void Main(string[] args)
		{
			int at = Array.IndexOf(args, "--urls");
			string url = at >= 0 && at + 1 < args.Length ? args[at + 1] : "http://127.0.0.1:5080";
			var server = Start(url);
			Console.WriteLine("Service Broker replacement listening on " + server.Url);
			server.App.WaitForShutdown();
			server.Dispose();
		}

		// Starts the server on url (port 0 = a free port) with seed.json beside the program.
		public static Server Start(string url = "http://127.0.0.1:0")
		{
			var server = new Server();
			server.Store = new Store(Path.Combine(AppContext.BaseDirectory, "seed.json"));
			var builder = WebApplication.CreateBuilder(new WebApplicationOptions() { ContentRootPath = AppContext.BaseDirectory });
			builder.Logging.SetMinimumLevel(LogLevel.Warning);
			builder.WebHost.UseUrls(url);
			server.App = builder.Build();
			server.App.Run(server.Handle);
			server.App.StartAsync().GetAwaiter().GetResult();
			string bound = server.App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
			server.Url = bound.TrimEnd('/') + "/";
			server.StartDiscoveryResponder();
			return server;
		}

		public void Dispose()
		{
			responders.ForEach(r => r.Dispose());
			App.StopAsync().GetAwaiter().GetResult();
			((IDisposable)App).Dispose();
		}

		private async Task Handle(HttpContext ctx)
		{
			object result;
			try
			{
				string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
				result = Dispatch(ctx.Request, body);
			}
			catch (StoreException ex)
			{
				await Text(ctx, ex.Status, ex.Message);
				return;
			}
			catch (Exception ex) when (ex is FormatException || ex is JsonException || ex is OverflowException || ex is ArgumentException)
			{
				await Text(ctx, 400, "Invalid request: " + ex.Message);
				return;
			}
			catch (Exception ex)
			{
				await Text(ctx, 500, "Server error: " + ex.Message);
				return;
			}
			ctx.Response.ContentType = "application/json; charset=utf-8";
			await ctx.Response.WriteAsync(JsonConvert.SerializeObject(result));
		}

		private static Task Text(HttpContext ctx, int status, string message)
		{
			ctx.Response.StatusCode = status;
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			return ctx.Response.WriteAsync(message);
		}

		private object Dispatch(HttpRequest request, string body)
		{
			string controller = request.Path.Value.Trim('/').ToLowerInvariant();
			var q = request.Query.ToDictionary(p => p.Key.ToLowerInvariant(), p => (string)p.Value);
			bool has(params string[] names) { return names.Length == q.Count && names.All(n => q.ContainsKey(n.ToLowerInvariant())); }
			Func<string, string> s = name => q[name.ToLowerInvariant()];
			Func<string, int> i = name => int.Parse(s(name), NumberStyles.Integer, CultureInfo.InvariantCulture);
			Func<string, decimal> d = name => decimal.Parse(s(name), NumberStyles.Number, CultureInfo.InvariantCulture);
			Func<string, JobTypes> t = name => (JobTypes)Enum.Parse(typeof(JobTypes), s(name), true);
			string method = request.Method.ToUpperInvariant();
			string company = request.Headers["X-BX-Company"];
			var st = Store;
			if (method == "GET")
			{
				switch (controller)
				{
					case "bxmwadmin":
						if (has("databases")) return st.Companies();
						break;
					case "bxmwcommon":
						if (q.Count == 0) return st.AdminInfo(company);
						if (has("configuration")) return st.Configuration();
						if (has("serverTime")) return new Variant<DateTime>(DateTime.UtcNow);
						if (has("dummyUser")) return st.Quit();
						break;
					case "bxmwemployee":
						if (has("workerID")) return st.Employee(s("workerID"));
						if (has("resourceIDToGetLaborCount")) return new Variant<int>(st.Labors(s("resourceIDToGetLaborCount")).Count);
						if (has("resourceIDToGetLabors")) return st.Labors(s("resourceIDToGetLabors"));
						break;
					case "bxmwitem":
						if (has("itemCode", "serialNumber", "warehouse"))
							return st.Serial(s("itemCode"), s("serialNumber"), s("warehouse"));
						if (has("itemCode", "warehouse")) return st.Batches(s("itemCode"), s("warehouse"));
						if (has("itemCode")) return st.Item(s("itemCode"));
						if (has("quantity")) return st.NewBatch(d("quantity"));
						if (has("resourceIDToGetFixedAssetsCount")) return new Variant<int>(st.FixedAssets(s("resourceIDToGetFixedAssetsCount")).Count);
						if (has("resourceIDToGetFixedAssets")) return st.FixedAssets(s("resourceIDToGetFixedAssets"));
						if (has("whCodeForItems")) return st.ItemsInWarehouse(s("whCodeForItems"));
						break;
					case "bxmwjob":
						if (has("jobID")) return st.JobByCode(i("jobID"));
						if (has("employeeID", "date"))
							return new Variant<int>(st.MinutesOn(i("employeeID"), DateTime.Parse(s("date"), CultureInfo.InvariantCulture, DateTimeStyles.None)));
						if (has("resourceID", "employeeID", "assetCode", "laborNumber"))
							return new Variant<bool>(st.IsJobAlreadyStarted(s("resourceID"), i("employeeID"), s("assetCode"), i("laborNumber")));
						if (has("resourceIDToCheckHasSetup")) return new Variant<bool>(st.HasJobSetup(s("resourceIDToCheckHasSetup")));
						if (has("resourceIDToCheckHasSetupOpen", "assetCode", "laborNumber"))
							return new Variant<bool>(st.HasJobSetupOpen(s("resourceIDToCheckHasSetupOpen"), s("assetCode"), i("laborNumber")));
						if (has("operationID", "employeeID")) return new Variant<bool>(st.HasPrecreatedJob(s("operationID"), i("employeeID")));
						break;
					case "bxmwproductionorderresource":
						if (has("resourceID")) return st.Resource(s("resourceID"));
						if (has("employeeIDForActivePendingJobs")) return st.RunningJobs(i("employeeIDForActivePendingJobs"));
						break;
					case "bxmwproductionorder":
						if (has("resourceIDForMaterials", "jobType", "productQuantity"))
							return st.Materials(s("resourceIDForMaterials"), t("jobType"), d("productQuantity"));
						if (has("resourceIDForByProducts", "jobType", "completedQuantity", "resourceQuantity"))
							return st.ByProducts(s("resourceIDForByProducts"), t("jobType"), d("completedQuantity"));
						if (has("resourceIDForMainProduct", "jobType", "completedQuantity", "resourceQuantity"))
							return st.MainProduct(s("resourceIDForMainProduct"), t("jobType"), d("completedQuantity"));
						break;
					case "bxmwwarehouse":
						if (has("listForWarehouses")) return st.Warehouses();
						break;
					case "bxmwcustomization":
						if (has("sinceDate", "expandFileData")) return st.Customization();
						break;
				}
			}
			else if (method == "PUT" && controller == "bxmwjob" && q.Count == 0)
				return st.CreateOrUpdateJob(JsonConvert.DeserializeObject<Job>(body));
			else if (method == "POST" && q.Count == 0)
			{
				switch (controller)
				{
					case "bxmwproductionorderresource":
						return st.FilteredResources(request.Headers["X-BX-User"], JsonConvert.DeserializeObject<UserQueryRequest>(body));
					case "bxmwuserquery":
					case "bxmwuserqueryunauthorized":
						return UserQueries.Execute(st, JsonConvert.DeserializeObject<UserQueryRequest>(body));
					case "bxmwuserprinting":
						return UserQueries.Print(st, JsonConvert.DeserializeObject<UserPrintingRequest>(body));
				}
			}
			throw new StoreException(404, string.Format("Unknown call: {0} {1} ({2})", method, request.Path, string.Join(", ", request.Query.Keys)));
		}

		// Answers DiscoveryClient's UDP request with this server's URL and name; on loopback also the loopback broadcast.
		private void StartDiscoveryResponder()
		{
			string name = new Uri(Url).Host;
			var host = IPAddress.Parse(name == "localhost" ? "127.0.0.1" : name);
			var addresses = IPAddress.IsLoopback(host) ? new[] { host, IPAddress.Parse("127.255.255.255") } : new[] { IPAddress.Any };
			foreach (var address in addresses)
			{
				try
				{
					var udp = new UdpClient() { ExclusiveAddressUse = false };
					udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
					udp.Client.Bind(new IPEndPoint(address, DiscoveryClient.Port));
					responders.Add(udp);
				}
				catch (SocketException ex)
				{
					Console.Error.WriteLine("Discovery responder not started on " + address + ": " + ex.Message);
				}
			}
			foreach (var udp in responders)
				Task.Run(() => Respond(udp));
		}

		private async Task Respond(UdpClient udp)
		{
			var reply = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new DiscoveryClient.ServerInfo() { Address = Url, ServerName = Store.Data.ServerName }));
			var sender = responders[0];
			while (true)
			{
				try
				{
					var request = await udp.ReceiveAsync();
					if (Encoding.UTF8.GetString(request.Buffer) == DiscoveryClient.Request)
						await sender.SendAsync(reply, reply.Length, request.RemoteEndPoint);
				}
				catch (ObjectDisposedException)
				{
					return;
				}
				catch (SocketException)
				{
				}
			}
		}
	}
}
