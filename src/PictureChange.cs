/*
 * Forwards NextPicture and PictureStopped calls to the StoryManager instance.
 */
using UnityEngine;

public class PictureChange : MonoBehaviour
{
    public void NextPicture()
    {
        StoryManager.instance.NextPic();
    }

    public void PictureStopped()
    {
        StoryManager.instance.PictureStopped();
    }
}
