// Stand-in for the engine's UI, event system and in-app purchase button (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.Purchasing): the fields the scripts set and read. Nothing is
// drawn. The store always answers unpaid; only a test may make it answer paid.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public SpriteState spriteState;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// A purchase button for one product: Purchase asks the store, which answers unpaid, so the
    /// failure handler runs.
    /// </summary>
    public class IAPButton : Behaviour
    {
        public string productId = string.Empty;
        public Action onPurchaseComplete;
        public Action onPurchaseFailed;

        internal static bool storeAnswersPaid;

        public void Purchase()
        {
            Debug.Log("STORE: " + productId + (storeAnswersPaid ? " paid" : " not paid"));
            if (storeAnswersPaid) onPurchaseComplete?.Invoke();
            else onPurchaseFailed?.Invoke();
        }
    }
}
