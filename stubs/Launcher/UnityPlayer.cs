// Stand-in for the launcher's Java side: com.unity3d.player.UnityPlayer, the activity and UnitySendMessage.
namespace com.unity3d.player
{
    /// <summary>The Android activity the plug-ins take as their context.</summary>
    public class Activity { }

    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        /// <summary>Calls a method by name on a scene object, on a later frame, as the Java side does.</summary>
        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            UnityEngine.Engine.SendNativeMessage(objectName, methodName, message);
        }
    }
}
