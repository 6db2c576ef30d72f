// Stand-in for the engine's UI, event system, scene manager and text namespaces (UnityEngine.UI,
// UnityEngine.EventSystems, UnityEngine.SceneManagement, TMPro). It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        [SerializeField] private float m_FillAmount = 1f;
        public Sprite sprite;
        public Color color = Color.white;

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            readonly List<Action> calls = new List<Action>();

            public void AddListener(Action call)
            {
                calls.Add(call);
            }

            public void Invoke()
            {
                calls.ToList().ForEach(call => call());
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; internal set; }

        public EventSystem()
        {
            // The EventSystem constructed last becomes current here, enabled or not, while Unity
            // registers EventSystems as they are enabled and keeps the earliest registered one as
            // current.
            current = this;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Host.activeScene };
        }

        // Takes effect at the end of the frame; an unknown name is logged and nothing loads.
        public static void LoadScene(string name)
        {
            if (Host.HasScene(name))
            {
                Host.pendingScene = name;
            }
            else
            {
                Debug.LogError("Scene '" + name + "' is not in the build settings");
            }
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text = "";
    }
}
