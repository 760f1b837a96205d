/*
 * Declares an empty serializable MonoBehaviour that has no fields or methods of its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class makeScenePencil : MonoBehaviour
{
}
