/*
 * A single component that turns string calls into typed C# events. Handle parses the text into a
 * Message, PurchaseSuccess and GetServerTime parse numbers, and Claim passes the text through.
 * Each event is raised only when it has subscribers. The first instance becomes the singleton, and
 * later copies remove themselves.
 */
using UnityEngine;
using System;
using jalriNor.Unity.GameObjects;

public class UnityHandler : MonoBehaviour
{

    /// <summary>
    /// Controls what a duplicate removes: true destroys its whole GameObject, false destroys only
    /// this component.
    /// </summary>
    public bool IsDestroyGameObject;
    public bool IsDontDestroy;

    public enum Message
    {
        onCreate, onStart, onResume, onPause, onStop, onDestroy,onFullScreenClosed
    }

    // 2.委托－事件模式
    public delegate void OnHandle(Message message);
    public delegate void OnPurchaseSuccess(int id);
    public delegate void OnGetServerTime(long time);
    public delegate void OnClaim(string data);
    public delegate void OnPickPhoto(string data);
    public event OnHandle onHandle;
    public event OnPurchaseSuccess onPurchaseSuccess;
    public event OnGetServerTime onGetServerTime;
    public event OnClaim onClaim;
    public event OnPickPhoto onPickPhoto;

    private static UnityHandler sInstance;
    /// <summary>
    /// Returns the stored instance, or creates one through FindOrNew and GetComponentOrNew on an
    /// object named after the class.
    /// </summary>
    public static UnityHandler Instance
    {
        get
        {
            return sInstance != null ? sInstance :
                (sInstance = typeof(UnityHandler).Name.FindOrNew().GetComponentOrNew<UnityHandler>());
        }
    }

    public void Awake()
    {
        // The first instance to wake claims the singleton. A duplicate is destroyed according to
        // IsDestroyGameObject.
        if (sInstance == null || sInstance == this)
        {
            sInstance = this;
        }
        else if (IsDestroyGameObject)
        {
            Destroy(gameObject);
        }
        else
        {
            Destroy(this);
        }

        if (IsDontDestroy)
        {
            DontDestroyOnLoad(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    public void Handle(string message)
    {
        if (onHandle != null)
        {
            // Enum.Parse is case-sensitive and throws for a name that is not in Message.
            onHandle(GetMessage(message));
        }
    }

    public void PurchaseSuccess(string id)
    {
        if (onPurchaseSuccess != null)
        {
            // int.Parse throws on text that is not a whole number. In that case no subscriber is
            // called.
            onPurchaseSuccess(int.Parse(id));
        }
    }

    public void GetServerTime(string time)
    {
        if (onGetServerTime != null)
        {
            onGetServerTime(long.Parse(time));
        }
    }

    public void Claim(string data)
    {
        if (onClaim != null)
        {
            onClaim(data);
        }
    }

    /// <summary>
    /// Removes every subscriber from every event at once, including components that did not remove
    /// their own handlers.
    /// </summary>
    public void Clear()
    {
        onHandle = null;
        onPurchaseSuccess = null;
        onGetServerTime = null;
        onClaim = null;
        onPickPhoto = null;
    }

    public static Message GetMessage(string message)
    {
        return (Message)Enum.Parse(typeof(Message), message);
    }

}
