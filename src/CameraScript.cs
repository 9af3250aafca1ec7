/*
 * Toggles global audio pause from a button and swaps the button's sprite to match. The static flag
 * keeps the choice across scene reloads, and Start reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraScript : MonoBehaviour
{
    public Button but;
    public Sprite mute;
    public Sprite unmute;
    private static bool isMute = false;


    // Start is called before the first frame update
    void Start()
    {
        AudioListener.pause = isMute;
    
        if(isMute)
            but.image.sprite = mute;
        else
            but.image.sprite = unmute;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void MuteButton()
    {
        // Each press flips pause, flag and sprite together so all three stay in step.
        if (isMute)
        {
            AudioListener.pause = false;
            isMute = false;
            but.image.sprite = unmute;
        }
        else
        {
            AudioListener.pause = true;
            isMute = true;
            but.image.sprite = mute;
        }
    }
}
