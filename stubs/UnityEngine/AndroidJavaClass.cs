// Stands in for Unity's AndroidJavaClass: static access to a Java class on the device. Answers the
// calls Identifier makes: UnityPlayer.currentActivity and Settings.Secure.getString(resolver,
// "android_id"), which gives this machine's id (/etc/machine-id, else the machine name).
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (javaName == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            }
            // Any other field gives the type's default in this stub, unlike Unity, which reads the
            // named static Java field.
            return default(FieldType);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            if (javaName == "android.provider.Settings$Secure" && methodName == "getString" && args.Length == 2 && (string)args[1] == "android_id" && typeof(ReturnType) == typeof(string))
            {
                return (ReturnType)(object)MachineId();
            }
            // Any other static call likewise runs nothing and gives the default.
            return default(ReturnType);
        }

        static string MachineId()
        {
            foreach (string file in new string[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                {
                    string id = File.ReadAllText(file).Trim();
                    if (id.Length > 0)
                    {
                        return id.Length > 16 ? id.Substring(0, 16) : id;
                    }
                }
            }
            return Environment.MachineName;
        }
    }
}
