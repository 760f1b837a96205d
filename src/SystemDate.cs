/*
 * Declares an empty serializable MonoBehaviour that has no fields or methods of its own.
 */
using Boo.Lang.Runtime;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class SystemDate : MonoBehaviour
{
}
