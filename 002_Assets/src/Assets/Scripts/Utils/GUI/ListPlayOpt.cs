/*
 * Describes one queued animation on a movie clip: either a frame range (type 0) or a colour blend
 * with a step and a progress value starting at 0 (type 1), plus a callback for when it ends. Two
 * options are equal when they target the same clip, so equality-based lookups and removals match
 * by clip alone.
 */
using System;
using UnityEngine;
using pumpkin.display;
using Boo.Lang.Runtime;

[Serializable]
public class ListPlayOpt
{
	public int type;
	public MovieClip mc;
	public int startFrame;
	public int endFrame;
	public string startLabel;
	public Color startColor;
	public Color endColor;
	public float step;
	public float complete;
	public Action<MovieClip> completeDelegate;

	public ListPlayOpt(MovieClip mc, object startFrame, object endFrame, Action<MovieClip> completeDelegate)
	{
		type = 0;
		this.mc = mc;
		// Frame bounds arrive as object and are unboxed to int through the Boo runtime.
		this.startFrame = RuntimeServices.UnboxInt32(startFrame);
		this.endFrame = RuntimeServices.UnboxInt32(endFrame);
		this.completeDelegate = completeDelegate;
	}

	public ListPlayOpt(MovieClip mc, Color startColor, Color endColor, float step, Action<MovieClip> completeDelegate)
	{
		type = 1;
		this.mc = mc;
		this.startColor = startColor;
		this.endColor = endColor;
		this.step = step;
		complete = 0;
		this.completeDelegate = completeDelegate;
	}

	public override bool Equals(object ob)
	{
		ListPlayOpt other = ob as ListPlayOpt;
		return other != null && other.mc == mc;
	}

	public override int GetHashCode()
	{
		return mc.GetHashCode();
	}
}
