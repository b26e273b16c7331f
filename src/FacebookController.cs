/*
 * Connects the game to the Facebook SDK and shares content from it. Start initializes the SDK, or
 * only activates the app if it is already initialized. ShareLink needs a logged-in user: when
 * there is none, it starts a login whose callback calls ShareLink again. ShareImage runs a
 * coroutine that grabs the screen at the end of the frame, writes it as a PNG under the persistent
 * data path, and passes that path to an Android send intent. ShowUserInfor makes two Graph calls
 * in a chain, first for the name and id, then for the picture of that id.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook;
using Facebook.Unity;
using System;
using Facebook.MiniJSON;
using UnityEngine.UI;
using System.IO;
using System.Collections;

public class FacebookController : MonoBehaviour {
    /// <summary>
    /// Set in Awake with no duplicate check, so the last instance to wake is the one kept.
    /// </summary>
    public static FacebookController Instance;
    public string APILink = "http://api.dranevex.example/service/game/YOUR_GAME_ID";
    public string appLink = string.Empty;
    private string title = string.Empty;
    private string content = string.Empty;

    private Image imgAvatar;
    private Text txtName;

    void Awake()
    {
        // Awake runs before any Start, so other components can use Instance from their own Start.
        Instance = this;
    }
    void Start()
    {
        Init();
    }
    #region Share Function
    public void ShareLink()
    {
        if (FB.IsLoggedIn)
        {
            // appLink must hold an absolute URI when this runs, because the Uri constructor throws
            // on relative text, including the default empty string.
            FB.ShareLink(new System.Uri(appLink, UriKind.Absolute), string.Empty, string.Empty, null, null);
        }
        else
        {
            // The callback calls ShareLink again only when login succeeded, so a cancelled login
            // ends the chain without prompting again.
            LoginFromInit(LoginCallBackFromShareLink);
        }
    }
    public void ShareImage()
    {
        StartCoroutine(TakeScreenShotAndShareIt());
    }
    //only called at Start() by default
    void Init()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Initialize the Facebook SDK
            FB.Init(InitCallBack);
        }
    }

    void InitCallBack()
    {
        // ActivateApp needs an initialized SDK, so it waits for this callback.
        FB.ActivateApp();
    }
    //login with minimal info
    void LoginFromInit(FacebookDelegate<ILoginResult> callback)
    {
        List<string> perms = new List<string>();
        perms.Add("public_profile");
        perms.Add("email");
        perms.Add("user_friends");
        // Asks for read permissions only; the callback receives the result whether the login
        // succeeds or not.
        FB.LogInWithReadPermissions(perms, callback);
    }
    void LoginCallBackFromShareLink(ILoginResult result)
    {
        if (FB.IsLoggedIn)
        {
            ShareLink();
        }
    }
    public IEnumerator TakeScreenShotAndShareIt()
    {
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        // ReadPixels reads the frame being rendered, so it has to wait until rendering for the
        // frame is done or the capture may be incomplete.
        yield return new WaitForEndOfFrame();
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        SaveScreenShot("myScreenShot", texture);
    }
    void SaveScreenShot(string nameScreenShot, Texture2D texture)
    {
        byte[] fileData = texture.EncodeToPNG();
        // FileMode.Create overwrites any earlier file, so every share reuses the single
        // myScreenShot.png.
        FileStream file = File.Open(Application.persistentDataPath + "/" + nameScreenShot + ".png", FileMode.Create);
        BinaryWriter binary = new BinaryWriter(file);
        binary.Write(fileData);
        // Closing the stream before building the intent means the PNG is fully written when the
        // receiving app opens it.
        file.Close();
        ShareImage(Application.persistentDataPath + "/" + nameScreenShot + ".png");
    }
    /// <summary>
    /// Uses JNI wrappers for Android classes, so this only works when running on Android.
    /// </summary>
    public void ShareImage
   (
   string imageFileName,
   string subject = "Dranevex game",
   string title = "Share Image",
   string message = "Good game for relax"
   )
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "image/*");
        // add subject here
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TITLE"), title);
        // set text to share with
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), message);
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject fileObject = new AndroidJavaObject("java.io.File", imageFileName);
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("fromFile", fileObject);
        // The image stream is attached only if the file exists; otherwise the intent carries just
        // the text extras.
        bool fileExist = fileObject.Call<bool>("exists");
        Debug.Log("File exist : " + fileExist);
        // image path here
        if (fileExist)
        {
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        }
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // Starts the send activity directly from Unity's current activity, with no chooser wrapped
        // around it.
        currentActivity.Call("startActivity", intentObject);
    }
    #endregion

    #region Custom Function

    public void ShowUserInfor(Image img,Text txt)
    {
        imgAvatar = img;
        txtName = txt;
        // The picture request is nested inside this callback because it needs the id from this
        // first response.
        FB.API("/me?fields=id,name", HttpMethod.GET, delegate (IGraphResult result)
        {
            Dictionary<string, object> dic = Json.Deserialize(result.RawResult) as Dictionary<string, object>;
            // If the response has no name or id, for example on an error, the indexer throws and
            // neither field is updated.
            string userName = dic["name"].ToString();
            string urlAvatar = dic["id"].ToString();
            //Set name
            txtName.text = userName;
            //Set Avatar
            FB.API(GetPictureQuery(urlAvatar, 300, 300, null, false), HttpMethod.GET, delegate (IGraphResult avatarResult)
            {
                // The pivot at (0,0) anchors the sprite at its bottom-left corner, and the sprite
                // covers the whole texture.
                imgAvatar.sprite = Sprite.Create(avatarResult.Texture, new Rect(0, 0, avatarResult.Texture.width, avatarResult.Texture.height), new Vector2(0, 0));
            });
        });
    }

    /// <summary>
    /// Example: ("123", 300, 300, null, false) gives "/123/picture?g&amp;width=300&amp;height=300";
    /// with every option left unset it gives "/123/picture".
    /// </summary>
    public static string GetPictureQuery(string facebookID, int? width = null, int? height = null, string type = null, bool onlyURL = false)
    {
        string query = string.Format("/{0}/picture", facebookID);
        string sizeQuery = width.HasValue ? "&width=" + width : string.Empty;
        sizeQuery += height.HasValue ? "&height=" + height : string.Empty;
        sizeQuery += type != null ? "&type=" + type : string.Empty;
        if (onlyURL)
        {
            sizeQuery += "&redirect=false";
        }
        if (sizeQuery != string.Empty)
        {
            query = query + "?g" + sizeQuery;
        }
        Debug.Log("Query = " + query);
        return query;
    }
    #endregion

}
