// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, Button and Toggle hold their state.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }
    public class Button : Selectable { }
    public class Toggle : Selectable
    {
        public bool isOn;
    }
}
