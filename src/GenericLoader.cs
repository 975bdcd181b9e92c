/*
 * Drives a loading bar: SetProgress stores a value that Update copies to the slider each frame,
 * and SetLoadingTxt writes the second child's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenericLoader : MonoBehaviour
{
    public Slider slider;
    public float progress;

    void Update()
    {
        slider.value = progress;
    }

    public void SetLoadingTxt(string text){
        transform.GetChild(1).GetComponent<Text>().text = text;
    }

    public void SetProgress(float progress){
        this.progress = progress;
    }
}
