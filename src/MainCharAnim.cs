/*
 * Declares serializable data holders: an event name paired with a UnityEvent, and a record tying
 * an object name and animation name to a Spine SkeletonAnimation.
 */
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.Events;

[Serializable]
public class CustomEvent
{
  public string event_name;
  public UnityEvent event_;
}

[Serializable]
public class MainCharAnim
{
  public string obj_name;
  public string anim_name;
  public SkeletonAnimation skeletonAnimation;

  public MainCharAnim(string obj_name, string anim_name, SkeletonAnimation skeletonAnimation)
  {
    this.obj_name = obj_name;
    this.anim_name = anim_name;
    this.skeletonAnimation = skeletonAnimation;
  }
}
