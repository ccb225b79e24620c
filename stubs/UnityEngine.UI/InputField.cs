// Stand-in for Unity UI's InputField and Dropdown (UnityEngine.UI), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// Editable text. Typing is setting `text` (which tells onValueChanged); ending the edit is
    /// onEndEdit.Invoke(text), as the field does when it loses focus.
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] Text m_TextComponent;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public string text
        {
            get { return m_Text; }
            set
            {
                string v = value ?? "";
                if (m_Text == v) return;
                m_Text = v;
                UpdateLabel();
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

        protected virtual void LateUpdate() { }

        /// Shows the current text on the text component.
        protected void UpdateLabel()
        {
            if (m_TextComponent != null) m_TextComponent.text = m_Text;
        }
    }

    public class Dropdown : Selectable
    {
        [SerializeField] int m_Value;
        [SerializeField] List<string> m_Options = new List<string>();

        /// The chosen option's index, kept within the options.
        public int value
        {
            get { return m_Value; }
            set { m_Value = m_Options.Count == 0 ? 0 : Math.Max(0, Math.Min(value, m_Options.Count - 1)); }
        }

        public void AddOptions(List<string> options)
        {
            m_Options.AddRange(options);
        }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
        }
    }
}
