/*
 * Declares an empty serializable MonoBehaviour that has no fields or methods of its own.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public class BinaryFile : MonoBehaviour
{
}
