using UnityEngine;

public enum ResUpdateResult
{
    /// <summary>
    /// This is returned by stepwise update work until it reports Finished.
    /// </summary>
    Running,    //执行中
    Finished,   //执行完成
}
