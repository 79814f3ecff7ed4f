// Stand-in for TextMeshPro (TMPro): text and input components that keep their values and raise their events.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        /// <summary>
        /// The text is only stored; nothing is laid out or drawn as in TextMeshPro.
        /// </summary>
        public virtual string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable, IPointerClickHandler
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public class SelectionEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public SelectionEvent onSelect = new SelectionEvent();
        public TMP_Text textComponent;
        public bool shouldActivateOnSelect = true;
        string current = "";
        public bool isFocused { get; private set; }
        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (value == current) return;
                current = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
        public void ActivateInputField() { if (!isFocused) { isFocused = true; EventSystem.current.SetSelectedGameObject(gameObject); } }
        public void DeactivateInputField() { if (isFocused) { isFocused = false; onEndEdit.Invoke(current); } }
        public override void OnSelect(BaseEventData eventData) { onSelect.Invoke(current); if (shouldActivateOnSelect) ActivateInputField(); }
        public virtual void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) { EventSystem.current.SetSelectedGameObject(gameObject); ActivateInputField(); } }
        public override void OnDeselect(BaseEventData eventData) => DeactivateInputField();
    }
}
