/*
 * Each frame checks the first touch against four triggers that can be turned on: began, double
 * tap, ended and stationary. A match sends OnMouseTouch and IntervalClick to this object and, if
 * isRemove is set, moves moveObject to the point distant units along the camera ray through the
 * touch. Only the began trigger waits out prohibitTime. The other three reset the timer but fire
 * on every frame that matches.
 */
using UnityEngine;

public class FixCameraAndClick : MonoBehaviour 
{
	/*
	 * 使用方法及功能：作用，和Camera组成固定系统，固定式直接跳到点击的位置
	 * 1）、允许的操作 beganTouch为true，允许手指开始点击实现固定程序
	 *   doubleTouch为true，允许双击操作
	 *   endTouch为true，允许手指离开实现固定程序
	 *   stationaryTouch为true，允许手指保持静止通过设备的陀螺仪预览场景
	 * 2） 属性：distant物体移动的距离
	 *          isRemove 是否要移动（例如；行车记录仪视频-不要固定，因此需要排除）
	 *          prohibitTime禁止时间段-（0.2s）即0.2s内两次开始点击只实现了一次该脚本
	 *          （防止用户无意触发多次，但对点击距离没有影响，点击位置就是之前点击的位置）要移动的物体拖到 moveObject上
	 * 3）位置固定脚本挂在固定物体上。
	 */ 
    [SerializeField]
    private bool beganTouch;//开始点击
    [SerializeField]
    private bool doubleTouch;//双击
    [SerializeField]
    private bool endTouch;//手指离开
    [SerializeField]
    private bool stationaryTouch;//手指静止
    [SerializeField]
    private Camera whichcamera;//放入主摄像机（-）固定位置的时间主摄像机不允许移动
    [SerializeField]
    private GameObject moveObject;//将物体拖入到这
    [SerializeField]
    private float distant;//移动物体的距离
    [SerializeField]
    private bool isRemove;//是否移动物体
    [SerializeField]
    private float prohibitTime;//禁止的时间
    float startTime;

    private bool isClick = true;
    
	void Update () {
        float nowTime = Time.time;
        // The window opens again once prohibitTime has passed since the last firing; e.g. with
        // prohibitTime 0.2 and a firing at 5.0 s, began touches are ignored until 5.2 s.
        if (nowTime-startTime>=prohibitTime)//当前距离开始点击的时间 大于禁止的时间 允许继续点击实现固定程序
        {
            isClick = true;
        }
        if (beganTouch&&Input.touchCount>0)//开始点击
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (isClick==true)//判断是否允许点击
                {
                    startTime = nowTime;
                    isClick = false;
                    remove();
                }

            }
        }
        if (doubleTouch&&Input.touchCount>0)//双击
        {
            if (Input.GetTouch(0).tapCount==2)
            {
                startTime = nowTime;
                isClick = false;
                remove();
            }
        }
        if (endTouch&&Input.touchCount>0)//离开
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                startTime = nowTime;
                isClick = false;
                remove();
            }
        }
        if (stationaryTouch&&Input.touchCount>0)//静止
        {
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                startTime = nowTime;
                isClick = false;
                remove();
            }
        }

	}
    void remove()
    {
        // With default options, SendMessage logs an error when no component on this object has the
        // method.
        SendMessage("OnMouseTouch");//向本游戏对象发送方法：OnMouseTouch
        SendMessage("IntervalClick");//向本游戏对象发送方法：间隔点击
        if (isRemove)
        {
            Ray ray = whichcamera.ScreenPointToRay(Input.touches[0].position);//获取虚拟摄像机的坐标
            // The ray starts at the camera's near plane, so distant is measured from the camera,
            // not from moveObject.
            Vector3 point = ray.GetPoint(distant);  //根据摄像机坐标和提供的移动距离-得出最终的位置
            moveObject.transform.position = point;
        }
    }
}
