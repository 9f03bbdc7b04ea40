// Stands in for EasyFont's EasyFontTextMesh: a text label (no font art; the text, size and colours are kept).
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text { get; set; } = "";
    public float Size { get; set; } = 1f;
    public Color FontColorTop { get; set; } = Color.white;
    public Color FontColorBottom { get; set; } = Color.white;
    public bool updateAlwaysOnEnable;
}
