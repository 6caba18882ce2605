using UnityEngine;

public class GYRandomPlay : MonoBehaviour 
{
	private float randomValue;//用来保存随机数

    public Vector2 weightTime;//装载一个范围值
    public Vector2 appearTime;//返回一个范围随机数  app隔案列表 消失 时间范围
    float startTime;
    float rangeTime;//保存消失持续的时间

    public float ratio;//保存比较
    public string[] psName;//保存粒子的名字

    public AudioSource sound;//挂载音效

	// Use this for initialization
	void Start ()
    {
        // rangeTime is drawn only once here, so every later interval has that same length.
        appearT();                            
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Time.time - startTime > rangeTime)
        {
            Change();//随机数
            startTime = Time.time;
            // randomValue comes from weightTime; with weightTime (0, 1) and ratio 0.7, psName[0]
            // plays about 30% of the time. psName needs at least two entries.
            if (randomValue > ratio)//如果随机数大于比较值
            {
                //执行动画
                SendMessage("PlayTargetParticleSystem",psName[0]);
                sound.Play();
            }
            else
            {
                //执行动画
                SendMessage("PlayTargetParticleSystem",psName[1]);
            }
        }
	}
    void PlayTargetParticleSystem(string name)
    {
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            if (ps.name == name)
                ps.Play();
    }
    void Change()
    {
        randomValue = Random.Range(weightTime.x,weightTime.y);//随机提供数值
    }
    void appearT()
    {
        rangeTime = Random.Range(appearTime.x,appearTime.y);//出现前灰色浮游生物逃跑停顿时间
    }
}
