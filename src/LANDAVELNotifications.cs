/*
 * Provides two parameterless static notification methods. MainVars.Init calls clearNotifications
 * at the end of startup.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class LANDAVELNotifications : MonoBehaviour
{
	public static void clearNotifications()
	{
	}

	public static void addNotifications()
	{
	}
}
