// A plain stand-in for the Unity engine's TextMesh Pro package, written for this game: no
// rendering.
namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; }

        public UnityEngine.Color color { get; set; } = UnityEngine.Color.white;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public int value { get; set; }
    }
}
