// Stand-in for the Android device and its billing SDK, reached through Unity's Android bridge
// (UnityEngine.AndroidJavaClass / AndroidJavaObject), written for this project. It simulates the few
// Java classes the game calls: the activity (SDK init, pay, exitGame, moreGame), the package manager
// with this stand-in device's own package signature (derived from the package name, not a real
// certificate), X.509 certificate parsing of those bytes and java.lang.String.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>The simulated device: what the billing SDK answers, and the activity calls it received.</summary>
    public static class AndroidDevice
    {
        /// <summary>The SDK's answer for a pay that was not paid (the buyer cancelled).</summary>
        public const string UnpaidResult = "3000";

        /// <summary>The SDK's answer for a paid order.</summary>
        public const string PaidResult = "2000";

        /// <summary>What the next "pay" answers; it goes back to UnpaidResult after each pay. Only a test sets it to PaidResult.</summary>
        public static string NextPayResult = UnpaidResult;

        /// <summary>The activity calls in order: "init", "pay:&lt;code&gt;", "exitGame", "moreGame".</summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>Tests: forget the calls and answer unpaid again.</summary>
        public static void Reset()
        {
            Calls.Clear();
            NextPayResult = UnpaidResult;
        }

        /// <summary>The signature bytes of a package installed on this device: 128 bytes hashed from its name.</summary>
        public static byte[] SignatureOf(string packageName)
        {
            byte[] bytes = new byte[128];
            for (int i = 0; i < 4; i++)
            {
                byte[] part = SHA256.HashData(Encoding.UTF8.GetBytes("stand-in device signature " + i + ":" + packageName));
                Array.Copy(part, 0, bytes, i * 32, 32);
            }
            return bytes;
        }

        // The SDK answers the game the way UnitySendMessage does: a message to the named scene object.
        internal static void SendToGame(string objectName, string method, string arg)
        {
            GameObject receiver = GameObject.Find(objectName);
            if (receiver == null)
            {
                Debug.LogWarning("UnitySendMessage: no object named " + objectName + " for " + method);
                return;
            }
            receiver.SendMessage(method, arg);
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal const int GET_SIGNATURES = 0x40;
        static AndroidJavaObject currentActivity;

        internal readonly string javaClass;
        internal readonly object state;

        public AndroidJavaObject(string className, params object[] args)
        {
            javaClass = className.Replace('/', '.');
            switch (javaClass)
            {
                case "java.lang.String":
                case "java.io.ByteArrayInputStream":
                    state = args[0];
                    break;
            }
        }

        internal AndroidJavaObject(object state, string className, bool simulated)
        {
            javaClass = className;
            this.state = state;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            return (ReturnType)Invoke(methodName, args);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (javaClass == "java.security.cert.CertificateFactory" && methodName == "getInstance" && (string)args[0] == "X.509")
            {
                return (ReturnType)(object)new AndroidJavaObject((object)null, "java.security.cert.CertificateFactory$X509", true);
            }
            throw NoSuch("static method", methodName);
        }

        public FieldType Get<FieldType>(string fieldName)
        {
            if (javaClass == "android.content.pm.PackageInfo" && fieldName == "signatures")
            {
                return (FieldType)state;
            }
            throw NoSuch("field", fieldName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (javaClass == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
            {
                if (currentActivity == null)
                {
                    currentActivity = new AndroidJavaObject((object)null, "com.unity3d.player.UnityPlayerActivity", true);
                }
                return (FieldType)(object)currentActivity;
            }
            if (javaClass == "android.content.pm.PackageManager" && fieldName == "GET_SIGNATURES")
            {
                return (FieldType)(object)GET_SIGNATURES;
            }
            throw NoSuch("static field", fieldName);
        }

        object Invoke(string method, object[] args)
        {
            switch (javaClass + "." + method)
            {
                case "com.unity3d.player.UnityPlayerActivity.init":
                    // The SDK is ready; it has no pay-control data for this device, so it answers empty.
                    AndroidDevice.Calls.Add("init");
                    AndroidDevice.SendToGame("PayManage", "PayControlCallBack", "");
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.pay":
                    {
                        AndroidDevice.Calls.Add("pay:" + args[0]);
                        string result = AndroidDevice.NextPayResult;
                        AndroidDevice.NextPayResult = AndroidDevice.UnpaidResult;
                        AndroidDevice.SendToGame("PayManage", "CallBack", result);
                        return null;
                    }
                case "com.unity3d.player.UnityPlayerActivity.exitGame":
                    AndroidDevice.Calls.Add("exitGame");
                    Application.Quit();
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.moreGame":
                    AndroidDevice.Calls.Add("moreGame");
                    return null;
                case "com.unity3d.player.UnityPlayerActivity.getPackageManager":
                    return new AndroidJavaObject((object)null, "android.content.pm.PackageManager", true);
                case "android.content.pm.PackageManager.getPackageInfo":
                    {
                        AndroidJavaObject[] signatures = null;
                        if ((Convert.ToInt32(args[1]) & GET_SIGNATURES) != 0)
                        {
                            signatures = new AndroidJavaObject[] { new AndroidJavaObject(AndroidDevice.SignatureOf((string)args[0]), "android.content.pm.Signature", true) };
                        }
                        return new AndroidJavaObject(signatures, "android.content.pm.PackageInfo", true);
                    }
                case "android.content.pm.Signature.toByteArray":
                    return ((byte[])state).Clone();
                case "java.security.cert.CertificateFactory$X509.generateCertificate":
                    return new AndroidJavaObject(((AndroidJavaObject)args[0]).state, "java.security.cert.X509Certificate", true);
                case "java.security.cert.X509Certificate.getPublicKey":
                    return new AndroidJavaObject(state, "java.security.PublicKey", true);
                case "java.security.PublicKey.toString":
                    return "OpenSSLRSAPublicKey{modulus=" + Convert.ToHexString((byte[])state).ToLowerInvariant() + ",publicExponent=10001}";
                case "java.lang.String.indexOf":
                    return ((string)state).IndexOf((string)args[0], StringComparison.Ordinal);
                case "java.lang.String.substring":
                    {
                        int begin = Convert.ToInt32(args[0]);
                        int end = args.Length > 1 ? Convert.ToInt32(args[1]) : ((string)state).Length;
                        return ((string)state).Substring(begin, end - begin);
                    }
                case "java.lang.String.toString":
                    return state;
            }
            throw NoSuch("method", method);
        }

        Exception NoSuch(string what, string name)
        {
            return new InvalidOperationException("java.lang.NoSuchMethodError: no " + what + " " + name + " on " + javaClass + " (stand-in device)");
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base((object)null, className.Replace('/', '.'), true)
        {
        }
    }
}
