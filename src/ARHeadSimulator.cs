using UnityEngine;
using System.Collections.Generic;

public class ARHeadSimulator : MonoBehaviour {

    // 全域取得 [初始物件] 用的-已赋值 [源头物件]
    public GameObject originHead;
    // [本體] 物件的 Transform -已赋值
    [HideInInspector]
    public Transform pureTrans;
    // [全部物件清單: heads] 清單 -已赋值 [会議人員模型资料]
    [HideInInspector]
    public List<GameObject> headList;
    [HideInInspector]
    public List<Transform> thePointList;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one returned.
    /// </summary>
    private static ARHeadSimulator instance;

    // 取得 [最初動態產生的物件]

    public static ARHeadSimulator GetInstance() {
        return instance;
    }

    void Awake () {
        // 初始 [初始物件] 這顆設定
        instance = this;

        // 初始 [本體] 物件的 Transform
        pureTrans = this.transform;

        // 初始 [全部物件清單: heads] 清單 [会議人員模型资料]
        headList = new List<GameObject>();
        thePointList = new List<Transform>();
    }

    /// <summary>
    /// The template stays hidden, so only its copies show.
    /// </summary>
    void Start () {
        // 把 [源頭物件] 關閉， 這也等於測試隱藏這個功能
        originHead.SetActive(false);
    }
	
	// Update is called once per frame
	void Update () {
        // 按A [新生物件]
        if(Input.GetKeyUp(KeyCode.A))
        {
            // 直接產生一個新的物件 [新增人員模型]
            GameObject newHead = Instantiate(originHead);

            // 並隨機改變他的顏色 [讓人員模型变色]
            newHead.GetComponent<Renderer>().material.color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1);

            // 把新物件啟用 [新增人員模型]
            newHead.SetActive(true);

            // 紀錄新物件的Transform [设置人员模型的坐标]
            Transform headTrans = newHead.transform;
            // Each copy joins the template's parent and is placed at that parent's origin with no
            // rotation and unit scale.
            headTrans.parent = originHead.transform.parent;
            headTrans.localPosition = Vector3.zero;
            headTrans.localRotation = Quaternion.identity;
            headTrans.localScale = Vector3.one;

            // 加到新物件群 [加入新增人员模型清单]
            headList.Add(newHead);

            // 取出来用
            Transform point = headTrans.GetChild(0);
            // Each copy must have a child. thePointList stays index-aligned with headList.
            thePointList.Add(point);
        }
        // 按D [刪第一個物件]
        else if(Input.GetKeyUp(KeyCode.D) && headList.Count != 0)
        {
            // 直接刪除第一個物件 [毁灭人员模型]
            Destroy(headList[0].gameObject);
            // Both lists drop the same index to stay aligned.
            headList.RemoveAt(0); // 清掉記錄
            thePointList.RemoveAt(0);// 清掉記錄

        }

	}
}
