using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Facebook.Unity;
using UnityScript.Lang;
using Boo.Lang.Runtime;
