// Stand-in for Photon PUN in a room of one client: this client owns every object and is the master
// client; RPCs run at once on this client's objects. The game's server is not rebuilt.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        /// <summary>The PhotonView on this object or its parents.</summary>
        public PhotonView photonView { get { return GetComponentInParent<PhotonView>(); } }
    }
}

public enum PhotonTargets { All, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public struct PhotonMessageInfo { }

public class PhotonView : UnityEngine.MonoBehaviour
{
    /// <summary>Every object here is this client's.</summary>
    public bool isMine { get { return true; } }

    /// <summary>Runs the [PunRPC] method of that name on the scripts of this view's object.</summary>
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        foreach (UnityEngine.MonoBehaviour script in Engine.ScriptsOf(gameObject))
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.Name == methodName && m.IsDefined(typeof(PunRPC)) && m.GetParameters().Length == parameters.Length)
                    m.Invoke(script, parameters);
    }

    /// <summary>This stand-in's own, not PUN's: what the network does between two copies of an
    /// object. Each script of this object writes its state, and the same script of the other reads it.</summary>
    public void SerializeTo(PhotonView remote)
    {
        List<object> values = new List<object>();
        foreach (UnityEngine.MonoBehaviour script in Engine.ScriptsOf(gameObject))
            Engine.Send(script, "OnPhotonSerializeView", new PhotonStream(true, values), new PhotonMessageInfo());
        foreach (UnityEngine.MonoBehaviour script in Engine.ScriptsOf(remote.gameObject))
            Engine.Send(script, "OnPhotonSerializeView", new PhotonStream(false, values), new PhotonMessageInfo());
    }
}

/// <summary>Values are written and read in the same order.</summary>
public class PhotonStream
{
    readonly List<object> values;
    public readonly bool isWriting;
    public PhotonStream(bool isWriting, List<object> values) { this.isWriting = isWriting; this.values = values; }
    public void SendNext(object value) { values.Add(value); }
    public object ReceiveNext()
    {
        object value = values[0];
        values.RemoveAt(0);
        return value;
    }
}

public static class PhotonNetwork
{
    public static bool offlineMode;
    public static bool inRoom;
    public static bool isMasterClient { get { return true; } }

    /// <summary>Joins the new room at once, and sends OnJoinedRoom to every active script.</summary>
    public static bool CreateRoom(string roomName)
    {
        inRoom = true;
        Engine.SendToAll("OnJoinedRoom");
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        return Instantiate(prefabName, position, rotation, group);
    }

    public static void Destroy(GameObject targetGo) { UnityEngine.Object.Destroy(targetGo); }
    public static void LoadLevel(string levelName) { Application.LoadLevel(levelName); }
    public static void Disconnect() { inRoom = false; }
}
