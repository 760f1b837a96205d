/*
 * Declares an empty serializable MonoBehaviour that has no fields or methods of its own.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class sceneryManager : MonoBehaviour
{
}
