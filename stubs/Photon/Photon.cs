// Stand-in for Photon PUN and its cloud (a game's server): this machine is one client alone, player 1 and the
// master client. Calls to the others are logged and kept; the lobby's rooms are those added by the host or a test.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
	}
}

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public class PhotonPlayer
{
	public int ID;
}

public class RoomInfo
{
	public string name;
	public int playerCount;
}

public class PhotonView : UnityEngine.MonoBehaviour
{
	public int ownerId;
	// What was sent to the other clients: nobody receives it here.
	public static List<(string method, object[] args)> sentToOthers = new List<(string method, object[] args)>();

	public void RPC(string method, PhotonTargets target, params object[] args) {
		if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) {
			Debug.Log("RPC " + method + " to " + target + " (" + string.Join(", ", args) + ")");
			sentToOthers.Add((method, args));
			return;
		}
		foreach (UnityEngine.MonoBehaviour b in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null && m.IsDefined(typeof(RPCAttribute))) m.Invoke(b, args);
		}
	}
}

public static class PhotonNetwork
{
	public static PhotonPlayer player = new PhotonPlayer { ID = 1 };
	public static bool connected, inRoom, offlineMode;
	public static bool isMasterClient = true, isMessageQueueRunning = true;
	public static string ServerAddress = "127.0.0.1";
	public static List<RoomInfo> rooms = new List<RoomInfo>();
	static bool connecting;

	public static bool connectedAndReady { get { return connected; } }
	public static int countOfPlayers { get { int n = connected ? 1 : 0; foreach (RoomInfo r in rooms) n += r.playerCount; return n; } }
	public static string NetworkStatisticsToString() { return "rooms " + rooms.Count + ", players " + countOfPlayers; }
	public static RoomInfo[] GetRoomList() { return rooms.ToArray(); }

	// Connects; on the next frame every behaviour gets OnJoinedLobby.
	public static bool ConnectUsingSettings(string gameVersion) {
		Debug.Log("PhotonNetwork.ConnectUsingSettings " + gameVersion);
		if (!connecting) {
			connecting = true;
			Engine.later(() => { connecting = false; connected = true; Engine.broadcast("OnJoinedLobby"); });
		}
		return true;
	}
	public static void Disconnect() {
		Engine.later(() => { connected = false; inRoom = false; Engine.broadcast("OnDisconnectedFromPhoton"); });
	}
	public static void LeaveRoom() { inRoom = false; }

	public static void reset() {
		connected = inRoom = connecting = false;
		rooms.Clear();
		PhotonView.sentToOthers.Clear();
	}
}
