/*
 * Bridges the game to an Android payment plugin. Awake runs Init, which starts reading the appid
 * and checking the signing key, then calls init on the current Unity activity. Pay stores one
 * callback and sends the pay code from GiftPackModel to the activity; CallBack maps the payment
 * result to that callback, and PayControlCallBack writes control data into PayControlJsonData and
 * refreshes it. Exchange sends a redeem code with the loaded appid and hands the reply to
 * ExchangeCallBack.
 */
using SolbeTro;
using System;
using System.Collections;
using UnityEngine;

namespace SolbeTro
{
    /// <summary>
    /// 与后台对接版本
    /// </summary>
    public class PayBuildPayManage : MonoBehaviour
    {
        public delegate void PayCallBack(string result);

        private static PayBuildPayManage instance;
        /// <summary>
        /// Looks for an existing component in the scene first, otherwise creates a persistent
        /// PayManage object; AddComponent runs its Awake, and therefore Init, at once.
        /// </summary>
        public static PayBuildPayManage Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = GameObject.FindObjectOfType<PayBuildPayManage>();
                    if (instance == null)
                    {
                        GameObject gameObject = new GameObject("PayManage");
                        instance = gameObject.AddComponent<PayBuildPayManage>();
                        DontDestroyOnLoad(gameObject);
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Holds only the callback of the latest Pay call; a newer Pay replaces it before an older
        /// result arrives.
        /// </summary>
        private event PayCallBack payCallBack;


        public bool isInitCallBacked = false;
        public bool isIniting = true;

        private string content;
        private AndroidJavaClass androidJC;
        private AndroidJavaObject androidJO;

        public string appid;

        /// <summary>
        /// 兑换码服务器地址
        /// </summary>
        public static string exchangeServer = "203.0.113.10:8090";

        public Action<string> ExchangeCallBack;
        private int payIndex = 1;

        /// <summary>
        /// 游戏启动
        /// </summary>
        private void Awake()
        {
            Init();
        }

        public void Init()
        {
            AndroidInit();
        }

        /// <summary>
        /// Reads keyControl.txt from the APK assets: the character at index 10 is the on switch and
        /// the next 32 characters are the expected digest.
        /// </summary>
        IEnumerator NeedGetPublicKey()
        {
            string filePath = "jar:file://" + Application.dataPath + "!/assets/keyControl.txt";
            WWW www = new WWW(filePath);
            yield return www;
            content = www.text;
            // Substring throws if the file has fewer than 43 characters.
            bool open = content.Substring(10, 1).ToString() == "1" ? true : false;
            string localMd5 = content.Substring(11, 32);
            if (open)
            {
                string remoteKey = GetPublicKey();
                // Passes the live signing key text through Des.Encrypt, lowercases it and hashes
                // it with MD5.Hash; a mismatch with the stored digest quits the application.
                string remoteMd5 = MD5.Hash(Des.Encrypt(remoteKey, "<DESKEY>").ToLower());
                if (remoteMd5 != localMd5)
                {
                    Debug.LogWarning("----签名错误，主动退出");
                    Application.Quit();
                }
            }
        }

        private void AndroidInit()
        {
            Debug.Log("android SDK init");
            // Both coroutines finish later, so appid and the signature check are not ready when
            // init is called on the activity below.
            StartCoroutine(GetAppId());
            StartCoroutine(NeedGetPublicKey());

            androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");
            // androidJO is kept for Pay; calling Pay before this line has run throws on the null
            // reference.
            androidJO.Call("init");
        }

        /// <summary>
        /// 支付不包括基金
        /// 所有的支付点已改为新的支付入口
        /// 旧支付入口 p01 直接传金额
        /// 新支付入口 01 + (goods)index 表明之前的支付入口有效，而且指向的商品内容不修改
        /// 请参看GiftPackModel.cs 渠道具体参数配置可以改变 <see cref="Singleton{GiftPackModel}.Instance.GetPayCode"/> 和 <see cref="payIndex"/> 
        /// </summary>
        /// <param name="PayIndex"></param>
        public void Pay(int PayIndex, PayCallBack paycallback)
        {
            payCallBack = paycallback;
            this.payIndex = PayIndex;
            Debug.LogWarning("PayCode:call " + Singleton<GiftPackModel>.Instance.GetPayCode(PayIndex));
            // The outcome arrives later as a string through CallBack.
            androidJO.Call("pay", Singleton<GiftPackModel>.Instance.GetPayCode(PayIndex));
        }

        private void CallBack(string result)
        {
            Debug.Log("pay result: " + result);
            string textResult;
            // Only the exact string 2000 becomes Success; any other result is passed on unchanged.
            if (result == "2000")
            {
                textResult = "Success";
            }
            else
            {
                textResult = result;
            }
            if (payCallBack != null)
            {
                payCallBack(textResult);
                // Cleared after one call, so a later result for the same payment is only logged.
                payCallBack = null;
            }
        }

        private void PayControlCallBack(string result)
        {
            Debug.Log("result : " + result);
            // Marks init as answered even for an empty result, in which case PayControlJsonData is
            // left untouched.
            isInitCallBacked = true;
            if (string.IsNullOrEmpty(result))
            {
                return;
            }
            PayControlJsonData.WriteData(result);
            PayControlJsonData.useDefault = false;
            Singleton<PayControlJsonData>.Instance.RefreshData();
        }

        /// <summary>
        /// 获取签名
        /// </summary>
        /// <returns></returns>
        private byte[] GetSignature()
        {
            // Asks the PackageManager for this package's info with the GET_SIGNATURES flag and
            // returns the first signature's bytes, or null when none are listed.
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject PackageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            // 获取库类中的“GET_SIGNATURES”字段.
            int GET_SIGNATURES = PackageManager.GetStatic<int>("GET_SIGNATURES");
            // 调用PackageManager的getPackageInfo方法.
            AndroidJavaObject PackageInfo = PackageManager.Call<AndroidJavaObject>("getPackageInfo", Application.bundleIdentifier, GET_SIGNATURES);
            AndroidJavaObject[] Signatures = PackageInfo.Get<AndroidJavaObject[]>("signatures");
            if (Signatures != null && Signatures.Length > 0)
            {
                return Signatures[0].Call<byte[]>("toByteArray");
            }

            return null;
        }

        /// <summary>
        /// 获取公钥
        /// </summary>
        /// <returns></returns>
        private string GetPublicKey()
        {
            // Parses the signature bytes as an X.509 certificate and takes the text of its public
            // key's toString between the words modulus and public.
            byte[] buff = GetSignature();

            if (buff != null)
            {
                //根据签名的byte[]生成公钥相关信息
                AndroidJavaClass CertificateFactory = new AndroidJavaClass("java.security.cert.CertificateFactory");
                AndroidJavaObject cf = CertificateFactory.CallStatic<AndroidJavaObject>("getInstance", "X.509");
                AndroidJavaObject bais = new AndroidJavaObject("java.io.ByteArrayInputStream", buff);
                AndroidJavaObject cert = cf.Call<AndroidJavaObject>("generateCertificate", bais);
                AndroidJavaObject pk = cert.Call<AndroidJavaObject>("getPublicKey");
                string pkString = pk.Call<string>("toString");

                //分析公钥相关信息获取公钥内容
                AndroidJavaObject jchar = new AndroidJavaObject("java/lang/String", pkString);
                int index1 = jchar.Call<int>("indexOf", "modulus");
                int index2 = jchar.Call<int>("indexOf", "public");

                if (index1 >= 0 && index2 >= 0)
                {
                    // Java substring skips modulus plus one character (7 + 1 = 8) and stops one
                    // character before public: for "modulus=AB12\npublic" it returns "AB12". Null
                    // is returned if either word is missing.
                    string key = jchar.Call<String>("substring", index1 + 8, index2 - 1);
                    return key;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans every line of sdk.properties for appid=; the text after it on the last matching
        /// line wins, and appid keeps its previous value if no line matches.
        /// </summary>
        private IEnumerator GetAppId()
        {
            string filePath = "jar:file://" + Application.dataPath + "!/assets/sdk.properties";
            WWW www = new WWW(filePath);

            yield return www;

            string content = www.text;

            // CRLF endings produce empty entries here; they contain no appid= and are skipped.
            string[] lines = content.Split(new char[] { '\r', '\n' });

            foreach (string line in lines)
            {
                int position = line.IndexOf("appid=");

                if (position != -1)
                {
                    appid = line.Substring(position + "appid=".Length);
                }
            }
        }

        /// <summary>
        /// Coroutine the caller must start; if GetAppId has not finished, appid still holds its
        /// previous value.
        /// </summary>
        public IEnumerator Exchange(string exchangeCode)
        {
            // Only the redeem code is URL-escaped; appid is inserted as read from the file.
            WWW www = new WWW("http://" + exchangeServer + "/api/redeemCode/redeem?appId=" + appid + "&cdk=" + WWW.EscapeURL(exchangeCode));
            yield return www;
            string m_info;
            // On a network error the player sees a tip and ExchangeCallBack is not called.
            if (www.error != null)
            {
                m_info = www.error;
                Singleton<PayControl>.Instance.Tip("网络异常");
                yield break;
            }

            m_info = www.text;
            Debug.LogWarning(m_info);
            // Receives the raw response text, so ExchangeCallBack must be assigned before a
            // successful reply arrives.
            ExchangeCallBack(m_info);
        }
    }
}
