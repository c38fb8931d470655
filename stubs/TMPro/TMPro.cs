// Stand-in for TextMeshPro's text and input field. Not TextMeshPro.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        private string fieldText = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        /// <summary>
        /// This stub never fires onEndEdit itself; TextMeshPro fires it when editing ends.
        /// </summary>
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => fieldText;
            set { if (fieldText == value) return; fieldText = value; onValueChanged.Invoke(value); }
        }
    }
}
