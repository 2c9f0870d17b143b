// Part of the engine stand-in: stands in for the engine's legacy network (Network, NetworkView RPCs,
// NetworkPlayer and the connection messages) over TCP between processes, and for iPhoneSettings
// (network reachability, device model). Socket work runs on background threads and queues events;
// Engine calls Network.Poll() at each frame start to deliver them, and Network.Reset() to close everything.
// Protocol, one UTF-8 line per message: "rpc MODE NAME ARG..." with each argument "s:" + the
// URI-escaped string, "i:" + int or "f:" + float (invariant culture); "bye" before a polite close.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;

namespace UnityEngine {
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }
	public enum NetworkDisconnection { LostConnection = 20, Disconnected = 19 }
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToAnotherServer = -1, CreateSocketOrThreadFailure = -2, EmptyConnectTarget = -4 }
	public enum RPCMode { Server = 0, Others = 1, All = 2 }
	public enum iPhoneNetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	/// <summary>Marks a method that NetworkView.RPC may call.</summary>
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPCAttribute : Attribute {}

	public struct NetworkPlayer {
		public string ipAddress { get; internal set; }
	}

	public class NetworkView : Behaviour {
		/// <summary>Runs the [RPC] method name on every active behaviour that has it, on the peers that mode names.</summary>
		public void RPC(string name, RPCMode mode, params object[] args) { Network.Send(name, mode, args); }
	}

	public static class iPhoneSettings {
		/// <summary>The device model: DEVICE_MODEL from the environment, else "iPhone"; the host may set it.</summary>
		public static string model { get; set; } = DefaultModel();
		public static iPhoneNetworkReachability internetReachability {
			get { return UpInterfaces().Any() ? iPhoneNetworkReachability.ReachableViaLocalAreaNetwork : iPhoneNetworkReachability.NotReachable; }
		}

		internal static string DefaultModel() {
			string env = Environment.GetEnvironmentVariable("DEVICE_MODEL");
			return string.IsNullOrEmpty(env) ? "iPhone" : env;
		}

		internal static IEnumerable<NetworkInterface> UpInterfaces() {
			return NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback);
		}
	}

	public static class Network {
		class Peer {
			public Socket socket;
			public StreamWriter writer;
			public NetworkPlayer player;
			public bool polite;
		}

		static readonly object gate = new object();
		static readonly ConcurrentQueue<KeyValuePair<int, Action>> events = new ConcurrentQueue<KeyValuePair<int, Action>>();
		static readonly List<Peer> peers = new List<Peer>();      // connected peers, main thread only
		static readonly List<Socket> sockets = new List<Socket>(); // every open socket, under gate
		static TcpListener listener;
		static int generation;                                     // bumped by Close: older threads' events are dropped
		static Thread mainThread;                                  // the engine's API answers on this thread alone

		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }
		/// <summary>This machine: its first non-loopback IPv4 address, else 127.0.0.1; main thread only, as in the engine.</summary>
		public static NetworkPlayer player {
			get {
				if (Thread.CurrentThread != mainThread) throw new InvalidOperationException("get_player can only be called from the main thread.");
				IPAddress address = iPhoneSettings.UpInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address)
					.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
				return new NetworkPlayer { ipAddress = address == null ? "127.0.0.1" : address.ToString() };
			}
		}

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) {
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			TcpListener l = new TcpListener(IPAddress.Any, listenPort);
			try {
				l.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
				l.Start();
			}
			catch (SocketException e) {
				Debug.LogError("Failed to initialize network interface: " + e.Message);
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			lock (gate) listener = l;
			peerType = NetworkPeerType.Server;
			int gen = generation;
			Background(() => {
				try {
					while (true) {
						Peer p = Open(l.AcceptSocket(), gen);
						if (p == null) return;
						p.player.ipAddress = ((IPEndPoint)p.socket.RemoteEndPoint).Address.ToString();
						Queue(gen, () => { peers.Add(p); Engine.Broadcast("OnPlayerConnected", p.player); });
						Background(() => Read(p, gen));
					}
				}
				catch (Exception) {}	// the listener was stopped
			});
			return NetworkConnectionError.NoError;
		}

		/// <summary>Connects at once (on a local network that takes less than a frame); OnConnectedToServer or OnFailedToConnect follows in a later frame.</summary>
		public static NetworkConnectionError Connect(string IP, int remotePort) {
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if (string.IsNullOrEmpty(IP)) return NetworkConnectionError.EmptyConnectTarget;
			peerType = NetworkPeerType.Connecting;
			int gen = generation;
			Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			Peer p = Open(s, gen);
			try {
				if (p == null || !s.ConnectAsync(IP, remotePort).Wait(5000)) throw new TimeoutException();
			}
			catch (Exception) {
				s.Close();
				Queue(gen, () => { peerType = NetworkPeerType.Disconnected; Engine.Broadcast("OnFailedToConnect", NetworkConnectionError.ConnectionFailed); });
				return NetworkConnectionError.NoError;
			}
			p.player.ipAddress = IP;
			Queue(gen, () => { peers.Add(p); peerType = NetworkPeerType.Client; Engine.Broadcast("OnConnectedToServer"); });
			Background(() => Read(p, gen));
			return NetworkConnectionError.NoError;
		}

		/// <summary>Closes every connection; a server or client then gets OnDisconnectedFromServer(Disconnected).</summary>
		public static void Disconnect() {
			bool connected = isServer || isClient;
			Close();
			if (connected) Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			peerType = NetworkPeerType.Disconnected;
		}

		/// <summary>Delivers what the sockets received since the last frame: connection messages and RPCs.</summary>
		public static void Poll() {
			while (events.TryDequeue(out KeyValuePair<int, Action> e))
				if (e.Key == generation) e.Value();
		}

		/// <summary>Closes everything without messages; the device model goes back to its default.</summary>
		public static void Reset() {
			Close();
			mainThread = Thread.CurrentThread;
			peerType = NetworkPeerType.Disconnected;
			iPhoneSettings.model = iPhoneSettings.DefaultModel();
		}

		internal static void Send(string name, RPCMode mode, object[] args) {
			if (!isServer && !isClient) {
				Debug.LogError("Can't send RPC function since no connection was started");
				return;
			}
			string line = "rpc " + mode + " " + name + string.Concat(args.Select(a => " " + Encode(a)));
			if (isClient || mode != RPCMode.Server) foreach (Peer p in peers.ToList()) Write(p, line);
			if (mode == RPCMode.All || (isServer && mode == RPCMode.Server)) Run(name, args);
		}

		static void Receive(Peer from, string line) {
			string[] parts = line.Split(' ');
			if (parts.Length < 3 || parts[0] != "rpc") return;
			// A server passes a client's Others/All call on to the other clients.
			if (isServer && parts[1] != RPCMode.Server.ToString()) foreach (Peer p in peers.Where(p => p != from).ToList()) Write(p, line);
			Run(parts[2], parts.Skip(3).Select(Decode).ToArray());
		}

		static void Run(string name, object[] args) {
			bool found = false;
			foreach (MonoBehaviour b in Engine.Components<MonoBehaviour>()) {
				if (!b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Any(m => m.Name == name && m.IsDefined(typeof(RPCAttribute), true))) continue;
				found = true;
				Engine.Call(b, name, args);
			}
			if (!found) Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script");
		}

		static string Encode(object a) {
			if (a is string s) return "s:" + Uri.EscapeDataString(s);
			if (a is int i) return "i:" + i.ToString(CultureInfo.InvariantCulture);
			if (a is float f) return "f:" + f.ToString("R", CultureInfo.InvariantCulture);
			throw new ArgumentException("RPC arguments are strings, ints or floats, not " + (a == null ? "null" : a.GetType().Name));
		}

		static object Decode(string a) {
			string value = a.Substring(2);
			if (a.StartsWith("i:")) return int.Parse(value, CultureInfo.InvariantCulture);
			if (a.StartsWith("f:")) return float.Parse(value, CultureInfo.InvariantCulture);
			return Uri.UnescapeDataString(value);
		}

		static void Background(ThreadStart work) { new Thread(work) { IsBackground = true }.Start(); }

		static void Queue(int gen, Action action) { events.Enqueue(new KeyValuePair<int, Action>(gen, action)); }

		static Peer Open(Socket s, int gen) {
			lock (gate) {
				if (gen != generation) { s.Close(); return null; }
				sockets.Add(s);
			}
			s.NoDelay = true;
			return new Peer { socket = s };
		}

		static void Read(Peer p, int gen) {
			try {
				var reader = new StreamReader(new NetworkStream(p.socket), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null) {
					if (line == "bye") p.polite = true;
					else { string received = line; Queue(gen, () => Receive(p, received)); }
				}
			}
			catch (Exception) {}
			Queue(gen, () => Closed(p));
		}

		/// <summary>The other side closed (politely after "bye", else the connection was lost).</summary>
		static void Closed(Peer p) {
			lock (gate) sockets.Remove(p.socket);
			p.socket.Close();
			if (!peers.Remove(p)) return;
			if (isServer) Engine.Broadcast("OnPlayerDisconnected", p.player);
			else {
				Engine.Broadcast("OnDisconnectedFromServer", p.polite ? NetworkDisconnection.Disconnected : NetworkDisconnection.LostConnection);
				peerType = NetworkPeerType.Disconnected;
			}
		}

		static void Write(Peer p, string line) {
			try {
				if (p.writer == null) p.writer = new StreamWriter(new NetworkStream(p.socket), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
				p.writer.WriteLine(line);
			}
			catch (Exception) {}	// the reader notices the closed connection
		}

		static void Close() {
			foreach (Peer p in peers) Write(p, "bye");
			peers.Clear();
			lock (gate) {
				generation++;
				foreach (Socket s in sockets) {
					try { s.Shutdown(SocketShutdown.Both); } catch (Exception) {}
					s.Close();
				}
				sockets.Clear();
				if (listener != null) listener.Stop();
				listener = null;
			}
			while (events.TryDequeue(out _)) {}
		}
	}
}
