/*
 * Extension on any object that logs an error when the passed object is null.
 */
using UnityEngine;

public static class Extensions
{
    public static void CheckExistence(this object caller, object gobj)
    {
        if (gobj == null)
            Debug.LogError("Missing object");
    }
}
