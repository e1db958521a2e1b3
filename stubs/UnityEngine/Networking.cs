// Stand-in for the Unity engine (UnityEngine): legacy networking with no peers; RPCs reach only the local object.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Network
	{
		/// <summary>
		/// Always an empty array in this stub, whereas Unity lists the players currently connected.
		/// </summary>
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			return NetworkConnectionError.NoError;
		}
	}

	public sealed class NetworkView : Behaviour
	{
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> rpcCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			// Any mode other than All is ignored in this stub, and All only calls matching methods
			// on this object's own scripts, while Unity also sends the call to remote peers.
			if (mode != RPCMode.All)
				return;
			foreach (Component c in gameObject.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null)
					continue;
				MethodInfo m = FindRpc(b.GetType(), name);
				if (m != null)
					EngineHost.Invoke(b, m, args);
			}
		}

		static MethodInfo FindRpc(Type type, string name)
		{
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (rpcCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.IsDefined(typeof(RPC), true))
					{
						found = m;
						break;
					}
			rpcCache[key] = found;
			return found;
		}
	}

	public enum RPCMode
	{
		OthersBuffered,
		All
	}

	public enum NetworkConnectionError
	{
		NoError
	}

	public struct NetworkPlayer
	{
	}

	public struct NetworkMessageInfo
	{
	}
}
