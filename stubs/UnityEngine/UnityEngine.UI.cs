// A plain stand-in for the Unity engine's UI package, written for this game: no rendering. A
// button's clicks come from whoever stands in for the mouse, and fire only while it is
// interactable.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class Button : Behaviour
    {
        public bool interactable { get; set; } = true;

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private readonly List<System.Action> calls = new List<System.Action>();

            public void AddListener(System.Action call)
            {
                calls.Add(call);
            }

            public void Invoke()
            {
                calls.ForEach(call => call());
            }
        }
    }
}
