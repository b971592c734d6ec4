using System;
using System.IO;
using System.Net;
using System.Text;
using System.Collections;

using UnityEngine;

public class WebClient
{
    /// <summary>
    /// GMS이전시 WWW에 2048byte 사이즈 문제 발생으로 Coroutine으로 서버 이전함 ( GMS함수에서는 사용 불가능함, 업데이트함수에서 사용가능 )
    /// </summary>
    private static WebClientWorker worker = null;
    public static string httpWebRequestAndResponse(string url, string data)
    {
        string method = "POST"; //get or post

        Encoding encoding = Encoding.UTF8; //문자인코딩
        byte[] sendData = encoding.GetBytes(data); //전송할 데이터

        Debug.Log("URL : " + url);
        Debug.Log("DATA: " + data);
        //서버에 Request (URL, method 방식, data를 post방식으로 )
        System.Net.WebRequest webRequest =
                         System.Net.WebRequest.Create(url);

        webRequest.Timeout = 4000;  // TIMEOUT 4초

        webRequest.Method = method; //post방식

        webRequest.ContentType =
                "application/x-www-form-urlencoded";
        //폼을 Post 할때는 x-www-form-urlencoded

        //서버로 보낼 데이터의 길이 
        webRequest.ContentLength = sendData.Length;

        //요청 스트림 얻기
        System.IO.Stream requestStream =
                         webRequest.GetRequestStream();

        //요청 스림이으로 데이터 전송
        requestStream.Write(sendData, 0, sendData.Length);
        requestStream.Close();

        //서버로 부터 온 response를 처리  
        string responseData = null;
        try
        {
            using (System.Net.WebResponse webResponse =
                        webRequest.GetResponse())
            using (System.IO.Stream responseStream =
                        webResponse.GetResponseStream())
            using (System.IO.StreamReader streamReader =
                    new System.IO.StreamReader(responseStream,
                                 System.Text.Encoding.UTF8))
            {
                //응답 스틀림에서 결과값 읽기                    
                responseData = streamReader.ReadToEnd();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log("web request failed : " + e);
        }
        //결과값 string 으로 반환
        return responseData;
    }

    public static bool checkInternetAccess(string address)
    {
        System.Net.WebRequest webRequest =
                         System.Net.WebRequest.Create(address);

        webRequest.Timeout = 300; // TIMEOUT milliseconds           

        webRequest.Method = "HEAD";
        System.Net.WebResponse webResponse = null;
        try
        {
            webResponse = webRequest.GetResponse();
            webResponse.Close();
        }
        catch
        {
            webResponse = null;
        }

        return (webResponse != null);

    }

    // =============================== GetMacAddress ======================
    public static string GetMacAddress()
    {
#if UNITY_ANDROID
        string MacAddress = string.Empty;

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject wifiManager;
        using (AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            wifiManager = currentActivity.Call<AndroidJavaObject>("getSystemService", "wifi");
        }
        AndroidJavaObject wifiInfo = wifiManager.Call<AndroidJavaObject>("getConnectionInfo");
        MacAddress = wifiInfo.Call<string>("getMacAddress");

        return MacAddress;
#else
        return null;
#endif
    }

}

public class WebClientWorker : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    public string Post(string url, string post)
    {
        byte[] postData = System.Text.Encoding.UTF8.GetBytes(post);
        WWW www = new WWW(url, postData);
        StartCoroutine(WaitForRequest(www));
        while (!www.isDone) { }
        return www.text;
    }

    private IEnumerator WaitForRequest(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            Debug.Log("WWW OK! - " + www.text);
        }
        else
        {
            Debug.Log("WWW Error!");
        }
    }
}
