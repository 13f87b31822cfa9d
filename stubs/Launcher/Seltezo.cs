// Stand-in for the launcher's Java side: com.example.com.renmelia.seltezo.UnityTaskManage, the 3D video and
// picture players' start task.
namespace com.example.com.renmelia.seltezo
{
    public class UnityTaskManage
    {
        /// <summary>The file the player was started with: the setting KOF_PLAYER_TASK, empty when unset.</summary>
        public static string ExcuteTask()
        {
            return Settings.Get("KOF_PLAYER_TASK", "");
        }
    }
}
