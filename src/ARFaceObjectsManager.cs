/*
 * Turns per-frame face detection, or a simulated head when an ARHeadSimulator instance exists,
 * into FaceInfo records. It keeps one ARFaceObjectFaceIndexGroup of cloned template objects per
 * face index. Start parents the manager under an anchor and runs Init, which gathers the landmark
 * numbers the movers need and hides the templates. Each Update rebuilds faceInfoList and then
 * matches groups to faces by index. Matched groups receive the new data, unmatched faces get a
 * freshly cloned group, and groups with no face are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ARFaceObjectsManager : MonoBehaviour
{
    public enum Mode
    {
        Mode2D,
        Mode3D
    }

    /// <summary>
    /// A struct, so each Add copies it. The arrays inside are references, and pointNumbers is the
    /// same pointNumbersRequired array for every face.
    /// </summary>
    public struct FaceInfo
    {
        /// <summary>
        /// Groups are matched to faces by this value alone.
        /// </summary>
        public int index;

        public int[] pointNumbers;
        public Vector3[] pointPositions;
        public Quaternion rotation;
        public Vector3 scale;

        public float mouthOpenAngle;
        public float leftEyeOpenAngle;
        public float rightEyeOpenAngle;

        /// <summary>
        /// Linear search of pointNumbers that returns the position at the same slot. It returns
        /// (-999,-999,-999) when pN is absent or the two arrays differ in length. Both arrays must
        /// be non-null.
        /// </summary>
        public Vector3 GetPosition(int pN)
        {
            if (pointNumbers.Length == pointPositions.Length)
            {
                for (int i = 0; i < pointNumbers.Length; i++)
                {
                    if (pN == pointNumbers[i])
                    {
                        return pointPositions[i];
                    }
                }
            }

            return Vector3.one * -999;
        }
    }


    public Mode mode = Mode.Mode2D;
    public GameObject[] objectsNeedBeCloned;

    /// <summary>
    /// Deduplicated numbers from Init; the detector is asked only for these points.
    /// </summary>
    private int[] pointNumbersRequired;

    private List<ARFaceObjectFaceIndexGroup> arFaceObjectFaceIndexGroupList;
    private List<FaceInfo> faceInfoList;
    Transform pureTrans;

    [HideInInspector]
    public List<IndependenceObject> independenceObjectGroupList;

    private void Awake()
    {
        pureTrans = transform;
        faceInfoList = new List<FaceInfo>();
        arFaceObjectFaceIndexGroupList = new List<ARFaceObjectFaceIndexGroup>();
        independenceObjectGroupList = new List<IndependenceObject>();
    }

    private void Start()
    {
        // The manager is reparented and reset to the anchor's origin. Face groups, placed at local
        // zero under it, therefore share the anchor's frame.
        if (mode == Mode.Mode2D)
        {
            pureTrans.SetParent(FaceARUtil.FaceAnchor.transform);
        }
        else if (mode == Mode.Mode3D)
        {
            pureTrans.SetParent(FaceARUtil.NormalAnchor.transform);
        }

        pureTrans.localPosition = Vector3.zero;
        pureTrans.localRotation = Quaternion.identity;
        pureTrans.localScale = Vector3.one;

        // Runs after reparenting.
        Init();
    }


    private void Update()
    {
        // Whenever a simulator instance exists, detection is not read at all.
        if (ARHeadSimulator.GetInstance() == null)
        {
            UpdateFaceInfoList();
        }
        else
        {
            UpdateFaceInfoListWithSimulator();
        }

        // Runs after the list is rebuilt, so groups see this frame's data.
        UpdateARFaceObjectList();
    }

    /// <summary>
    /// Every mover's followPointNumber other than -1 is requested once; groups are scanned through
    /// their childs.
    /// </summary>
    private void Init()
    {
        List<int> pointNumbersRequiredList = new List<int>();

        for (int i = 0; i < objectsNeedBeCloned.Length; i++)
        {
            // Only components on the template's own GameObject are scanned; group members are
            // reached through childs.
            ARFaceObject[] arObjects = objectsNeedBeCloned[i].GetComponents<ARFaceObject>();

            for (int j = 0; j < arObjects.Length; j++)
            {
                CollectRequiredPointNumbers(arObjects[j], pointNumbersRequiredList);
            }

            // Templates stay hidden, and only the clones made in CreateARFaceObjectFaceIndexGroup
            // are activated.
            objectsNeedBeCloned[i].SetActive(false);
        }

        pointNumbersRequired = pointNumbersRequiredList.ToArray();

        for (int i = 0; i < pointNumbersRequired.Length; i++)
        {
            // Logs each requested number.
            print(pointNumbersRequired[i] + " ");
        }
    }

    /// <summary>
    /// Adds a mover's followPointNumber if it is not -1 and not already listed. For a group it
    /// recurses into childs, so nested groups are walked to any depth.
    /// </summary>
    private void CollectRequiredPointNumbers(ARFaceObject arFaceObject, List<int> pointNumbersRequiredList)
    {
        //Move的なプロセスに関しては、特定の点を追尾する
        if (arFaceObject is ARFaceObjectMover)
        {
            ARFaceObjectMover mover = (ARFaceObjectMover)arFaceObject;
            if (mover.followPointNumber != -1 && !pointNumbersRequiredList.Contains(mover.followPointNumber))
            {
                pointNumbersRequiredList.Add(mover.followPointNumber);
            }            
        }
        //Groupに関しては、そのGroup下の各々AROBjectのアクションを再帰的にするために
        //GroupAROのgameObject下の内容に関して再帰呼び出しする
        else if (arFaceObject is ARFaceObjectGroup)
        {
            ARFaceObjectGroup arFaceGroup = (ARFaceObjectGroup)arFaceObject;
            if (arFaceGroup.childs != null)
            {
                for (int i = 0; i < arFaceGroup.childs.Length; i++)
                {
                    CollectRequiredPointNumbers(arFaceGroup.childs[i], pointNumbersRequiredList);
                }
            }
        }
        //上記Moveと同じ、データの取集部分だけ違うから分けて書いてる
        else if (arFaceObject is ARFaceObjectSimplerMoverByName)
        {
            ARFaceObjectSimplerMoverByName mover = (ARFaceObjectSimplerMoverByName)arFaceObject;
            if (mover.followPointNumber != -1 && !pointNumbersRequiredList.Contains(mover.followPointNumber))
            {
                pointNumbersRequiredList.Add(mover.followPointNumber);
            }

        }
        else if (arFaceObject is ARFaceObjectSimplerMover)
        {
            ARFaceObjectSimplerMover mover = (ARFaceObjectSimplerMover)arFaceObject;
            if (mover.followPointNumber != -1 && !pointNumbersRequiredList.Contains(mover.followPointNumber))
            {
                pointNumbersRequiredList.Add(mover.followPointNumber);
            }
        }
    }

    private void UpdateARFaceObjectList()
    {
        // Both copies start full. Whatever is matched is removed, so newFaceList ends with faces
        // that have no group and cleanList with groups that have no face.
        List<FaceInfo> newFaceList = new List<FaceInfo>(faceInfoList);//分離座標リスト初期化
        List<ARFaceObjectFaceIndexGroup> cleanList = new List<ARFaceObjectFaceIndexGroup>(arFaceObjectFaceIndexGroupList);//削除リスト初期化

        //アクションの更新
        //もし、座標リストとGameObjectOBJが全部一致するならそこのインデックスはアクションの更新のためだけ使われる
        for (int i = 0; i < arFaceObjectFaceIndexGroupList.Count; i++)
        {
            for (int j = 0; j < faceInfoList.Count; j++)
            {
                if (arFaceObjectFaceIndexGroupList[i].correspondingIndex == faceInfoList[j].index)
                {
                    cleanList.Remove(arFaceObjectFaceIndexGroupList[i]);
                    // Remove uses the struct's default equality, comparing fields and comparing
                    // the arrays by reference, and drops the first equal entry.
                    newFaceList.Remove(faceInfoList[j]);

                    // If two groups share an index, both are updated from the same face.
                    arFaceObjectFaceIndexGroupList[i].UpdateData(faceInfoList[j]);
                }
            }
        }

        //座標リストに残ったのは、処理されてない座標、新規顔
        //それに対応してGameObjectObjを作る
        for (int i = 0; i < newFaceList.Count; i++)
        {
            CreateARFaceObjectFaceIndexGroup(newFaceList[i]);
        }


        //一致しないGameObjectObjは隠れた座標に対応しているので削除する
        for (int i = 0; i < cleanList.Count; i++)
        {
            // Each group left unmatched this frame is passed to DestroySelf.
            cleanList[i].DestroySelf();
        }
    }

    private void UpdateFaceInfoList()
    {
        // With no face the list empties, so the next step destroys every group.
        if (FaceDetector.HasFace)
        {
            faceInfoList.Clear();

            // One struct is reused across faces. A new pointPositions array per face keeps the
            // copies in the list from sharing storage.
            FaceInfo tempFaceInfo = new FaceInfo();

            for (int i = 0; i < FaceDetector.faceData.faceCount; i++)
            {
                tempFaceInfo.index = i;

                tempFaceInfo.pointNumbers = pointNumbersRequired;
                tempFaceInfo.pointPositions = new Vector3[tempFaceInfo.pointNumbers.Length];
                Vector3 noseBott = FaceDetector.fetchPoint(tempFaceInfo.index, 97);

                for (int j = 0; j < tempFaceInfo.pointNumbers.Length; j++)
                {
                    // Detector points go through the manager's localToWorldMatrix, giving world
                    // positions in the anchor's frame.
                    tempFaceInfo.pointPositions[j] = pureTrans.localToWorldMatrix.MultiplyPoint3x4(FaceDetector.fetchPoint(tempFaceInfo.index, tempFaceInfo.pointNumbers[j]));
                }

                // getPitch, getRaw and getRoll feed Euler x, y and z in that order.
                tempFaceInfo.rotation = Quaternion.Euler(new Vector3(FaceDetector.getPitch(tempFaceInfo.index), FaceDetector.getRaw(tempFaceInfo.index), FaceDetector.getRoll(tempFaceInfo.index)));
                // Uniform scale on all three axes.
                tempFaceInfo.scale = Vector3.one * FaceDetector.getFaceScale(tempFaceInfo.index);

                Vector3 mLeft = FaceDetector.fetchPoint(tempFaceInfo.index, 89);
                Vector3 mRight = FaceDetector.fetchPoint(tempFaceInfo.index, 93);
                Vector3 mBottomCenter = FaceDetector.fetchPoint(tempFaceInfo.index, 87);
                // Angle at the left corner between the right corner and the bottom lip; it grows as
                // the mouth opens and is compared against the 15..60 range in the action scripts.
                tempFaceInfo.mouthOpenAngle = Vector3.Angle((mRight - mLeft), (mBottomCenter - mLeft));

                Vector3 eleftTop = FaceDetector.fetchPoint(tempFaceInfo.index, 41);
                Vector3 eleftBottom = FaceDetector.fetchPoint(tempFaceInfo.index, 49);
                Vector3 eleftCenter = FaceDetector.fetchPoint(tempFaceInfo.index, 95);
                // Angle at the eye's center point between its top and bottom points. The right eye
                // repeats this with its own points.
                tempFaceInfo.leftEyeOpenAngle = Vector3.Angle((eleftTop - eleftCenter), (eleftBottom - eleftCenter));

                Vector3 erightTop = FaceDetector.fetchPoint(tempFaceInfo.index, 55);
                Vector3 erightBottom = FaceDetector.fetchPoint(tempFaceInfo.index, 59);
                Vector3 erightCenter = FaceDetector.fetchPoint(tempFaceInfo.index, 96);
                tempFaceInfo.rightEyeOpenAngle = Vector3.Angle((erightTop - erightCenter), (erightBottom - erightCenter));

                faceInfoList.Add(tempFaceInfo);
            }
        }
        else
        {
            faceInfoList.Clear();
        }
    }

    //スペースキーを押さえると、表情表示区間となります
    private void UpdateFaceInfoListWithSimulator()
    {
        // One face per headList entry, using thePointList at the same index, so thePointList needs
        // at least as many entries.
        faceInfoList.Clear();

        ARHeadSimulator ars = ARHeadSimulator.GetInstance();

        FaceInfo tempFaceInfo = new FaceInfo();
        for (int i = 0; i < ars.headList.Count; i++)
        {
            tempFaceInfo.index = i;
            tempFaceInfo.pointNumbers = pointNumbersRequired;
            tempFaceInfo.pointPositions = new Vector3[tempFaceInfo.pointNumbers.Length];
            for (int j = 0; j < tempFaceInfo.pointNumbers.Length; j++)
            {
                // Every requested point receives that one head position, so every mover in the
                // group follows the same spot.
                tempFaceInfo.pointPositions[j] = ars.thePointList[i].position;
            }

            tempFaceInfo.rotation = ars.thePointList[i].rotation;
            tempFaceInfo.scale = ars.thePointList[i].lossyScale;

            // Against 0.5 thresholds, Space held reads as mouth open (50 > 37.5) and both eyes
            // closed (50 < 90). Released gives mouth 0 and eyes 180, the opposite.
            if (Input.GetKey(KeyCode.Space))
            {
                tempFaceInfo.mouthOpenAngle = 50;
                tempFaceInfo.leftEyeOpenAngle = 50;
                tempFaceInfo.rightEyeOpenAngle = 50;
            }
            else
            {
                tempFaceInfo.mouthOpenAngle = 0;
                tempFaceInfo.leftEyeOpenAngle = 180;
                tempFaceInfo.rightEyeOpenAngle = 180;
            }

            faceInfoList.Add(tempFaceInfo);
        }
    }

    

    private void CreateARFaceObjectFaceIndexGroup(FaceInfo faceInfo)
    {
        GameObject faceIndexGroup = new GameObject("FaceIndexGroup" + faceInfo.index);
        Transform faceIndexTrans = faceIndexGroup.transform;

        ARFaceObjectFaceIndexGroup sc = faceIndexGroup.AddComponent<ARFaceObjectFaceIndexGroup>();//分離データを保存し、アクションを手伝う用
        sc.correspondingIndex = faceInfo.index;
        // The group gets the manager's list itself, not a copy.
        sc.parentList = arFaceObjectFaceIndexGroupList;//親の通知しなければならない
        arFaceObjectFaceIndexGroupList.Add(sc);


        faceIndexTrans.parent = this.pureTrans;
        faceIndexTrans.localPosition = Vector3.zero;
        faceIndexTrans.localScale = Vector3.one;
        faceIndexTrans.localRotation = Quaternion.identity;

        for (int i = 0; i < objectsNeedBeCloned.Length; i++)
        {
            // Clones start at the template's world pose. Assigning parent afterward keeps that
            // world position.
            GameObject go = Instantiate(objectsNeedBeCloned[i], objectsNeedBeCloned[i].transform.position, objectsNeedBeCloned[i].transform.rotation) as GameObject;
            go.transform.parent = faceIndexTrans;

            // Only components on each clone's root object join childList.
            sc.childList.AddRange(go.GetComponents<ARFaceObject>());
            go.SetActive(true);
        }

        // Updated at once, so a new face has data in the frame it appears.
        sc.UpdateData(faceInfo);
    }

    private void OnDestroy()
    {
        // Each entry must still have a live GameObject.
        for (int i = 0; i < independenceObjectGroupList.Count; i++)
        {
            Destroy(independenceObjectGroupList[i].gameObject);
        }
    }
}
