/*
 * Holds one hub user's number, nickname, score, clear count and optional picture, and serialises
 * them with a binary writer and reader. Write and Read must keep the same field order. The picture
 * is stored behind a presence flag as width, height, format and a length-prefixed PNG block.
 * TextureTool rebuilds a texture from those values.
 */
using UnityEngine;

public class HubUser
{
    private int userNumber;
    private string nickname;
    private int totalScore;
    private int stageClearCount;
    private Texture2D picture;

    public HubUser(int gameServer_userNo, string account_name, int score, int clearCount, Texture2D pic)
    {
        userNumber = gameServer_userNo;
        nickname = account_name;
        totalScore = score;
        stageClearCount = clearCount;
        picture = pic;
    }

    public HubUser()
    {
        
    }


    public int UserNumber { get { return userNumber; } }

    public string Nickname
    {
        get { return nickname; }
        set { nickname = value; }
    }

    public int TotalScore
    {
        get { return totalScore; }
        set { totalScore = value; }
    }
    public int StageClearCount
    {
        get { return stageClearCount; }
        set { stageClearCount = value; }
    }

    public Texture2D Picture 
    {
        get { return picture; }
        set { picture = value; }
    }

    // 저장
    public void Write(System.IO.BinaryWriter bw)
    {
        bw.Write(userNumber);
        bw.Write(nickname);
        bw.Write(totalScore);
        bw.Write(stageClearCount);

        // A false flag on its own marks a missing picture; Read stops after it and leaves picture
        // unchanged.
        if (picture == null)
        {
            bw.Write(false);
        }
        else
        {
            bw.Write(true);
            bw.Write(picture.width);
            bw.Write(picture.height);
            byte[] pngFile = picture.EncodeToPNG();
            bw.Write((int)picture.format);
            // The byte length goes before the PNG data so that Read knows how many bytes to take
            // back.
            bw.Write(pngFile.Length);
            bw.Write(pngFile);
        }
    }

    // 읽기
    public void Read(System.IO.BinaryReader br)
    {
        userNumber = br.ReadInt32();
        nickname = br.ReadString();
        totalScore = br.ReadInt32();
        stageClearCount = br.ReadInt32();

        if (br.ReadBoolean() == false)
        {
            return;
        }

        int picWidth = br.ReadInt32();
        int picHeight = br.ReadInt32();
        TextureFormat picFormat = (TextureFormat)br.ReadInt32();
        int picSize = br.ReadInt32();
        byte[] pngFile = br.ReadBytes(picSize);

        // Width, height and format set up the new texture, and LoadImage then fills it from the
        // PNG bytes.
        picture = TextureTool.MakeTexture(picWidth, picHeight, picFormat, pngFile);
    }
}

/// <summary>
/// Builds textures without mipmaps, either from raw Color32 pixels pushed to the GPU with Apply or
/// from encoded image bytes through LoadImage.
/// </summary>
public class TextureTool
{
    // 생성
    public static Texture2D MakeTexture(int width, int height, TextureFormat createTextureType, Color32[] pixels)
    {
        Texture2D tex = new Texture2D(width, height, createTextureType, false);
        tex.SetPixels32(pixels);
        tex.Apply();

        return tex;
    }

    // 생성2
    public static Texture2D MakeTexture(int width, int height, TextureFormat createTextureType, byte[] pngData)
    {
        Texture2D tex = new Texture2D(width, height, createTextureType, false);
        tex.LoadImage(pngData);
        return tex;
    }
}
