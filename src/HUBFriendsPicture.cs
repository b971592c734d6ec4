/*
 * Caches friend profile pictures by user id in a sorted map and saves the cache to a binary file.
 * Pictures are added directly, or downloaded from a URL on a coroutine run by the GameContext
 * worker. A downloaded picture can only be read through GetUserPicture after its WWW request
 * completes. Save and Load share one record layout, so the two must change together: the entry
 * count, then for each entry the id, a has-picture flag and, when the flag is set, width, height,
 * format, PNG length and PNG bytes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;




public class HubFriendsPicture
{
    /// <summary>
    /// Ids are unique keys, and an entry may hold null when its saved record had no picture.
    /// </summary>
    SortedDictionary<string, Texture2D>   friends = new SortedDictionary<string, Texture2D>();
    DataIO_File fileIO = new DataIO_File();

    private readonly string fileName = "friendpicture";

    public void AddFriend(string id, Texture2D pic)
    {
        // The id must not already be present, because SortedDictionary.Add throws on a duplicate
        // key.
        friends.Add(id, pic);
    }

    public void AddFriend(string id, string url)
    {
        GameContext context = GameContext.GetInstance;

        context.gcWorker.StartCoroutine(DownloadPicture(id, url));
    }

    public Texture2D GetUserPicture(string id)
    {
        Texture2D retVal = null;
        // TryGetValue leaves retVal null on a miss, so a missing id and a stored null picture both
        // return null.
        friends.TryGetValue(id, out retVal);

        return retVal;
    }

    public void SetUserPicture(ref Texture tex, string id, string url)
    {
        Texture2D texture = GetUserPicture(id);

        // On a miss the picture is fetched into the cache for later lookups, and tex is left as it
        // was.
        if (texture != null) {
            tex = texture;
        }
        else {
            GameContext context = GameContext.GetInstance;

            context.gcWorker.StartCoroutine(SetDownloadPicture(tex, id, url));
        }
    }


    IEnumerator SetDownloadPicture(Texture tex, string id, string url)
    {
        WWW       www = new WWW(url);
        yield return www;

        friends.Add(id, www.texture);
    }

    IEnumerator DownloadPicture(string id, string url)
    {
        WWW       www = new WWW(url);
        yield return www;

        friends.Add(id, www.texture);
    }

    #region save&Load
    public void Save()
    {
        byte[] raw = null;

        using (MemoryStream persistence = new MemoryStream()) {
            BinaryWriter binaryWriter = new BinaryWriter(persistence);

            binaryWriter.Write(friends.Count);    // 친구 수를 기록 -

            foreach (var data in friends) {
                binaryWriter.Write(data.Key);

                if (data.Value == null) {
                    binaryWriter.Write(false);
                }
                else {
                    binaryWriter.Write(true);
                    binaryWriter.Write(data.Value.width);
                    binaryWriter.Write(data.Value.height);

                    // Texture2D Encode to PNG.
                    raw = data.Value.EncodeToPNG();
                    // The format is stored as an int ahead of the PNG length, and Load reads these
                    // fields back in exactly this order.
                    binaryWriter.Write((int)data.Value.format);
                    binaryWriter.Write(raw.Length);
                    binaryWriter.Write(raw);
                }
            }

            fileIO.SaveBinaryFile(fileName, persistence.GetBuffer());
        }
    }

    public void Load()
    {
        SaveDataManager saveData = SaveDataManager.GetInstance;

        byte[] raw = fileIO.LoadBinaryFile(fileName);
        // A missing file returns before the clear below, so the current cache stays untouched.
        if (raw == null) {
            return;
        }

        friends.Clear(); // 로컬 세이브를 불러들이기전에 현재는 적용하지 않고 있지만 겜스게임처럼 다른 키로 다시 로그인할 시 
        //  이전에 사용한 유저의 정보가 사라짐을 방지하기위해서 로컬에 있는 컨테이너를 클리어 해준다.

        using (MemoryStream persistence = new MemoryStream(raw)) {
            BinaryReader binaryReader = new BinaryReader(persistence);

            var totalCount = binaryReader.ReadInt32();
            string userId = string.Empty;
            Texture2D texture = null;

            for (int i = 0; i < totalCount; i++) {
                userId = binaryReader.ReadString();

                if (binaryReader.ReadBoolean()) {
                    int width = binaryReader.ReadInt32();
                    int height = binaryReader.ReadInt32();
                    TextureFormat textureFormat = (TextureFormat)binaryReader.ReadInt32();
                    int length = binaryReader.ReadInt32();
                    byte[] texRaw = binaryReader.ReadBytes(length);

                    // The texture is rebuilt from the stored width, height, format and PNG bytes.
                    texture = TextureTool.MakeTexture(width, height, textureFormat, texRaw);

                    friends.Add(userId, texture);
                }
                else {
                    friends.Add(userId, null);
                }
            }
        }
    }
    #endregion
}
