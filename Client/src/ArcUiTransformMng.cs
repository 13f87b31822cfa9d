/*
 * Holds fixed placement data for thirteen main-screen slots. vPosition and vRotation are parallel
 * arrays, so index i of one pairs with index i of the other. The first twelve positions form three
 * rows of four on a sphere of radius 3 around the origin. The rows sit at elevations of +11°, 0°
 * and −11°, and the columns at azimuths of −29°, −10°, 9° and 28° about the +z axis. Each is x =
 * sin(azimuth)·3·cos(elevation), y = 3·sin(elevation), z = cos(azimuth)·3·cos(elevation). The
 * thirteenth entry, the origin with identity rotation, is kept for a fourth row.
 */
using UnityEngine;

/// <summary>
/// Worked example: middle-row index 5 uses azimuth −10°, giving x = −sin10°·3 ≈ −0.521, y = 0 and z
/// = cos10°·3 ≈ 2.954. Top-row entries all share y = 3·sin11° ≈ 0.572 and a horizontal radius of
/// 3·cos11° ≈ 2.945.
/// </summary>
public static class ArcUiTransformMng
{
    //指定主界面按钮位置坐标
    public static Vector3[] vPosition = new Vector3[] {
         //第一层位置
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*29)*3*Mathf.Cos(Mathf.Deg2Rad*11),3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*29)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*10)*3*Mathf.Cos(Mathf.Deg2Rad*11),3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*10)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*9)*3*Mathf.Cos(Mathf.Deg2Rad*11),3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*9)*3*Mathf.Cos(Mathf.Deg2Rad*11)),  
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*28)*3*Mathf.Cos(Mathf.Deg2Rad*11),3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*28)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 

        //第二层位置
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*29)*3,0,Mathf.Cos(Mathf.Deg2Rad*29)*3), 
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*10)*3,0,Mathf.Cos(Mathf.Deg2Rad*10)*3), 
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*9)*3,0,Mathf.Cos(Mathf.Deg2Rad*9)*3), 
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*28)*3,0,Mathf.Cos(Mathf.Deg2Rad*28)*3), 

        //第三层位置
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*29)*3*Mathf.Cos(Mathf.Deg2Rad*11),-3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*29)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 
        new Vector3(-Mathf.Sin(Mathf.Deg2Rad*10)*3*Mathf.Cos(Mathf.Deg2Rad*11),-3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*10)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*9)*3*Mathf.Cos(Mathf.Deg2Rad*11),-3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*9)*3*Mathf.Cos(Mathf.Deg2Rad*11)),  
        new Vector3(Mathf.Sin(Mathf.Deg2Rad*28)*3*Mathf.Cos(Mathf.Deg2Rad*11),-3*Mathf.Sin(Mathf.Deg2Rad*11),Mathf.Cos(Mathf.Deg2Rad*28)*3*Mathf.Cos(Mathf.Deg2Rad*11)), 

        //第四层位置 预留
        new Vector3(0,0,0), 
    };
    //旋转角度
    public static Quaternion[] vRotation = new Quaternion[]
    {
        //第一层位置
        Quaternion.Euler(new Vector3(13.406F,151.3F,357.02F)),
        Quaternion.Euler(new Vector3(14.005F,167.6F,358.67F)),
        Quaternion.Euler(new Vector3(14.131F,183.94F,0.4257F)),
        Quaternion.Euler(new Vector3(13.773F,200.26F,2.1458F)),

        //第二层位置
        Quaternion.Euler(new Vector3(4.4178F,151.77F,357.09F)),
        Quaternion.Euler(new Vector3(5.0076F, 167.81F,358.7F)),
        Quaternion.Euler(new Vector3(5.1313F, 183.87F,0.4145F)),
        Quaternion.Euler(new Vector3(4.7792F, 199.92F,2.0914F)),

        //第三层位置
        Quaternion.Euler(new Vector3(355.42F,152.22F,357.09F)),
        Quaternion.Euler(new Vector3(356F, 168.01F,358.7F)),
        Quaternion.Euler(new Vector3(356.13F, 183.8F,0.4138F)),
        Quaternion.Euler(new Vector3(355.78F, 199.6F,2.0897F)),

        //第四层位置 预留
        Quaternion.identity
    };

}
