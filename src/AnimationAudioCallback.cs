using System.Collections.Generic;
using UnityEngine;

public class AnimationAudioCallback : MonoBehaviour
{
	/*********************使用注意*******************/
	// 1：直接使用Startpanel(开始视频播放节点)下的Environment_Model 预设 添加脚本，可以点选播放 和 代码调用本脚本的方法
	// 2：可以添加子节点模型音频，插入到列表即可播放。
	// 3.如无特殊情况不要更改ClickToPlay ，DelayTime变量
	// 4.点击的物体 需要BoxCollider
	
	
	
	public List<AudioSource> PrefabAudios = new List<AudioSource>();//音频预设体  添加子节点模型 插入AudioSource即可播放
	public bool ClickToPlay;//是否点击播放
	public float DelayTime;//延迟 
	public bool playOnlyOne; //只能播放一次
	/// <summary>
	/// With playOnlyOne set, the first accepted touch clears ClickToPlay, so later touches return
	/// early until something sets it again.
	/// </summary>
	public void OnMouseTouch()
    {
		if (ClickToPlay == false) return;
		if(playOnlyOne)
		ClickToPlay = false;
		// Invoke finds TimeInvoke by its name, so renaming that method silently stops playback.
		Invoke("TimeInvoke",DelayTime);  //播放延迟
	}
	void TimeInvoke(){
		for(int i =0 ;i < PrefabAudios.Count;i++){
			PrefabAudios[i].Play(); //播放该预设体下所有子物体的音乐
		}
	}
		public void PlaySoundOneShot(string clipName){
		for(int i =0 ;i < PrefabAudios.Count;i++){
			if(PrefabAudios[i].name == clipName){
			 	PrefabAudios[i].Play(); //控制播放某一个物体音乐
			}
		}
	}
	public void IntervalClickSound(){
		for(int i =0 ;i < PrefabAudios.Count;i++){
			 	PrefabAudios[i].Play(); //播放该预设体下所有子物体的音乐
		}
	}


}
