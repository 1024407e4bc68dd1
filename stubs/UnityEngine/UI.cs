// Stand-in for the Unity engine: UnityEngine.UI, .Events, .EventSystems and .SceneManagement,
// with only the members the game's scripts call. Engine.Touch and Engine.Type feed them input.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        // As in Unity, a UI graphic brings a RectTransform and a CanvasRenderer.
        internal override void OnAdded()
        {
            if (!(transform is RectTransform)) gameObject.AddComponent<RectTransform>();
            if (GetComponent<CanvasRenderer>() == null) gameObject.AddComponent<CanvasRenderer>();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;

        // Sizes the image to its sprite; the placeholder sprites have no size, so nothing changes.
        public void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
        public void Select() => Engine.focus = this;
        public void ActivateInputField() => Engine.focus = this;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        // The load happens at the end of the frame, after destroying every object not kept by DontDestroyOnLoad.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.RequestLoad(sceneName);
    }
}
