// Stand-in for HighlightingSystem's HighlightableObject (an outline drawn around a model): plain, it keeps the highlight
// state since nothing is drawn; not HighlightingSystem's code.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    bool m_on;
    Color m_color;

    public void ConstantOnImmediate(Color color) { m_on = true; m_color = color; }
    public void ConstantOffImmediate() { m_on = false; }
}
