/*
 * Registers itself as the static Instance on Awake, caches a progress slider and two texts, and
 * resets the slider to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneProgress : MonoBehaviour
{
    public static CutsceneProgress Instance;

    private Slider _slider;
    private Text _text, _textBFB;
    void Awake()
    {
        Instance = this;
        // Child order matters: child 0 must hold the Slider, and children 1 and 2 the Text
        // components.
        _text = transform.GetChild(1).GetComponent<Text>();
        _slider = transform.GetChild(0).GetComponent<Slider>();
        _textBFB = transform.GetChild(2).GetComponent<Text>();
        _slider.value = 0;
    }
}
