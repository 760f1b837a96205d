/*
 * Declares an empty serializable MonoBehaviour that has no fields or methods of its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class makeSceneItem : MonoBehaviour
{
}
