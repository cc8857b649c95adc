// Stand-in for TMPro.TextMeshProUGUI (TextMesh Pro is not rebuilt here): the text it shows.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        /// <summary>
        /// This stub only stores the string; nothing is drawn.
        /// </summary>
        public string text { get; set; }
    }
}
