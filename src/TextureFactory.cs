/*
 * Returns a map background texture, chosen by theme level and image number from arrays set in the
 * Inspector; the component survives scene loads.
 */
using UnityEngine;

public class TextureFactory : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(this);
    }

    public Texture[] MapBackGroundImage_Theam1, MapBackGroundImage_Theam2, MapBackGroundImage_Theam3, MapBackGroundImage_Theam4; //10,30,50 개단위 입력..
    public Texture GetMapBackGroundImage(int themaLevel, int mapImageNumber)
    {
        Texture[] _MapBackGroundImage;

        // Any theme level other than 2, 3 or 4 falls to the default case and uses theme 1's
        // images.
        switch (themaLevel)
        {
            default:
            case 1:
                _MapBackGroundImage = MapBackGroundImage_Theam1; break;
            case 2: _MapBackGroundImage = MapBackGroundImage_Theam2; break;
            case 3: _MapBackGroundImage = MapBackGroundImage_Theam3; break;
            case 4: _MapBackGroundImage = MapBackGroundImage_Theam4; break;
        }

        return _MapBackGroundImage[mapImageNumber];
    }
}
