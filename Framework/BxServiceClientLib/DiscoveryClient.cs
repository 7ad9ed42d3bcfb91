// Finds Service Brokers on the local network: a UDP broadcast whose replies carry each server's URL and name.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace BxServiceClientLib
{
	/// <summary>
	/// Sends one broadcast and collects replies until the timeout. Replies are deduplicated by
	/// Address, and anything that isn't valid JSON is skipped.
	/// </summary>
	public class DiscoveryClient
	{
		public const string Request = "BXSERVICEBROKER_DISCOVER";
		/// <summary>
		/// Port and TimeoutMilliseconds are static and writable, so a change affects every
		/// instance.
		/// </summary>
		public static int Port = 5088;
		public static int TimeoutMilliseconds = 1500;

		private readonly IPAddress publicAddress;
		private readonly IPAddress broadcastAddress;

		public DiscoveryClient(IPAddress publicAddress, IPAddress broadcastAddress)
		{
			this.publicAddress = publicAddress ?? IPAddress.Any;
			this.broadcastAddress = broadcastAddress ?? IPAddress.Broadcast;
		}

		public List<ServerInfo> DiscoverServers()
		{
			var servers = new List<ServerInfo>();
			// Port 0 takes any free local port; replies come back to this socket.
			using (var udp = new UdpClient(new IPEndPoint(publicAddress, 0)))
			{
				udp.EnableBroadcast = true;
				byte[] request = Encoding.UTF8.GetBytes(Request);
				udp.Send(request, request.Length, new IPEndPoint(broadcastAddress, Port));
				DateTime end = DateTime.UtcNow.AddMilliseconds(TimeoutMilliseconds);
				TimeSpan left;
				// The deadline is fixed, so each wait uses only what is left. With 1500 ms and a
				// reply at 400 ms, the next wait is at most 1100 ms.
				while ((left = end - DateTime.UtcNow) > TimeSpan.Zero)
				{
					var receive = udp.ReceiveAsync();
					if (!receive.Wait(left))
						break;
					try
					{
						// A reply of JSON "null" gives null and is skipped. Only JsonException is
						// swallowed; socket errors propagate.
						var server = JsonConvert.DeserializeObject<ServerInfo>(Encoding.UTF8.GetString(receive.Result.Buffer));
						if (server != null && !servers.Any(s => s.Address == server.Address))
							servers.Add(server);
					}
					catch (JsonException)
					{
					}
				}
			}
			return servers;
		}

		public class ServerInfo
		{
			public string Hostname { get; set; }
			public string Address { get; set; }
			public string ServerName { get; set; }
		}
	}
}
