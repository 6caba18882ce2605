/*
 * On a touch whose raycast hits any collider except the one named ColliderName, records the hit
 * point; each frame after that, removeObject turns toward the point and moves to it at speed units
 * per second. The Animator "self" bool stays true during the move and is cleared on arrival.
 */
using UnityEngine;
public class ClickToRemove : MonoBehaviour
{
    [SerializeField]
    private float speed;//提交速度 
    [SerializeField]
    private GameObject removeObject; // 提交对象 ---选择要提交的自身对象
    [SerializeField]
    private string ColliderName;//排除碰撞器
    [SerializeField]
    private Animator Ani;//提交对象
    /**************************************
	 * 该脚本适用于自动刷卡 自动提交对象的功能
	 * 使用方法：游戏对象添加碰撞器，Animator动画，将脚本放在场景物体上。
	 * 一：要排除的碰撞器名称放置到：ColliderName; 不要碰撞器会跟着自己跳（自身碰撞脚本）
	 * 二：要提交的自身游戏对象放置在：removeObject ，要有动画系统Animator，将Animator动画拖到Ani位置
	 * *************************************/

    Vector3 pos; // 全局坐标
    private bool startRemove;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if (startRemove)
        {
            LerpMove();
        }
    }

    void OnMouseTouch()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        RaycastHit hit;
        // Only the first touch is used, and a ray that hits nothing leaves any move in progress
        // unchanged.
        if (Physics.Raycast(ray, out hit))
        {
            // Skipping this collider stops removeObject from chasing a point on its own collider.
            if (hit.transform.gameObject.name == ColliderName)//不要碰撞器会跟着自己跳（自身碰撞脚本）
            {
                return;
            }
            Ani.SetBool("self", true);
            pos = hit.point;
            startRemove = true;
        }
    }

    void LerpMove()
    {
        Ani.SetBool("self", true);
        removeObject.transform.LookAt(pos);
        removeObject.transform.position = Vector3.MoveTowards(removeObject.transform.position, pos, Time.deltaTime  *speed);
        // MoveTowards never overshoots, so the position ends exactly at pos; e.g. speed 2 at 60
        // fps covers about 0.033 units a frame.
        if (pos == removeObject.transform.position)
        {
            startRemove = false;
            Ani.SetBool("self", false);
        }
    }

}
