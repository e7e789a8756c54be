// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events) and TextMesh Pro: the components keep
// their state (text, colour, sprite, fill, slider values) and a button click invokes onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            foreach (var l in listeners.ToArray())
            {
                l();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public bool IsActive() => isActiveAndEnabled;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        [SerializeField]
        float m_FillAmount = 1;

        /// <summary>Kept between 0 and 1, as Unity clamps it.</summary>
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = System.Math.Clamp(value, 0, 1); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>The target graphic: the Image on the same object.</summary>
        public Image image => GetComponent<Image>();
    }

    public class Button : Selectable
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEvent
        {
        }
    }

    public class Slider : Selectable
    {
        [SerializeField]
        float m_Value;

        public float maxValue = 1;

        /// <summary>Kept between 0 and maxValue, as Unity clamps it.</summary>
        public float value { get => m_Value; set => m_Value = System.Math.Clamp(value, 0, maxValue); }
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        /// <summary>Nothing to lay out without a renderer.</summary>
        public void SetLayoutHorizontal()
        {
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
