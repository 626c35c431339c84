// Stand-in for Photon PUN (Photon.MonoBehaviour, PhotonView, PhotonNetwork, PhotonTargets, PunRPC):
// the game's server is not rebuilt. One local client, player ID 1, alone online: RPCs run at once
// on the view's own object (Others reach nobody), Instantiate clones a registered prefab owned by
// the local player, and connecting and joining answer with PUN's callbacks, by message, at the
// next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    public class Hashtable : System.Collections.Hashtable { }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView { get { return GetComponent<PhotonView>(); } }
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonPlayer
{
    public int ID;
    public string name = string.Empty;
    public PhotonPlayer(int id) { ID = id; }
}

public class RoomOptions
{
    public byte maxPlayers;
    public ExitGames.Client.Photon.Hashtable customRoomProperties;
    public string[] customRoomPropertiesForLobby;
}

public class TypedLobby { }

public class Room
{
    public string name;
    public int playerCount = 1;
    public byte maxPlayers;
    public bool open = true;
}

public class PhotonView : Photon.MonoBehaviour
{
    public int ownerId;
    /// <summary>One local client: every view is controlled here.</summary>
    public bool isMine { get { return true; } }

    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (target == PhotonTargets.Others || target == PhotonTargets.OthersBuffered) return;
        parameters = parameters ?? new object[0];
        bool found = false;
        foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = script.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetCustomAttribute<PunRPC>() != null && x.GetParameters().Length == parameters.Length);
                if (m == null) continue;
                found = true;
                try { m.Invoke(script, parameters); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
                break;
            }
        }
        if (!found) Debug.LogError("PhotonView of " + name + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute!");
    }
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer(1);
    public static bool connected;
    public static Room room;
    /// <summary>Host side: what GetPing answers.</summary>
    public static int simulatedPing;
    static readonly HashSet<string> createdRooms = new HashSet<string>();
    /// <summary>Raised by Disconnect: answers still on their way are dropped.</summary>
    static int session;
    static void Answer(Action action) { int s = session; Host.Later(() => { if (s == session) action(); }); }

    public static bool isMasterClient { get { return room != null; } }

    internal static void Reset()
    {
        player = new PhotonPlayer(1); connected = false; room = null; simulatedPing = 0; createdRooms.Clear(); session++;
    }

    public static int GetPing() { return simulatedPing; }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        Debug.Log("Photon: connecting (" + gameVersion + ")");
        Answer(() => { connected = true; Host.Broadcast("OnConnectedToMaster"); });
        return true;
    }

    public static void Disconnect()
    {
        bool was = connected;
        connected = false;
        room = null;
        session++;
        if (was) Answer(() => Host.Broadcast("OnDisconnectedFromPhoton"));
    }

    /// <summary>Nobody else is online, so there is never a room to join.</summary>
    public static bool JoinRandomRoom(ExitGames.Client.Photon.Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        Answer(() => Host.Broadcast("OnPhotonRandomJoinFailed", (object)new object[] { (short)32760, "No match found" }));
        return connected;
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        string name = roomName ?? Guid.NewGuid().ToString();
        createdRooms.Add(name);
        room = new Room { name = name, maxPlayers = roomOptions == null ? (byte)0 : roomOptions.maxPlayers };
        Answer(() => { Host.Broadcast("OnCreatedRoom"); Host.Broadcast("OnJoinedRoom"); });
        return connected;
    }

    /// <summary>Only a room this client created can be joined.</summary>
    public static bool JoinRoom(string roomName)
    {
        if (createdRooms.Contains(roomName))
        {
            room = new Room { name = roomName };
            Answer(() => Host.Broadcast("OnJoinedRoom"));
        }
        else Answer(() => Host.Broadcast("OnPhotonJoinRoomFailed", (object)new object[] { (short)32758, "Game does not exist" }));
        return connected;
    }

    public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }

    /// <summary>Clones the registered prefab; every view in it belongs to the local player.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null) throw new ArgumentException("PhotonNetwork.Instantiate: no prefab '" + prefabName + "'");
        foreach (PhotonView v in prefab.GetComponentsInChildren<PhotonView>(true)) v.ownerId = player.ID;
        return UnityEngine.Object.Instantiate(prefab, position, rotation);
    }
}
