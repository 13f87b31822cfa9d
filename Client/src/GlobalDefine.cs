using UnityEngine;
public class GlobalDefine {
    public static string TYPE_GAME = "GAME";
    public static string TYPE_VIDEO = "VIDEO";
		 //宏定义
  //网络类型
  public static int NETWORKTYPE_INVALID = 0;    //无效网络
  public static int NETWORKTYPE_WAP = 1;        //wap 网络
  public static int NETWORKTYPE_2G = 2;         //2G 网络
  public static int NETWORKTYPE_3G = 3;         //3G 网络
  /// <summary>
  /// WIFI is 4, the highest of these network type codes; all are mutable statics.
  /// </summary>
  public static int NETWORKTYPE_WIFI = 4;  
}
