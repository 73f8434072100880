/*
 * Animates a sprite sheet by shifting the material's mainTextureOffset across a grid of columns by
 * rows cells, advancing one frame every frameDelay seconds. Frames are numbered from 1, left to
 * right and then top to bottom. SetAnimation turns start and end into a starting cell and a frame
 * count. Update steps through the frames and wraps back to start, pausing after one pass when once
 * is set. Stop rewinds the animation and shows the first frame straight away.
 */
using UnityEngine;
[System.Serializable]
public class spriteAnimation : MonoBehaviour {
	public int columns=4, rows=8, start=1, end=14;
	public float frameDelay=1;
	public bool once;
	public bool pause;
	/// <summary>
	/// All positions are 1-based, and currentFrame counts within the start-to-end range.
	/// </summary>
	private int startColumn=1, startRow=1, framesCount, currentFrame=1, currentColumn=1, currentRow=1;
	private float timeLast;
	private Material material;
	public void Start()
	{
		SetAnimation();
		material=renderer.material;
		timeLast=Time.time;
	}
	public void Update()
	{
		if(!pause)
			if(Time.time-timeLast>=frameDelay)
			{
				timeLast=Time.time;
				// The column wraps just before drawing, so the frame after the last column starts
				// the next row.
				if(currentColumn>columns){currentColumn=1; currentRow+=1;}
				Vector2 offset=material.mainTextureOffset;
				offset.x=(currentColumn-1)*(1f/columns);
				// Rows move the offset downward. With rows=8, row 3 gives y = -2 × 0.125 = -0.25.
				offset.y=-1*(currentRow-1)*(1f/rows);
				material.mainTextureOffset=offset;
				currentFrame+=1;
				currentColumn+=1;
				// After framesCount frames the position rewinds. With once set it also pauses,
				// leaving the last drawn frame on screen.
				if(currentFrame>framesCount)
				{
					if(once) pause=true;
					currentFrame=1;
					currentColumn=startColumn;
					currentRow=startRow;
				}
			}
		}
	public void SetAnimation()
	{
		// With start=5 and columns=4: 5%4=1 gives column 1, and row (5+4-1)/4=2. With start=4:
		// 4%4=0 gives column 4, and row (4+4-4)/4=1.
		startColumn=start%columns!=0? start%columns: columns;
		startRow=(start+columns-startColumn)/columns;
		// Inclusive count, so the defaults 1 and 14 give 14 frames.
		framesCount=end-start+1;
		currentColumn=startColumn;
		currentRow=startRow;
		currentFrame=1;
	}
	/// <summary>
	/// Only stores the values. They take effect at the next SetAnimation or Stop.
	/// </summary>
	public void SetStartEnd(int s, int e) {start=s; end=e;}
	public void SetFrameDelay(float t){frameDelay=t;}
	public void Pause(){pause=true;}
	public void Play() {pause=false;}
	/// <summary>
	/// Draws the start frame itself because Update draws nothing while paused. It needs the
	/// material that Start assigns.
	/// </summary>
	public void Stop()
	{
		pause=true;
		SetAnimation();
		Vector2 offset=material.mainTextureOffset;
		offset.x=(currentColumn-1)*(1f/columns);
		offset.y=-1*(currentRow-1)*(1f/rows);
		material.mainTextureOffset=offset;
	}
	public bool IsPaused() {return pause;}
	public void Once(bool on) {once=on;}
}
