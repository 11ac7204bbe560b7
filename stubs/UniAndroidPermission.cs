// Stand-in for the UniAndroidPermission plug-in (Android runtime permissions): the device grants
// nothing until asked; a request opens the permission dialog, which waits until the player answers
// it with UniAndroidPermission.Press; the answer reaches the game on the next frame. As Android
// does, a request for a permission already granted opens no dialog and is answered as allowed on
// the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE,
    ACCESS_FINE_LOCATION
}

public class UniAndroidPermission : MonoBehaviour
{
    public enum Answer
    {
        Allow,
        Deny,
        DenyAndNeverAskAgain
    }

    public class Request
    {
        public AndroidPermission Permission;
        public Action OnAllow, OnDeny, OnDenyAndNeverAskAgain;
    }

    /// <summary>The request the open permission dialog asks, or null.</summary>
    public static Request Current = null;
    /// <summary>The permissions the user has allowed.</summary>
    public static List<AndroidPermission> Granted = new List<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission)
    {
        return Granted.Contains(permission);
    }

    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        if (IsPermitted(permission))
        {
            Host.Later(() => onAllow?.Invoke());
            return;
        }
        Current = new Request { Permission = permission, OnAllow = onAllow, OnDeny = onDeny, OnDenyAndNeverAskAgain = onDenyAndNeverAskAgain };
    }

    /// <summary>The user answers the open permission dialog: it closes, and its caller hears the answer on the next frame.</summary>
    public static void Press(Answer answer)
    {
        Request request = Current;
        Current = null;
        Host.Later(() =>
        {
            if (answer == Answer.Allow)
            {
                if (!Granted.Contains(request.Permission))
                {
                    Granted.Add(request.Permission);
                }
                request.OnAllow?.Invoke();
            }
            else if (answer == Answer.Deny)
            {
                request.OnDeny?.Invoke();
            }
            else
            {
                request.OnDenyAndNeverAskAgain?.Invoke();
            }
        });
    }
}

namespace AndroidPermissionDialog
{
    /// <summary>The plug-in's dialog namespace; the game only imports it.</summary>
    internal static class NamespaceMarker
    {
    }
}
