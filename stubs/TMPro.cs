// Stand-in for TextMeshPro: a UI text that holds its string; nothing is drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}
