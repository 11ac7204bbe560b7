// Stand-in for the UniAndroidPermission plug-in (Android runtime permissions): the device grants
// nothing until asked; a request is answered on a later frame with UniAndroidPermission.NextAnswer.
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

    /// <summary>Test hook: how the user answers the next request (then back to Allow).</summary>
    public static Answer NextAnswer = Answer.Allow;
    /// <summary>The permissions the user has allowed.</summary>
    public static List<AndroidPermission> Granted = new List<AndroidPermission>();

    public static bool IsPermitted(AndroidPermission permission)
    {
        return Granted.Contains(permission);
    }

    public static void RequestPermission(AndroidPermission permission, Action onAllow = null, Action onDeny = null, Action onDenyAndNeverAskAgain = null)
    {
        Answer answer = NextAnswer;
        NextAnswer = Answer.Allow;
        Host.Later(() =>
        {
            if (answer == Answer.Allow)
            {
                if (!Granted.Contains(permission))
                {
                    Granted.Add(permission);
                }
                onAllow?.Invoke();
            }
            else if (answer == Answer.Deny)
            {
                onDeny?.Invoke();
            }
            else
            {
                onDenyAndNeverAskAgain?.Invoke();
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
