/*
 * Base MonoBehaviour that gives components a lazily created event component, plus helpers that
 * play a named Animation clip and run a callback when the clip's length has passed.
 */
using UnityEngine;

//组件基类
public class ZComponentBase : MonoBehaviour
{
	protected FennoDorEventComponent _eventComp;

	//获取事件处理器
	public FennoDorEventComponent GetEventComp()
	{
		// Created on first use and then cached, so later calls on this component return the same
		// event component.
		if (_eventComp == null) {
			_eventComp = FennoDorEventComponent.Create( this.gameObject );
		}
		return _eventComp;
	}

	//播放动画
	public float PlayAnimation( string name, System.Action callback = null)
	{
		Animation anim = GetComponent<Animation>();
		if (anim == null) {
			if (callback != null) {
				callback.Invoke();
			}
			// With no Animation or no such clip, the callback runs at once and 0 is returned.
			return 0;
		}
		AnimationClip clip = anim.GetClip(name);
		if (clip == null) {
			if (callback != null) {
				callback.Invoke();
			}
			return 0;
		}
		anim.Play(name, PlayMode.StopAll);

		if (callback != null) {
			this.Delay(clip.length, callback);
		}
		return clip.length;
	}

	//播放指定对象上的动画
	public bool PlayObjectAnimation( GameObject obj, string name, System.Action callback = null)
	{
		Animation anim = obj.GetComponent<Animation>();
		AnimationClip clip = anim != null ? anim.GetClip(name) : null;
		// Not played: the callback runs at once and false is returned.
		if (clip == null) {
			if (callback != null) {
				callback.Invoke();
			}
			return false;
		}
		anim.Play(name, PlayMode.StopAll);

		if (callback != null) {
			// The delay is scheduled on this component, not on obj.
			this.Delay(clip.length, callback);
		}
		return true;
	}

};
