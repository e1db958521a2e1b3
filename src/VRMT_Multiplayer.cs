/*
 * Starts Unity's legacy networking from the config. It either hosts a server on listenPort with up
 * to maxConnections, or connects as a client to ConnectTo when DoConnect is set. The result code
 * is written to the world console.
 */
using UnityEngine;

public class VRMT_Multiplayer {
	private const bool UseNat = false;

	public static int listenPort = 25005;
	public static int maxConnections = 8;

	public static bool Multiplayer {
		get {
			// True only while at least one connection exists.
			return Network.connections.Length != 0;
		}
	}

	public static void HostOrJoin() {
		if (VRMT_Config.IsHost) {
			NetworkConnectionError error = StartServer ();
			VRMT_WorldConsole.Log("Server: " + error);
		}
		else {
			// If the player is not the host and no address is set, nothing happens.
			if (VRMT_Config.DoConnect) {
				NetworkConnectionError error = ConnectToServer(VRMT_Config.ConnectTo);
				VRMT_WorldConsole.Log("Connection: " + error);
			}
		}
	}

	public static NetworkConnectionError StartServer () {
		// The last argument turns NAT punchthrough off.
		return Network.InitializeServer(maxConnections, listenPort, false);
	}

	public static NetworkConnectionError ConnectToServer (string serverIp) {
		VRMT_WorldConsole.Log("Connecting to server " + serverIp);
		return Network.Connect(serverIp, listenPort);
	}
}
